/*
 * Turns an equipment skill id and its numbers into a one-line Japanese description. The weapon
 * branch chain depends on the declaration order of EquipmentSkill: each <= test only sees ids
 * above the previous bound, so reordering the enum changes which text an id gets. An unmatched
 * weapon id logs an error and yields an empty string, while an unmatched shield id returns an
 * empty string without logging.
 */
using UnityEngine;

public static class SkillTextConverter
{
    public static string GetWeaponSkillText(Common.EquipmentSkill skillId, int attack, int critical, Common.CharacterRace killer)
    {
        string text = "";
        // Worked example: an id declared after W_AttackUp_5 and at or before W_AttackDown_2
        // reaches the second branch, where attack = -3 prints as －3 through AbsInt.
        if (skillId <= Common.EquipmentSkill.W_AttackUp_5)
        {
            text = "武器の攻撃＋" + Common.AbsInt(attack);
        }
        else if (skillId <= Common.EquipmentSkill.W_AttackDown_2)
        {
            text = "武器の攻撃－" + Common.AbsInt(attack);
        }
        else if (skillId <= Common.EquipmentSkill.W_CriticalUp_16)
        {
            // Only three ids in this range get their own percentage text; every other id here gets
            // the 16% text.
            if (skillId == Common.EquipmentSkill.W_CriticalUp_4)
            {
                text = "攻撃が4％の確率で敵の急所に当たる";
            }
            else if (skillId == Common.EquipmentSkill.W_CriticalUp_8)
            {
                text = "攻撃が8％の確率で敵の急所に当たる";
            }
            else if (skillId == Common.EquipmentSkill.W_CriticalUp_12)
            {
                text = "攻撃が12％の確率で敵の急所に当たる";
            }
            else
            {
                text = "攻撃が16％の確率で敵の急所に当たる";
            }
        }
        else if (skillId <= Common.EquipmentSkill.W_Killer_Slime)
        {
            // The race name comes from Common.mEnemyRaceName, keyed by the killer argument rather
            // than by the skill id.
            text += Common.mEnemyRaceName[killer] + "の敵に与えるダメージ増加";
        }
        else if (skillId == Common.EquipmentSkill.CriticalUp_40)
        {
            text = "攻撃が敵の急所に当たりやすくなる";
        }
        else if (Common.EquipmentSkill.MurdererZombie <= skillId && skillId <= Common.EquipmentSkill.MurdererDevil)
        {
            // This range is tested with both bounds. Ids above W_Killer_Slime that lie outside it,
            // other than CriticalUp_40, go on to the technique checks and otherwise to the error
            // log.
            text += Common.mEnemyRaceName[killer] + "の敵に与えるダメージが大きく増加";
        }
        else if (skillId == Common.EquipmentSkill.W_Skill_RotateSlash)
        {
            text += "技「回転切り」が使用可能になる";
        }
        else if (skillId == Common.EquipmentSkill.W_Skill_PowerSlash)
        {
            text += "技「溜め切り」が使用可能になる";
        }
        else if (skillId == Common.EquipmentSkill.W_Skill_Shockwave)
        {
            text += "技「波動剣」が使用可能になる";
        }
        else
        {
            Debug.LogError("該当なし：" + skillId);
        }
        return text;
    }
    public static string GetShieldSkillText(Common.EquipmentSkill skillId, int defense)
    {
        // Both shield ranges are tested with explicit bounds, and the rest are equality checks, so
        // these tests do not depend on the order of the tests themselves.
        if (Common.EquipmentSkill.S_DefenseUp_5 <= skillId && skillId <= Common.EquipmentSkill.S_DefenseUp_15)
        {
            return "盾の防御＋" + Common.AbsInt(defense);
        }
        if (Common.EquipmentSkill.S_DefenseDown_5_Skill_Bind <= skillId && skillId <= Common.EquipmentSkill.S_DefenseDown_15_Skill_FullFocus)
        {
            return "盾の防御－" + Common.AbsInt(defense);
        }

        if (skillId == Common.EquipmentSkill.S_ResistanceExplosionUp_50)
        {
            return "受ける爆発ダメージを半減";
        }
        else if (skillId == Common.EquipmentSkill.S_ResistanceExplosionDown_50)
        {
            return "受ける爆発ダメージが増加";
        }
        else if (skillId == Common.EquipmentSkill.S_ResistanceFireUp_50)
        {
            return "受ける火炎ダメージを半減";
        }
        else if (skillId == Common.EquipmentSkill.S_ResistanceFireDown_50)
        {
            return "受ける火炎ダメージが増加";
        }
        else if (skillId == Common.EquipmentSkill.ResistanceExplosion_75)
        {
            return "受ける爆発ダメージを1/4にする";
        }
        else if (skillId == Common.EquipmentSkill.ResistanceFire_75)
        {
            return "受ける火炎ダメージを1/4にする";
        }

        return "";
    }
}
