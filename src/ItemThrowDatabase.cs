/*
 * Maps each throw action type to the Action list held in its ItemThrowAssetData asset, set in the
 * inspector. GetItemThrowActions returns the list of the first entry with the requested type. It
 * returns null when no entry has that type, which includes None unless an entry lists it.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class ItemThrowDatabase : MonoBehaviour
{
    //リストに格納
    [SerializeField] List<ItemThrowActions> mItemThrowActions = new List<ItemThrowActions>();

    //要求されたアイテム行動のActionリストを返します
    public List<Action> GetItemThrowActions(ItemThrowActionType type)
    {
        for (int i = 0; i < mItemThrowActions.Count; i++)
        {
            //指定されたアイテム行動に、該当したならば、対象アクションリストを返す
            if(type == mItemThrowActions[i].GetThrowActionType())
            {
                return mItemThrowActions[i].GetActions();
            }
        }
        return null;
    }
}

//要求された指定の、Actionリストを返す為の受け皿
[System.Serializable]
public class ItemThrowActions
{
    //actionTypeの一覧をまとめた列挙をもつ
    [SerializeField] ItemThrowActionType mType;
    //アイテム行動の情報をもつ
    [SerializeField] ItemThrowAssetData mActionData;

    //mTypeを返します
    public ItemThrowActionType GetThrowActionType()
    {
        return mType;
    }

    //Actionデータから、リストを抽出し返します
    public List<Action> GetActions()
    {
        return mActionData.GetActionList();
    }
}
