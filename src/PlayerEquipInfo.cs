/*
 * Keeps the player's equipped weapon, shield and accessory in static state and derives combat and
 * skill values from them. Equip and RemoveEquipment each change one slot, play the equip sound and
 * then call UpdateStatus. UpdateStatus rebuilds the weapon's killer-race lists, copies the
 * shield's resistance onto the player, sets the flags for the accessory's skill, and finally
 * refreshes the player's own status. Other code reads the results through the properties and
 * through GetDamageMultiplier, GetAllEquipSkill and the getters below them. Init empties all three
 * slots, and it needs CharacterManager.mPlayer to exist because removing the accessory resets the
 * player's move type.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

/// <summary>
/// プレイヤーの装備情報
/// </summary>
public static class PlayerEquipInfo
{
    /// <summary>
    /// 装備している武器
    /// </summary>
    public static Item mWeapon { get; private set; }
    /// <summary>
    /// 装備している盾
    /// </summary>
    public static Item mShield { get; private set; }
    /// <summary>
    /// Races from the weapon's fixed skill go in mKillerSp and races from its normal skills go in
    /// mKiller. Only UpdateStatus fills these lists, and RemoveWeapon empties them.
    /// </summary>
    static List<CharacterRace> mKillerSp = new List<CharacterRace>();
    static List<CharacterRace> mKiller = new List<CharacterRace>();
    /// <summary>
    /// 装備している装飾品
    /// </summary>
    public static Item mAccessory { get; private set; }
    /// <summary>
    /// 所持アイテム検査スキル
    /// </summary>
    public static bool mIsSearchCharacter { get; private set; }
    /// <summary>
    /// 特殊フロアアイテム検査スキル
    /// </summary>
    public static bool mIsSearchItem { get; private set; }
    /// <summary>
    /// 回避スキル
    /// </summary>
    public static bool mIsAvoid { get; private set; }
    /// <summary>
    /// 経験値スキル
    /// </summary>
    public static bool mIsAutoExp { get; private set; }
    /// <summary>
    /// 回復スキル
    /// </summary>
    public static bool mIsHealUp { get; private set; }
    /// <summary>
    /// 耐性スキルで効果が変わるステータス異常
    /// </summary>
    public static ConditionType mResistCondition { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    static PlayerEquipInfo()
    {
        // Only the accessory flags are reset here. The three slots start as null by default, and
        // the killer lists start empty from their initializers.
        ClearSkillAccessory();
    }

    /// <summary>
    /// 装飾品の変化スキル値を潰す
    /// </summary>
    static void ClearSkillAccessory()
    {
        // UpdateStatus only ever sets these flags on. This reset, reached through RemoveAccessory
        // or the sealed-accessory branch, is the only way a skill gets turned off again.
        mIsSearchCharacter = false;
        mIsSearchItem = false;
        mIsAvoid = false;
        mIsAutoExp = false;
        mIsHealUp = false;
        mResistCondition = ConditionType.None;
    }

    /// <summary>
    /// 武器を外す
    /// </summary>
    static void RemoveWeapon()
    {
        mKillerSp.Clear();
        mKiller.Clear();
        mWeapon = null;
    }

    /// <summary>
    /// 盾を外す
    /// </summary>
    static void RemoveShield()
    {
        mShield = null;
    }

    /// <summary>
    /// 装飾品の装備を外す
    /// </summary>
    static void RemoveAccessory()
    {
        // マップに表示中のキャラクターアイコンを更新しなければならない状態か取得
        EquipmentSkill accessorySkill = EquipmentSkill.None;
        // The fixed skill is read before the slot is set to null, because afterwards there is
        // nothing left to read. It decides which map icon layer needs refreshing once the
        // accessory is gone.
        if (mAccessory != null) {
            accessorySkill = mAccessory.GetEquipmentData().GetFixedSkill();
        }
        ClearSkillAccessory();
        mAccessory = null;
        // The move type is reset every time, because the removed accessory may have switched the
        // player to Swim.
        CharacterManager.mPlayer.ChangeMoveType(MoveType.Normal);
        // The icon refresh comes after the flags are cleared and the slot is emptied, so anything
        // it reads already shows the unequipped state.
        if (accessorySkill == EquipmentSkill.A_SearchCharacter) {
            MapManager.UpdateCharacterMapIcon();
        }
        // マップに表示中のアイテムアイコンを更新しなければならない状態か取得
        else if (accessorySkill == EquipmentSkill.A_SearchItem) {
            ItemObjectManager.UpdateMapIconDisplay();
        }
    }

    /// <summary>
    /// キラースキルの対象を取得
    /// </summary>
    /// <param name="equipmentSkill">武器のスキル</param>
    /// <returns>キラースキルの対象</returns>
    static CharacterRace GetKillerTarget(EquipmentSkill equipmentSkill)
    {
        // With no skill this returns None without calling Common. Otherwise the skill is mapped
        // through Common.ConvertSkillType and Common.GetKillerTarget, and callers still check the
        // result for None.
        CharacterRace killerTarget = CharacterRace.None;
        // キラースキルを保持している場合
        if (equipmentSkill != EquipmentSkill.None) {
            killerTarget = Common.GetKillerTarget(Common.ConvertSkillType(equipmentSkill));
        }
        return killerTarget;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        // No UpdateStatus call follows, so the player's resistance and status are not recomputed
        // here.
        RemoveWeapon();
        RemoveShield();
        RemoveAccessory();
    }

    /// <summary>
    /// ステータス値を更新
    /// </summary>
    public static void UpdateStatus()
    {
        // The lists are rebuilt from scratch on every call, so calling this repeatedly never adds
        // the same race twice.
        mKillerSp.Clear();
        mKiller.Clear();
        // 武器を装備している場合
        if (mWeapon != null) {
            // 武器の装備データを取得
            EquipmentData weaponData = mWeapon.GetEquipmentData();
            // 武器のキラースキルを取得
            CharacterRace killerTarget = GetKillerTarget(weaponData.GetFixedSkill());
            // キラースキルの対象を保持している場合
            if (killerTarget != CharacterRace.None) {
                // Example: a weapon whose fixed skill targets race R and one of whose normal
                // skills also targets R puts R in both lists. GetDamageMultiplier checks mKillerSp
                // first, so R gets 1.6.
                mKillerSp.Add(killerTarget);
            }
            // 通常スキルリスト取得
            List<EquipmentSkill> normalSkill = weaponData.GetNormalSkill();
            for (int i = 0; i < normalSkill.Count; i++) {
                killerTarget = GetKillerTarget(normalSkill[i]);
                // キラースキルの対象を保持している場合
                if (killerTarget != CharacterRace.None) {
                    mKiller.Add(killerTarget);
                }
            }
        }
        // A new Resistance starts with both values at zero. With no shield, or a sealed one, the
        // player's resistance is reset to zero instead of keeping the previous shield's values.
        // SetValue copies the fields into the player's existing object.
        Resistance resistance = new Resistance();
        // 盾を装備していて封印されていない場合
        if (mShield != null && !mShield.mIsSealed) {
            resistance = mShield.GetEquipmentData().GetResistanceValue();
        }
        CharacterManager.mPlayer.mResistance.SetValue(resistance);
        // 装飾品を装備している場合
        if (mAccessory != null) {
            // 装飾品が封印されていない場合
            if (!mAccessory.mIsSealed) {
                // Only the accessory's fixed skill is checked, and the else-if chain applies at
                // most one effect. A_Skill_Heal passes through with no effect, and any other
                // unlisted skill logs an error.
                EquipmentSkill equipmentSkill = mAccessory.GetEquipmentData().GetFixedSkill();
                // キャラクター探査スキルを保持している場合
                if (equipmentSkill == EquipmentSkill.A_SearchCharacter) {
                    // Flags set in this branch are never cleared here. Swapping accessories clears
                    // them beforehand, because Equip calls RemoveAccessory.
                    mIsSearchCharacter = true;
                    // キャラクターアイコンを表示する
                    MapManager.UpdateCharacterMapIcon();
                }
                // 特殊フロア探査スキルを保持している場合
                else if (equipmentSkill == EquipmentSkill.A_SearchItem) {
                    mIsSearchItem = true;
                    // アイテムアイコンを表示する
                    ItemObjectManager.UpdateMapIconDisplay();
                }
                // 水中移動可スキルを保持している場合
                else if (equipmentSkill == EquipmentSkill.A_MoveTypeSwim) {
                    // The Normal move type is restored only by RemoveAccessory or by the sealed
                    // branch.
                    CharacterManager.mPlayer.ChangeMoveType(MoveType.Swim);
                }
                // 回避スキルを保持している場合
                else if(equipmentSkill == EquipmentSkill.A_Avoid) {
                    mIsAvoid = true;
                }
                // 経験値スキルを保持している場合
                else if (equipmentSkill == EquipmentSkill.A_Exp) {
                    mIsAutoExp = true;
                }
                // 回復量アップスキルを保持している場合
                else if (equipmentSkill == EquipmentSkill.A_HealUp) {
                    mIsHealUp = true;
                }
                // 混乱耐性スキルを保持している場合
                else if (equipmentSkill == EquipmentSkill.A_ResistConf) {
                    mResistCondition = ConditionType.Confusion;
                }
                // 封印耐性スキルを保持している場合
                else if (equipmentSkill == EquipmentSkill.A_ResistSealed) {
                    mResistCondition = ConditionType.Sealed;
                }
                // ヒールスキル以外の場合
                else if (equipmentSkill != EquipmentSkill.A_Skill_Heal) {
                    Debug.LogError("該当なし：" + equipmentSkill.ToString());
                }
            }
            // 装飾品を封印している場合
            else{
                // 装備しているスキルをクリア
                ClearSkillAccessory();
                // A sealed accessory undoes all of its effects. Both icon layers are refreshed
                // because this branch does not track which search skill was active.
                CharacterManager.mPlayer.ChangeMoveType(MoveType.Normal);
                // マップ上のキャラクターアイコン表示を更新
                MapManager.UpdateCharacterMapIcon();
                // マップ上のアイテムアイコン表示を更新
                ItemObjectManager.UpdateMapIconDisplay();
            }
        }
        // The player's own status is recomputed last, after the killer lists, the resistance and
        // the accessory flags have all been updated.
        CharacterManager.mPlayer.UpdateStatus();
    }

    /// <summary>
    /// もちものから装備
    /// </summary>
    /// <param name="equipment">装備品</param>
    public static void Equip(Item equipment)
    {
        // 引数の装備品で分岐
        // 武器の場合
        if (equipment.mItemType == ItemType.Weapon) {
            // Weapon and shield replace their slot directly, with no Remove call. The old weapon's
            // killer entries disappear because UpdateStatus rebuilds the lists. An item of any
            // other type changes no slot but still plays the sound and runs UpdateStatus.
            mWeapon = equipment;
        }
        // 盾の場合
        else if (equipment.mItemType == ItemType.Shield) {
            mShield = equipment;
        }
        // 装飾品の場合
        else if (equipment.mItemType == ItemType.Accessory) {
            // 装備していた装飾品を外す
            RemoveAccessory();
            // The previous accessory is removed first, so its flags, move type and map icons are
            // reset before UpdateStatus applies the new one.
            mAccessory = equipment;
        }
        SoundManager.PlaySE(SE_Id.Equip);
        UpdateStatus();
    }

    /// <summary>
    /// 装備品を外す
    /// </summary>
    /// <param name="itemType">外す装備品のタイプ</param>
    public static void RemoveEquipment(ItemType itemType)
    {
        // 外す装備品のタイプが武器の場合
        if (itemType == ItemType.Weapon) {
            // Removing a weapon clears its killer lists at once, and UpdateStatus below leaves
            // them empty.
            RemoveWeapon();
        }
        // 外す装備品のタイプが盾の場合
        else if (itemType == ItemType.Shield) {
            RemoveShield();
        }
        // 外す装備品のタイプが装飾品の場合
        else if (itemType == ItemType.Accessory) {
            RemoveAccessory();
        }
        // The sound plays and UpdateStatus runs for every item type, even when no slot matched.
        SoundManager.PlaySE(SE_Id.Equip);
        UpdateStatus();
    }

    /// <summary>
    /// 装備品の攻撃SEを取得
    /// </summary>
    /// <returns>装備品の攻撃SE</returns>
    public static SE_Id GetAttackSE()
    {
        if (mWeapon != null) {
            // The sound comes from the weapon's equipment data whether or not the weapon is
            // sealed.
            return mWeapon.GetEquipmentData().mAttackSE;
        }
        return SE_Id.Punch;
    }

    /// <summary>
    /// 武器の名前を取得
    /// </summary>
    /// <returns>武器の名前</returns>
    public static string GetWeaponName()
    {
        if (mWeapon != null) {
            // The display name is looked up in the item database by type and id and coloured
            // according to mProving. An empty slot gives "--".
            return DataBaseManager.mItemDatabase.GetItemData(mWeapon.mItemType, mWeapon.mItemId).GetItemNameColorCode(mWeapon.mProving);
        }
        return "--";
    }

    /// <summary>
    /// 盾の名前を取得
    /// </summary>
    /// <returns>盾の名前</returns>
    public static string GetShieldName()
    {
        if (mShield != null) {
            return DataBaseManager.mItemDatabase.GetItemData(mShield.mItemType, mShield.mItemId).GetItemNameColorCode(mShield.mProving);
        }
        return "--";
    }

    /// <summary>
    /// 装飾品の名前を取得
    /// </summary>
    /// <returns>装飾品の名前</returns>
    public static string GetAccessoryName()
    {
        if (mAccessory != null) {
            return DataBaseManager.mItemDatabase.GetItemData(mAccessory.mItemType, mAccessory.mItemId).GetItemNameColorCode(mAccessory.mProving);
        }
        return "--";
    }

    /// <summary>
    /// ダメージ倍率取得
    /// </summary>
    /// <param name="characterRace">キャラクター種族</param>
    /// <returns>ダメージ倍率</returns>
    public static float GetDamageMultiplier(CharacterRace characterRace)
    {
        // Example: a race in mKillerSp returns 1.6, a race only in mKiller returns 1.3, and any
        // other race returns 1.0. Both matching cases also mark the running action's damage UI as
        // Killer, but the 1.0 case leaves it unchanged.
        foreach (CharacterRace killerTarget in mKillerSp) {
            if (characterRace == killerTarget) {
                RunningActionInfo.SetDamageTypeUI(DamageTypeUI.Killer);
                return 1.6f;
            }
        }
        foreach (CharacterRace killerTarget in mKiller) {
            if (characterRace == killerTarget) {
                RunningActionInfo.SetDamageTypeUI(DamageTypeUI.Killer);
                return 1.3f;
            }
        }
        return 1f;
    }

    /// <summary>
    /// すべての装備スキルを取得
    /// </summary>
    /// <returns>すべての装備スキル</returns>
    public static List<EquipmentSkill> GetAllEquipSkill()
    {
        // Skills are gathered in weapon, shield, accessory order, with duplicates kept and seal
        // state not checked. With nothing equipped the list is empty.
        List<EquipmentSkill> allSkill = new List<EquipmentSkill>();
        if (mWeapon != null) {
            List<EquipmentSkill> weaponSkillList = mWeapon.GetEquipmentData().GetAllSkills();
            for (int i = 0; i < weaponSkillList.Count; i++) {
                allSkill.Add(weaponSkillList[i]);
            }
        }
        if (mShield != null) {
            List<EquipmentSkill> sheildSkillList = mShield.GetEquipmentData().GetAllSkills();
            for (int i = 0; i < sheildSkillList.Count; i++) {
                allSkill.Add(sheildSkillList[i]);
            }
        }
        if (mAccessory != null) {
            List<EquipmentSkill> accessorySkillList = mAccessory.GetEquipmentData().GetAllSkills();
            for (int i = 0; i < accessorySkillList.Count; i++) {
                allSkill.Add(accessorySkillList[i]);
            }
        }
        return allSkill;
    }

    /// <summary>
    /// 武器の攻撃力取得
    /// </summary>
    /// <returns>武器の攻撃力</returns>
    public static int GetWeaponAttack()
    {
        // An empty weapon slot gives 0 attack, and seal state is not checked here.
        if (mWeapon != null) {
            return mWeapon.GetEquipmentData().mAttack;
        }
        return 0;
    }

    /// <summary>
    /// 盾の防御力取得
    /// </summary>
    /// <returns>盾の防御力</returns>
    public static int GetShieldDefense()
    {
        if (mShield != null) {
            return mShield.GetEquipmentData().mDefense;
        }
        return 0;
    }


    /// <summary>
    /// 封印状態を取得
    /// </summary>
    /// <param name="itemType">アイテムタイプ</param>
    /// <returns>封印有無</returns>
    public static bool IsSealed(ItemType itemType)
    {
        // Returns the seal flag of the requested slot. If that slot is empty, or the type is not
        // one of the three, an error is logged and false is returned.
        if (itemType == ItemType.Weapon && (mWeapon != null)) {
            return mWeapon.mIsSealed;
        }
        else if (itemType == ItemType.Shield && (mShield != null)) {
            return mShield.mIsSealed;
        }
        else if (itemType == ItemType.Accessory && (mAccessory != null)) {
            return mAccessory.mIsSealed;
        }
        Debug.LogError("該当なし" + itemType.ToString());
        return false;
    }
}
