/*
 * ScriptableObject asset for one item: name, type, id, targeting, use and throw effects, equipment
 * stats, attack sound and description. Getters that take proved hide the details of unidentified
 * items. They swap the name for a placeholder in a different color and the description for a fixed
 * unidentified text. GetThrowData likewise swaps in an empty throw for a sealed item.
 */
using UnityEngine;
using static Common;

[System.Serializable]
[CreateAssetMenu(fileName = "ItemData")]
public class ItemData : ScriptableObject
{
    [SerializeField] string mItemName;
    [SerializeField] ItemType mItemType;
    [SerializeField] ItemId mItemId;
    [Header("対象選択")]
    [SerializeField] SelectTarget mSelectTarget;
    [Header("効果：使用時")]
    [SerializeField] CharacterActionType mActionType;
    [Header("効果：投げる")]
    [SerializeField] ItemThrowData mThrowData;
    [Header("装備品のデータ")]
    [SerializeField] int mAttack;
    [SerializeField] int mDefense;
    [SerializeField] EquipmentSkill mFixedSkill;
    [SerializeField] SE_Id mAttackSE;
    [Header("アイテム説明文 横:18｜縦:10(武器は縦3)")]
    [SerializeField][Multiline(10)]string mExplanatoryText;
    /// <summary>
    /// Unidentified mushrooms get their own placeholder name; every other unidentified type shares
    /// one.
    /// </summary>
    private string GetItemName(bool proved)
    {
        if (proved) { return mItemName; }
        else
        {
            //特殊カ
            if (mItemType == ItemType.Mushroom) { return "謎のキノコ"; }
            //それ以外かつ識別できない場合の名前
            else { return "？？？"; }
        }
    }

    //対象アイテムのカラーコードが入った名前を返す
    public string GetItemNameColorCode(bool proved,int useTime=-1)
    {
        // The result is the name inside a rich-text color tag, for example
        // <color=#C8C8FF>name</color> for a proved item.
        string itemName = GetItemName(proved);

        if (proved)
        {
            string colorCode = "#C8C8FF";
            return "<color=" + colorCode + ">" + itemName + "</color>";
        }
        else
        {
            //識別してないアイテムの色の指定
            string colorCode = Constant.ColorCodeUI.TEXT_NOT_PROVING_TEXT;
            return "<color=" + colorCode + ">" + itemName + "</color>";
        }
    }

    public ItemType GetItemType() { return this.mItemType; }
    public ItemId GetItemId() { return this.mItemId; }
    public SelectTarget GetSelectTarget() { return this.mSelectTarget; }
    public CharacterActionType GetCharacterActionType() { return this.mActionType; }
    public int GetItemIdToInt() { return (int)mItemId; }

    public int GetAttack() { return this.mAttack; }
    public int GetDefense() { return this.mDefense; }
    public EquipmentSkill GetFixedSkill() { return this.mFixedSkill; }

    //アイテム説明文を取得
    public string GetExplanatoryText(bool proved)
    {
        if (proved) { return this.mExplanatoryText; }

        //未識別のアイテム
        else
        {
            return "未識別のアイテム";
        }
    }

    public ItemThrowData GetThrowData(bool isSealed)
    {
        // The new ItemThrowData's constructor sets ItemThrowActionType.None, so a sealed item
        // throws with no effect. Otherwise the asset's own instance is returned.
        return isSealed ? new ItemThrowData() : mThrowData;
    }

    public SE_Id GetSE() { return this.mAttackSE; }
}
