/*
 * Builds an equipment's final numbers from its ItemData. The constructor copies the base attack,
 * defense, sound, fixed skill and text, then walks the list from GetAllSkills, adding weapon and
 * shield modifiers from the skill database and summing explosion and fire resistance into one
 * Resistance object. The getters hand out those results. GetSkillText rebuilds its descriptions
 * from the same database on every call.
 */
using System.Collections.Generic;

/// <summary>
/// 装備品のデータ。ItemDataの攻撃・防御に、SkillDatabaseにあるスキルの変動値を加えたもの。
/// </summary>
public class EquipmentData
{
    public int mAttack { get; private set; }
    public int mDefense { get; private set; }
    /// <summary>
    /// mCritical starts at 0 because ItemData gives no critical value; only weapon skills change
    /// it.
    /// </summary>
    public int mCritical { get; private set; }
    public Common.SE_Id mAttackSE { get; private set; }

    Common.ItemType mItemType;
    Common.EquipmentSkill mFixedSkill;
    /// <summary>
    /// ItemData only holds the fixed skill, so no item brings normal skills and this stays empty.
    /// </summary>
    List<Common.EquipmentSkill> mNormalSkills = new List<Common.EquipmentSkill>();
    Resistance mResistance = new Resistance();
    string mExplanatoryText;

    public EquipmentData(ItemData itemData, bool proving)
    {
        mItemType = itemData.GetItemType();
        mAttack = itemData.GetAttack();
        mDefense = itemData.GetDefense();
        mAttackSE = itemData.GetSE();
        mFixedSkill = itemData.GetFixedSkill();
        // The text is chosen from the proving flag at this point, so identifying the item later
        // only shows the new text in a newly built EquipmentData.
        mExplanatoryText = itemData.GetExplanatoryText(proving);

        // Both sums start at 0, so an item without resistance skills gets SetValue(0, 0). A fixed
        // skill of S_ResistanceFireDown_50 alone gives fire -50.
        int explosion = 0;
        int fire = 0;
        // Field initializers run before this body, so mNormalSkills already exists when
        // GetAllSkills reads it here.
        foreach (Common.EquipmentSkill skill in GetAllSkills())
        {
            // スキルによるステータス変動
            SkillWeapon skillWeapon = DataBaseManager.mSkillDatabase.GetSkillWeapon(skill);
            // One skill may have both a weapon and a shield entry. Each entry found is applied,
            // because the two lookups are separate checks rather than an else-if.
            if (skillWeapon != null)
            {
                mAttack += skillWeapon.GetChangeAttack();
                mCritical += skillWeapon.GetChangeCritical();
            }
            SkillShield skillShield = DataBaseManager.mSkillDatabase.GetSkillShield(skill);
            if (skillShield != null)
            {
                mDefense += skillShield.GetChangeDefense();
            }

            // Resistances are percentages taken off the damage (ActionDamage), as the skill texts
            // say: 50 halves it, 75 leaves a quarter, -50 makes it larger.
            switch (skill)
            {
                case Common.EquipmentSkill.S_ResistanceExplosionUp_50:   explosion += 50; break;
                case Common.EquipmentSkill.S_ResistanceExplosionDown_50: explosion -= 50; break;
                case Common.EquipmentSkill.S_ResistanceFireUp_50:        fire += 50; break;
                case Common.EquipmentSkill.S_ResistanceFireDown_50:      fire -= 50; break;
                case Common.EquipmentSkill.ResistanceExplosion_75:       explosion += 75; break;
                case Common.EquipmentSkill.ResistanceFire_75:            fire += 75; break;
            }
        }
        mResistance.SetValue(explosion, fire);
    }

    public Common.EquipmentSkill GetFixedSkill()
    {
        return mFixedSkill;
    }

    public List<Common.EquipmentSkill> GetNormalSkill()
    {
        return mNormalSkills;
    }

    // 固定スキルと通常スキルをまとめて返す（スキル無しは含まない）
    public List<Common.EquipmentSkill> GetAllSkills()
    {
        List<Common.EquipmentSkill> skills = new List<Common.EquipmentSkill>();
        if (mFixedSkill != Common.EquipmentSkill.None)
        {
            skills.Add(mFixedSkill);
        }
        // The returned list is new on each call, so callers can change it without touching
        // mNormalSkills; GetNormalSkill returns the field itself.
        skills.AddRange(mNormalSkills);
        return skills;
    }

    public Resistance GetResistanceValue()
    {
        return mResistance;
    }

    /// <summary>
    /// The explanatory text (3 lines for equipment, see ItemData) followed by the attack of a
    /// weapon or the defense of a shield.
    /// </summary>
    public string GetStatusText()
    {
        string text = mExplanatoryText + "\n";
        if (mItemType == Common.ItemType.Weapon)
        {
            text += "攻撃力：" + mAttack + "\n";
        }
        else if (mItemType == Common.ItemType.Shield)
        {
            text += "防御力：" + mDefense + "\n";
        }
        return text;
    }

    // スキルの説明文（武器は武器スキル、盾は盾スキルから）
    public string GetSkillText(Common.ItemType itemType)
    {
        // Any itemType other than Weapon or Shield, such as Accessory, returns an empty string,
        // since only those two types look anything up.
        string text = "";
        foreach (Common.EquipmentSkill skill in GetAllSkills())
        {
            if (itemType == Common.ItemType.Weapon)
            {
                SkillWeapon skillWeapon = DataBaseManager.mSkillDatabase.GetSkillWeapon(skill);
                if (skillWeapon != null)
                {
                    text += skillWeapon.GetSkillText();
                }
            }
            else if (itemType == Common.ItemType.Shield)
            {
                SkillShield skillShield = DataBaseManager.mSkillDatabase.GetSkillShield(skill);
                if (skillShield != null)
                {
                    text += skillShield.GetSkillText();
                }
            }
        }
        return text;
    }
}
