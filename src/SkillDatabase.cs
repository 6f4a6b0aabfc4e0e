/*
 * Stores inspector-edited skill records for weapons, shields and player actions, and looks them up
 * by EquipmentSkill id. Each lookup scans its list in order and returns the first record whose id
 * matches, or null when none does. Callers therefore must handle null, and a duplicated id hides
 * any later entries with it. Weapon and shield records also build rich-text descriptions: a
 * colored bracketed name line followed by a line from SkillTextConverter.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillDatabase : MonoBehaviour
{
    [SerializeField]
    private List<SkillWeapon> mSkillWeapons  = new List<SkillWeapon>();
    [SerializeField]
    private List<SkillShield> mSkillShields = new List<SkillShield>();

    [Header("プレイヤーの技")]
    [SerializeField]
    private List<SkillPlayerAction> mSkillPlayerAction = new List<SkillPlayerAction>();

    public SkillWeapon GetSkillWeapon(Common.EquipmentSkill skillId)
    {
        for (int i = 0; i < mSkillWeapons.Count; i++)
        {
            if (skillId == mSkillWeapons[i].GetSkillId())
            {
                return mSkillWeapons[i];
            }
        }
        return null;
    }
    public SkillShield GetSkillShield(Common.EquipmentSkill skillId)
    {
        for (int i = 0; i < mSkillShields.Count; i++)
        {
            if (skillId == mSkillShields[i].GetSkillId())
            {
                return mSkillShields[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Player action records use the same EquipmentSkill key type as the weapon and shield lists
    /// but are searched in their own list.
    /// </summary>
    public SkillPlayerAction GetSkillPlayerAction(Common.EquipmentSkill skillId)
    {
        for (int i = 0; i < mSkillPlayerAction.Count; i++)
        {
            if (skillId == mSkillPlayerAction[i].GetSkillId())
            {
                return mSkillPlayerAction[i];
            }
        }
        return null;
    }
}

[System.Serializable]
public class SkillWeapon
{
    [SerializeField]
    private string mSkillName;
    [SerializeField]
    private Common.EquipmentSkill mSkillId;

    /// <summary>
    /// The description prints the absolute value of these numbers and takes the plus or minus sign
    /// from the skill id's range, not from the number's sign.
    /// </summary>
    [Header("ステータス変動")]
    [SerializeField]
    private int mChandeAttack;
    [SerializeField]
    private int mChangeCritical;

    /// <summary>
    /// Within this class, mKiller is only passed to the converter to name the targeted race in the
    /// description.
    /// </summary>
    [Header("特攻対象")]
    [SerializeField]
    private Common.CharacterRace mKiller;

    public Common.EquipmentSkill GetSkillId()
    {
        return mSkillId;
    }
    public int GetChangeAttack()
    {
        return mChandeAttack;
    }
    public int GetChangeCritical()
    {
        return mChangeCritical;
    }

    /// <summary>
    /// Builds two lines. For a skill named N with color code C, the first is &lt;color=C&gt;【 N
    /// 】&lt;/color&gt;, followed by the converter's description, and each line ends in a newline.
    /// </summary>
    public string GetSkillText()
    {
        string skillColorCode = Common.GetSkillColorCode(mSkillId);
        string text = "<color=" + skillColorCode + ">【 " + mSkillName + " 】</color>\n";
        text = text + SkillTextConverter.GetWeaponSkillText(mSkillId, mChandeAttack, mChangeCritical, mKiller) + "\n";
        return text;
    }
    public string GetSkillNameText()
    {
        // Gives the same name without the inner spaces or the trailing newline, colored through
        // Common.ConvertColorCodeText.
        return Common.ConvertColorCodeText("【" + mSkillName + "】", Common.GetSkillColorCode(mSkillId));
    }
}

[System.Serializable]
public class SkillShield
{
    [SerializeField]
    private string mSkillName;
    [SerializeField]
    private Common.EquipmentSkill mSkillId;

    [Header("ステータス変動")]
    [SerializeField]
    private int mChangeDefense;

    public Common.EquipmentSkill GetSkillId()
    {
        return mSkillId;
    }
    public int GetChangeDefense()
    {
        return mChangeDefense;
    }

    public string GetSkillText()
    {
        string skillColorCode = Common.GetSkillColorCode(mSkillId);
        string text = "<color=" + skillColorCode + ">【 " + mSkillName + " 】</color>\n";
        // Unlike the weapon text, only the defense change is passed to the converter.
        text = text + SkillTextConverter.GetShieldSkillText(mSkillId, mChangeDefense) + "\n";
        return text;
    }
    public string GetSkillNameText()
    {
        return Common.ConvertColorCodeText("【" + mSkillName + "】", Common.GetSkillColorCode(mSkillId));
    }
}

[System.Serializable]
public class SkillPlayerAction
{
    [SerializeField]
    private string mSkillName;
    [SerializeField]
    private Common.EquipmentSkill mSkillId;

    [SerializeField]
    private Common.CharacterActionType mActionType;
    [SerializeField]
    private Common.ItemType mItemType;

    [SerializeField]
    private bool mIsSelectDirection;

    [SerializeField]
    private int mCost;

    [SerializeField, Multiline(3)]
    private string mText;

    public string GetSkillName()
    {
        return mSkillName;
    }
    public Common.EquipmentSkill GetSkillId()
    {
        return mSkillId;
    }
    public Common.CharacterActionType GetCharacterActionType()
    {
        return mActionType;
    }
    public Common.ItemType GetItemType()
    {
        return mItemType;
    }
    public bool IsSelectDirection()
    {
        return mIsSelectDirection;
    }
    public int GetCost()
    {
        return mCost;
    }
    public string GetText()
    {
        return mText;
    }
}
