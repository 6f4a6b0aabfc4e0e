/*
 * Gathers the enums, lookup tables and small static helpers that the game's scripts share; the
 * class holds no state besides its readonly tables. Several enums carry meaning in their numeric
 * layout: EnemyId packs each race into a block of 100 that ConvertEnemyIdToRace divides back out,
 * and ConditionType and WindowProcess split into ranges by value. The direction helpers all rest
 * on GetAllDirection, a fresh eight-entry list running clockwise from up with y growing upward.
 * RotateDirection finds a direction's index in that list and steps around it, and the three-way,
 * left, right and move-order helpers are built from that rotation. Number helpers clamp, wrap and
 * take signs, and the text helpers turn hex colour codes into Unity Colors or rich-text color
 * tags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 共通の定義
/// Enums shared by every script, and small helpers for numbers, directions, colours and text.
/// Enum values that are stored in data (items, enemies, actions...) keep their order; the order
/// of several enums is compared with &lt; and &gt; by the callers, as noted on each enum.
/// </summary>
public static class Common
{
    #region シーン・セーブ
    public enum SceneId
    {
        Title,
        Game,
    }

    public enum SaveId
    {
        Common,
        Score,
    }

    public enum FadeId
    {
        All,
        Game,
    }
    #endregion

    #region タイトル
    public enum TITLE_PROCESS
    {
        None,
        InputName,
        StageSelect,
        StageInfo,
        BossSelect,
        Menu,
        Ranking,
        ClearData,
    }

    public enum T_BUTTON_ID
    {
        None,
        BackGround,
        Menu,
        License,
        Credit,
        Cancel,
        GameStart,
        StageSelect,
        Ranking,
        NameOk,
        ClearData,
        HelpMode,
        Boss,
    }

    /// <summary>
    /// License and Credit come after WindowClose: T_MenuManager treats every value above it as a
    /// shown text window.
    /// </summary>
    public enum MENU_PROCESS
    {
        /// <summary>
        /// Values run None 0, WindowOpen 1, WindowClose 2, License 3, Credit 4, so a greater-than
        /// test against WindowClose picks out exactly License and Credit.
        /// </summary>
        None,
        WindowOpen,
        WindowClose,
        License,
        Credit,
    }
    #endregion

    #region ダンジョン
    /// <summary>
    /// None is 0: an unset dungeon id falls back to the test dungeon.
    /// </summary>
    public enum DungeonId
    {
        /// <summary>
        /// None being 0 also makes it the value of any DungeonId field that is never assigned.
        /// </summary>
        None,
        Tutorial,
        Test,
        Forest,
        Beach,
        BossSelect,
    }

    public enum ClearCondition
    {
        Goal,
        DefeatTheBoss,
    }

    public enum FieldType
    {
        ShrubForest,
        Beach,
    }

    /// <summary>
    /// 地形
    /// Way is below the doorways; from EastioDoor on is a doorway or a room, and room squares lie
    /// from RoomS to RoomLX. No is the old name of Wall.
    /// </summary>
    public enum Terrain
    {
        None,
        Wall,
        /// <summary>
        /// No adds no new value: it and Wall are both 1, so the following Delimiter is 2 and the
        /// later members count on from there, up to RoomLX at 10.
        /// </summary>
        No = Wall,
        Delimiter,
        DelBranch,
        Way,
        Doorway,
        /// <summary>
        /// EastioDoor is another name for Doorway (5); because two names share that value, ToString
        /// on it may return either name.
        /// </summary>
        EastioDoor = Doorway,
        RoomS,
        Floor,
        Water,
        Stairs,
        RoomLX,
    }

    /// <summary>
    /// Ids 0 through 8 are the traps placed at random.
    /// </summary>
    public enum TrapId
    {
        /// <summary>
        /// Unknown is 9, the first id past the randomly placed range.
        /// </summary>
        Confusion,
        Recover,
        Sleep,
        Landmine,
        Warp,
        Hunger,
        Sealed,
        Silence,
        Slow,
        Unknown,
    }

    public enum TutorialId
    {
        None,
        Start,
        Enemy,
        Item,
        Trap,
        Trial,
        DefeatedEnemy,
        Stairs,
        Dash,
        ItemWindow,
        Goal,
    }

    public enum MapAction
    {
        Search,
        DestoryTrap,
        ResetTrap,
    }

    public enum WarpDest
    {
        RandomRoom,
        OtherRoom,
        BackPlayer,
    }
    #endregion

    #region キャラクター
    public enum CharacterRace
    {
        None,
        Slime,
        Zombie,
        Devil,
        Plant,
        Machine,
    }

    /// <summary>
    /// Each race owns a block of 100 ids, in CharacterRace order (see ConvertEnemyIdToRace).
    /// </summary>
    public enum EnemyId
    {
        /// <summary>
        /// Ids are set explicitly at each block start and count up by one within it, so a block
        /// holds at most 100 members before it would run into the next race's range.
        /// </summary>
        S_Slime = 0,
        S_WaterSlime,
        S_FireSlime,
        S_ShySlime,
        Z_Zombie = 100,
        Z_Ghost,
        D_Imp = 200,
        D_Devil,
        D_Gargoyle,
        P_TutorialOnion = 300,
        P_Onion,
        P_Mushroom,
        M_Unit_Core = 400,
        M_Unit_Buttle,
        M_Unit_Beam,
        M_Unit_Repair,
    }

    public enum EnemyAI
    {
        Normal,
        Escape,
        Escape_Action,
        NearBoss,
    }

    public enum EnemyTatget
    {
        None,
        Player,
        LastPlayerPos,
        Doorway,
    }

    /// <summary>
    /// Walk is the same as Normal.
    /// </summary>
    public enum MoveType
    {
        Normal,
        /// <summary>
        /// Walk shares value 0 with Normal, so Swim is 1 and NoMove is 2, and a comparison against
        /// Walk is the same as one against Normal.
        /// </summary>
        Walk = Normal,
        Swim,
        NoMove,
    }

    public enum CharacterLifeFlg
    {
        Alive,
        DeathAction,
        Death,
    }

    /// <summary>
    /// Member names are the Animator parameter names.
    /// </summary>
    public enum AnimationType
    {
        None,
        Wait,
        Move,
        Attack,
        LevelUp,
        Eat,
        Death,
        Book,
        Throw,
        UseCane,
        Strangthen,
        Skill_RotateSlash,
        Skill_Accessory,
        Skill_PowerSlash,
        Skill_PowerSlash_2,
        Reset,
        GameClear,
        Sleep,
        EnemyAction1,
        EnemyAction2,
    }

    /// <summary>
    /// 状態異常
    /// Bad conditions are below 100, good ones below 200; ConditionTypeMax means "no pair".
    /// </summary>
    public enum ConditionType
    {
        Sleep = 0,
        Confusion,
        FootHold,
        Silence,
        Sealed,
        PowerDown,
        DefenseDown,
        Slow,
        Wait,
        /// <summary>
        /// PowerUp restarts at 100, so the good conditions are 100 to 102; None starts the 200
        /// block, and ConditionTypeMax is set to 205 while EnemySleep is 202, so no member has 203
        /// or 204.
        /// </summary>
        PowerUp = 100,
        DefenseUp,
        Invincible,
        None = 200,
        AllBudStatus,
        EnemySleep,
        ConditionTypeMax = 205,
    }

    public enum DamageType
    {
        None,
        PhysicalAttack,
        Hp1,
        Fire,
        Explosion,
    }

    public enum DamageTypeUI
    {
        None,
        Killer,
        Resistance,
    }

    public enum TargetValue
    {
        Hp,
        Stamina,
        Exp,
        Lv,
    }

    public enum WhatToDoValue
    {
        Recover,
        Damage,
        FixedDamage,
        Add,
        Decrease,
    }

    public enum ValueCondition
    {
        Over,
        Under,
        LessThan,
    }
    #endregion

    #region 行動
    public enum CharacterActionType
    {
        None,
        NormalAttack,
        NormalAttackEnemy,
        LevelUp,
        PlayerDeath,
        GameClear,
        Rivival,
        WaterFall_Beach,
        // アイテム
        HealHerb,
        LifeHerb,
        LevelUpHerb,
        CureMedicine,
        StaminaMedicine,
        PowerMushroom,
        GuardMushroom,
        IronMushroom,
        PoisonMushroom,
        MapBook,
        ReleaseBook,
        TrapBreakBook,
        TrapResetBook,
        TreasureBook,
        WarpCane,
        BlowOffCane,
        SlowStaff,
        SealStaff,
        EatBread,
        EatBigBread,
        // 技
        RotateSlash,
        PowerSlash,
        Shockwave,
        Bind,
        FullFocus,
        HealSkill,
        // 罠
        TrapConfusion,
        TrapRecover,
        TrapSleep,
        TrapLandmine,
        TrapWarp,
        TrapHunger,
        TrapSealed,
        TrapSilence,
        TrapSlow,
        // 敵の特殊行動
        Strike,
        FireBreath,
        DrainMaxHp,
        CurseSilence,
        WarpBehind,
        Rob,
        Charge,
        ArmorBreak,
        SeedShot,
        SleepSpore,
        DevilFire,
        DevilCurse,
        CoreBeam,
        UnitBeam,
        UnitRepair,
        DeployUnitButtle,
        DeployUnitBeam,
        DeployUnitRepair,
    }

    public enum TriggerCondition
    {
        NoCondition,
        Value,
        TargetPlayer,
        CanAttackPlayer,
        FrontOneSquareTarget,
        DropItemNone,
        HinderPlayer,
        StraightLinePlayer,
        StraightLinePlayer_2,
        InTheRoom,
        ArroundEnemy,
        ArroundEnemyDamage,
        AroundDeploy,
        SamePlayerRoom,
        PlayerNotSleep,
        PlayerNotDefenseDown,
        PlayerHpMaxMoreInit,
        NoEnemyUnitButtle,
        NoEnemyUnitBeam,
        NoEnemyUnitRepair,
    }

    /// <summary>
    /// Ids below 100 create an effect.
    /// </summary>
    public enum ActionId
    {
        /// <summary>
        /// The E_ ids run 0 to 6 and M_Sleep jumps to 100, so a below-100 test separates the two
        /// groups.
        /// </summary>
        E_Recover,
        E_RecoverStamina,
        E_BadStatus,
        E_GoodStatus,
        E_DecreaseHp_2,
        E_DecreaseHp_3,
        E_DecreaseHp_4,
        M_Sleep = 100,
    }

    public enum EffectRange
    {
        UserPos,
        PlayerPos,
        AroundUser,
        StraightLineFirst,
        AroundTarget,
        DirOneSquare,
        DirOneSquareDisplay,
        InTheRoomEnemy,
        LoopTakeOutTarget,
        AroundEnemy,
        AroundFloor,
        UserPosSquare,
        AroundDeployPos,
        AroundEnemyDamage,
    }

    /// <summary>
    /// Only the types above Stay move the character.
    /// </summary>
    public enum ActionMoveType
    {
        None,
        Stay,
        DirLittle,
        DirLittleR,
        RoundTripHalfSquare,
        WaitOnlyAnimation,
    }

    public enum ActionProc
    {
        None,
        CharacterHide,
        CharacterDisplay,
        FaceReset,
        FaceRight,
        PlayerEquipHide,
    }

    /// <summary>
    /// Indexes the effect list: 0 to Count-1 with no gaps.
    /// </summary>
    public enum EffectId
    {
        /// <summary>
        /// Light is 21, so a list indexed by these ids needs 22 entries in this order; inserting a
        /// member shifts every later index.
        /// </summary>
        Critical,
        WaterFall,
        WaterFall_2,
        Hit,
        Recover,
        RecoverStamina,
        BadStatus,
        GoodStatus,
        DecreaseHp,
        Explosion,
        Fire,
        Warp,
        Sleep,
        DecreaseHp_3,
        DecreaseHp_4,
        LevelUp,
        Beam,
        Wind,
        Magic,
        Slash,
        Summon,
        Light,
    }

    public enum EffectPos
    {
        Own,
        Target,
        Window,
        UserSquare,
        TargetSquare,
    }

    public enum EffectExitConditions
    {
        AnimFinish,
        ArraivedTarget,
        PlaybackEnd,
    }

    public enum ConditionLoopEnd
    {
        ExistTarget,
        Wall,
        HitOrWall,
    }

    public enum SelectItemEffect
    {
        ReleaseSealed,
    }

    /// <summary>
    /// 0 means the item needs no target item.
    /// </summary>
    public enum SelectTarget
    {
        None,
        All,
        WeaponOrSheid,
    }

    public enum TimerEventId
    {
        Flash,
        ChangeConditionIcon,
    }
    #endregion

    #region アイテム
    /// <summary>
    /// Consumables come before Arrow, equipment from Weapon on.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Values run None 0 to Food 8, then Arrow 9, Weapon 10, Shield 11 and Accessory 12, so
        /// comparing with Arrow and Weapon tells consumables, arrows and equipment apart.
        /// </summary>
        None,
        Herb,
        Medicine,
        Mushroom,
        Book,
        Card,
        Cane,
        Staff,
        Food,
        Arrow,
        Weapon,
        Shield,
        Accessory,
    }

    /// <summary>
    /// The order is the order in the bag within one item type.
    /// </summary>
    public enum ItemId
    {
        /// <summary>
        /// Members are grouped in ItemType order, herbs through food, then W_ weapons, S_ shields
        /// and A_ accessories; there are no arrow members, and SP_DROP_ITEM_RARE sits after the
        /// equipment.
        /// </summary>
        None,
        HerbHeal,
        HerbLife,
        HerbRevival,
        HerbLevelUp,
        MedicineCure,
        MedicineStamina,
        MushroomPower,
        MushroomGuard,
        MushroomIron,
        MushroomPoison,
        BookMap,
        BookRelease,
        BookTrapBreak,
        BookTrapReset,
        BookTreasure,
        CardPain,
        CardSleep,
        CaneWarp,
        CaneBlowOff,
        StaffSlow,
        StaffSeal,
        FoodBread,
        FoodBreadBig,
        W_Short,
        W_Rusty,
        W_Long,
        W_Gladius,
        W_Spear,
        W_Wind,
        W_SlimeBane,
        W_Holy,
        W_DevilBane,
        S_Wood,
        S_Veteran,
        S_ResistanceFire,
        S_ResistanceExp,
        S_Thorn,
        S_Focus,
        A_SearchCharacter,
        A_SearchItem,
        A_HealUp,
        A_Swim,
        A_Avoid,
        A_Exp,
        A_ResistConf,
        A_ResistSeal,
        A_Heal,
        SP_DROP_ITEM_RARE,
    }

    /// <summary>
    /// SkillTextConverter reads the groups by their order: attack up, attack down, critical,
    /// killer (W_Killer_Slime last), then the others; defense up and defense down for shields.
    /// </summary>
    public enum EquipmentSkill
    {
        /// <summary>
        /// W_Killer_Slime, MurdererZombie and MurdererDevil are the keys of mKillerTarget, and
        /// GetSkillColorCode reads the member names, so renaming a member can change its colour.
        /// </summary>
        None,
        W_AttackUp_5,
        W_AttackDown_2,
        W_CriticalUp_4,
        W_CriticalUp_8,
        W_CriticalUp_12,
        W_CriticalUp_16,
        W_Killer_Slime,
        CriticalUp_40,
        MurdererZombie,
        MurdererDevil,
        W_Skill_RotateSlash,
        W_Skill_PowerSlash,
        W_Skill_Shockwave,
        S_DefenseUp_5,
        S_DefenseUp_15,
        S_DefenseDown_5_Skill_Bind,
        S_DefenseDown_15_Skill_FullFocus,
        S_ResistanceExplosionUp_50,
        S_ResistanceExplosionDown_50,
        S_ResistanceFireUp_50,
        S_ResistanceFireDown_50,
        ResistanceExplosion_75,
        ResistanceFire_75,
        A_SearchCharacter,
        A_SearchItem,
        A_MoveTypeSwim,
        A_Avoid,
        A_Exp,
        A_HealUp,
        A_ResistConf,
        A_ResistSealed,
        A_Skill_Heal,
    }

    /// <summary>
    /// The row order of the item detail window.
    /// </summary>
    public enum ItemDetailOperationType
    {
        Use,
        Throw,
        Put_Exchange,
        Return,
    }

    public enum TextureId
    {
        PlayerWeapon,
        PlayerWeaponNone,
        PlayerShieldFront,
        PlayerShieldFrontNone,
        PlayerShieldBack,
        PlayerShieldNone,
    }
    #endregion

    #region 入力・ウィンドウ
    public enum ButtonId
    {
        None,
        Item,
        Sort,
        Ok,
        Cancel,
        Wait,
        Menu,
        Skill,
    }

    public enum ButtonStatus
    {
        None,
        Move,
        Attack,
    }

    public enum LimitArrowButton
    {
        All,
        DirectionVH,
        DirectionV,
        DirectionH,
    }

    /// <summary>
    /// Close is None (no window open); every Open value is below UpdateStairsWindow, the first
    /// Update value.
    /// </summary>
    public enum WindowProcess
    {
        None,
        /// <summary>
        /// Close shares 0 with None; the five Open values 1 to 5 and the five Update values 6 to 10
        /// follow the same window order, so each Update value is its Open value plus 5.
        /// </summary>
        Close = None,
        OpenStairsWindow,
        OpenItemWindow,
        OpenItemDetailWindow,
        OpenMenuWindow,
        OpenSkillWindow,
        UpdateStairsWindow,
        UpdateItemWindow,
        UpdateItemDetailWindow,
        UpdateMenuWindow,
        UpdateSkillWindow,
    }

    /// <summary>
    /// The order of the menu pages.
    /// </summary>
    public enum MenuWindowProcess
    {
        Status,
        Game,
        Option,
        Save,
    }

    public enum WindowGameLine
    {
        GameSpeed,
        VolumeBGM,
        VolumeSE,
    }

    public enum WindowOptionLine
    {
        ColorR,
        ColorG,
        ColorB,
        CursorSpeed,
        MapBG,
        EquipInfo,
    }

    public enum WindowSaveLine
    {
        Cancel,
        GiveUp,
    }
    #endregion

    #region サウンド
    public enum SE_Id
    {
        None,
        WindowOpen,
        Cancel,
        Select,
        Sort,
        Stairs,
        Talk,
        Throw,
        Trap,
        PickUp,
        Rob,
        Avoid,
        Critical,
        Damage,
        Equip,
        Punch,
        Slash,
        ReferWeapn,
        InvincibleStatusPlayer,
        Score,
        ScoreLine,
        ScoreTotal,
        HighScore,
        Heal,
        LevelUp,
        Magic,
        Explosion,
        Fire,
        Warp,
        Eat,
        Book,
        Beam,
        Splash,
        Death,
        Clear,
        Summon,
        Stab,
        StatusDown,
        StatusUp,
    }

    /// <summary>
    /// None is 0 so that the first BGM asked for is played.
    /// </summary>
    public enum BGM_Id
    {
        None,
        Title,
        Forest,
        Beach,
        Boss,
        Result,
    }
    #endregion

    #region テーブル
    /// <summary>
    /// 選択できるボス
    /// </summary>
    public static readonly List<EnemyId> mBossIds = new List<EnemyId>()
    {
        EnemyId.M_Unit_Core,
        EnemyId.D_Devil,
    };

    /// <summary>
    /// Both ClearCondition members have an entry, so indexing by any of them finds a text.
    /// </summary>
    public static readonly Dictionary<ClearCondition, string> mClearConditionText = new Dictionary<ClearCondition, string>()
    {
        { ClearCondition.Goal, "最下層に到達する" },
        { ClearCondition.DefeatTheBoss, "最下層のボスを倒す" },
    };

    /// <summary>
    /// All six CharacterRace members are covered, with None mapping to an empty string.
    /// </summary>
    public static readonly Dictionary<CharacterRace, string> mEnemyRaceName = new Dictionary<CharacterRace, string>()
    {
        { CharacterRace.None, "" },
        { CharacterRace.Slime, "スライム系" },
        { CharacterRace.Zombie, "ゾンビ系" },
        { CharacterRace.Devil, "悪魔系" },
        { CharacterRace.Plant, "植物系" },
        { CharacterRace.Machine, "機械系" },
    };

    /// <summary>
    /// 状態異常付与時のログ（名前の後に続く） "" is no log line.
    /// </summary>
    public static readonly Dictionary<ConditionType, string> mAddConditionLog = new Dictionary<ConditionType, string>()
    {
        { ConditionType.Sleep, "は眠ってしまった。" },
        { ConditionType.Confusion, "は混乱した。" },
        { ConditionType.FootHold, "は足止めされた。" },
        { ConditionType.Silence, "は口を封じられた。" },
        { ConditionType.Sealed, "は封印された。" },
        { ConditionType.PowerDown, "の攻撃力が下がった。" },
        { ConditionType.DefenseDown, "の防御力が下がった。" },
        { ConditionType.Slow, "の動きが遅くなった。" },
        { ConditionType.Wait, "は動けなくなった。" },
        { ConditionType.PowerUp, "の攻撃力が上がった！" },
        { ConditionType.DefenseUp, "の防御力が上がった！" },
        { ConditionType.Invincible, "は無敵になった！" },
    };

    /// <summary>
    /// 状態異常回復時のログ（名前の後に続く）
    /// </summary>
    public static readonly Dictionary<ConditionType, string> mRecoverConditionLog = new Dictionary<ConditionType, string>()
    {
        { ConditionType.Sleep, "は目を覚ました。" },
        { ConditionType.Confusion, "の混乱が治った。" },
        { ConditionType.FootHold, "の足止めが解けた。" },
        { ConditionType.Silence, "の口封じが解けた。" },
        { ConditionType.Sealed, "の封印が解けた。" },
        { ConditionType.PowerDown, "の攻撃力が元に戻った。" },
        { ConditionType.DefenseDown, "の防御力が元に戻った。" },
        { ConditionType.Slow, "の動きが元に戻った。" },
        { ConditionType.Wait, "は動けるようになった。" },
        { ConditionType.PowerUp, "の攻撃力が元に戻った。" },
        { ConditionType.DefenseUp, "の防御力が元に戻った。" },
        { ConditionType.Invincible, "の無敵が切れた。" },
    };

    // キラースキルの対象
    private static readonly Dictionary<EquipmentSkill, CharacterRace> mKillerTarget = new Dictionary<EquipmentSkill, CharacterRace>()
    {
        { EquipmentSkill.W_Killer_Slime, CharacterRace.Slime },
        { EquipmentSkill.MurdererZombie, CharacterRace.Zombie },
        { EquipmentSkill.MurdererDevil, CharacterRace.Devil },
    };
    #endregion

    #region 数値
    /// <summary>
    /// max は含まない
    /// </summary>
    public static int GetRandomInt(int min, int max)
    {
        // Unity's integer Random.Range excludes max and returns min when min equals max, so
        // GetRandomDir's call with a Count of 8 yields indexes 0 to 7.
        return Random.Range(min, max);
    }

    public static int AbsInt(int value)
    {
        return value < 0 ? -value : value;
    }

    public static float AbsFloat(float value)
    {
        return value < 0f ? -value : value;
    }

    public static int GetMaxInt(int a, int b)
    {
        return a > b ? a : b;
    }

    public static int GetMinInt(int a, int b)
    {
        return a < b ? a : b;
    }

    /// <summary>
    /// min から max の範囲に収める（両端を含む）
    /// </summary>
    public static int IntRange(int value, int min, int max)
    {
        // The min test runs first, so with min above max any value below min gets min and any
        // other value gets max; for a normal range, IntRange(12, 0, 10) gives 10 and IntRange(-3,
        // 0, 10) gives 0.
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    public static float FloatRange(float value, float min, float max)
    {
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return value;
    }

    /// <summary>
    /// min 以上 max 未満でループさせる。範囲が空なら min を返す。
    /// </summary>
    public static int IntLoop(int value, int min, int max)
    {
        // An empty or inverted range yields min before value is looked at.
        if (max <= min)
        {
            return min;
        }
        // It wraps by a single jump to the far end rather than by a modulus: with 0 and 5, -1
        // gives 4 and 5 gives 0, but -3 also gives 4 and 7 gives 0, so it fits cursor steps of
        // one.
        if (value < min)
        {
            return max - 1;
        }
        if (value >= max)
        {
            return min;
        }
        return value;
    }

    /// <summary>
    /// 符号を -1, 0, 1 で返す
    /// </summary>
    public static int ConvertPlusMinusZero(float value)
    {
        // Integer arguments convert implicitly to float; a NaN fails both tests and gives 0.
        if (value > 0f)
        {
            return 1;
        }
        if (value < 0f)
        {
            return -1;
        }
        return 0;
    }
    #endregion

    #region 方向
    /// <summary>
    /// y grows upward, so up is (0,1) and down is (0,-1); each call builds a new value.
    /// </summary>
    public static Vector2Int DirUp() { return new Vector2Int(0, 1); }
    public static Vector2Int DirDown() { return new Vector2Int(0, -1); }
    public static Vector2Int DirLeft() { return new Vector2Int(-1, 0); }
    public static Vector2Int DirRight() { return new Vector2Int(1, 0); }
    public static Vector2Int DirUpLeft() { return new Vector2Int(-1, 1); }
    public static Vector2Int DirUpRight() { return new Vector2Int(1, 1); }
    public static Vector2Int DirDownLeft() { return new Vector2Int(-1, -1); }
    public static Vector2Int DirDownRight() { return new Vector2Int(1, -1); }

    /// <summary>
    /// 周囲８方向（上から時計回り）
    /// </summary>
    public static List<Vector2Int> GetAllDirection()
    {
        // A fresh list on each call, with indexes 0 Up, 1 UpRight, 2 Right, 3 DownRight, 4 Down, 5
        // DownLeft, 6 Left, 7 UpLeft; RotateDirection and GetNearDirection index into this
        // clockwise order, so reordering it changes every turn they compute.
        return new List<Vector2Int>()
        {
            DirUp(), DirUpRight(), DirRight(), DirDownRight(), DirDown(), DirDownLeft(), DirLeft(), DirUpLeft(),
        };
    }

    /// <summary>
    /// 縦横４方向
    /// </summary>
    public static List<Vector2Int> GetDirectionVH()
    {
        // Also a new list, clockwise from up like GetAllDirection, but holding only the straight
        // directions.
        return new List<Vector2Int>() { DirUp(), DirRight(), DirDown(), DirLeft() };
    }

    /// <summary>
    /// 斜め方向の両脇（横成分と縦成分）。縦横方向なら空
    /// </summary>
    public static List<Vector2Int> GetSideDirection(Vector2Int dir)
    {
        List<Vector2Int> sideDirs = new List<Vector2Int>();
        // Only a diagonal has both parts non-zero: (1,-1) gives (1,0) then (0,-1), while (0,1) or
        // (0,0) give an empty list.
        if (dir.x != 0 && dir.y != 0)
        {
            sideDirs.Add(new Vector2Int(dir.x, 0));
            sideDirs.Add(new Vector2Int(0, dir.y));
        }
        return sideDirs;
    }

    /// <summary>
    /// 斜めマスの両脇
    /// </summary>
    public static List<Vector2Int> GetSideDirectionVH(Vector2Int dir)
    {
        // Returns exactly what GetSideDirection returns for the same input.
        return GetSideDirection(dir);
    }

    /// <summary>
    /// 縦横方向の斜め前２方向
    /// </summary>
    public static List<Vector2Int> GetDirectionLeftAndRight(Vector2Int dir)
    {
        List<Vector2Int> dirs = new List<Vector2Int>();
        // The x test comes first, so (0,0) takes this branch and gives (-1,0) and (1,0), and a
        // diagonal fails both tests and gives an empty list; facing (0,1) gives (-1,1) then (1,1).
        if (dir.x == 0)
        {
            dirs.Add(new Vector2Int(-1, dir.y));
            dirs.Add(new Vector2Int(1, dir.y));
        }
        else if (dir.y == 0)
        {
            // Facing (1,0) gives (1,1) then (1,-1), and facing (-1,0) gives (-1,1) then (-1,-1),
            // the upper square first in both cases.
            dirs.Add(new Vector2Int(dir.x, 1));
            dirs.Add(new Vector2Int(dir.x, -1));
        }
        return dirs;
    }

    /// <summary>
    /// 向いている方向から45度回転させる（正で時計回り）
    /// </summary>
    private static Vector2Int RotateDirection(Vector2Int dir, int step)
    {
        List<Vector2Int> allDirs = GetAllDirection();
        // Each axis is reduced to its sign first, so (0,3) is found as Up; only (0,0) is absent
        // from the list.
        int index = allDirs.IndexOf(new Vector2Int(ConvertPlusMinusZero(dir.x), ConvertPlusMinusZero(dir.y)));
        if (index < 0)
        {
            // Zero input comes back unchanged, so every helper built on this rotation passes (0,0)
            // through.
            return dir;
        }
        // Adding 8 keeps the index non-negative for steps down to -8: from Up (0) a step of -1
        // gives (0-1+8)%8 = 7, UpLeft, and from Right (2) a step of 2 gives 4, Down. A found
        // direction always comes back as a unit step, even when the input was longer.
        return allDirs[(index + step + 8) % 8];
    }

    /// <summary>
    /// 正面と斜め前の３方向（新しいリスト）
    /// </summary>
    public static List<Vector2Int> GetThreeDirection(Vector2Int dir)
    {
        // The first entry is dir exactly as given, while the two front-diagonal entries come out
        // as sign-only steps; facing Up gives Up, UpLeft, UpRight.
        return new List<Vector2Int>() { dir, RotateDirection(dir, -1), RotateDirection(dir, 1) };
    }

    public static Vector2Int GetRightDirection(Vector2Int dir)
    {
        // Two clockwise steps make a quarter turn: facing Up gives Right, and facing Right gives
        // Down.
        return RotateDirection(dir, 2);
    }

    public static Vector2Int GetLeftDirection(Vector2Int dir)
    {
        // Two counter-clockwise steps: facing Up gives Left, and facing Right gives Up.
        return RotateDirection(dir, -2);
    }

    /// <summary>
    /// 移動を試す方向の順番：正面、斜め前、真横
    /// </summary>
    public static List<Vector2Int> GetMoveDirList(Vector2Int dir)
    {
        // Facing (1,0), the five tries are (1,0), (1,1), (1,-1), then left (0,1) and right (0,-1);
        // the three backward directions never appear.
        List<Vector2Int> dirs = GetThreeDirection(dir);
        dirs.Add(GetLeftDirection(dir));
        dirs.Add(GetRightDirection(dir));
        return dirs;
    }

    /// <summary>
    /// ベクトルに最も近い８方向。ゼロベクトルは (0,0)
    /// </summary>
    public static Vector2Int GetNearDirection(Vector2 dir)
    {
        // Checked before Atan2 because Atan2(0,0) returns 0, which would otherwise be read as Up.
        if (dir.x == 0f && dir.y == 0f)
        {
            return new Vector2Int(0, 0);
        }
        // 上を0として時計回りに45度ずつ
        double angle = System.Math.Atan2(dir.x, dir.y) * 180.0 / System.Math.PI;
        // Atan2 takes x before y here, so the angle is measured clockwise from +y: (1,0) is 90,
        // index 2, Right, and (-1,0) is -90, index -2, which the +8 turns into 6, Left. Math.Round
        // sends halves to the even number, so exactly 22.5 degrees gives 0 (Up) while 67.5 gives 2
        // (Right).
        int index = (int)System.Math.Round(angle / 45.0);
        return GetAllDirection()[(index + 8) % 8];
    }

    /// <summary>
    /// 各軸の符号に変換した方向
    /// </summary>
    public static Vector2Int ConvertVector2IntToDirection(Vector2Int vec)
    {
        // (3,-2) becomes (1,-1), and an axis that is zero stays 0.
        return new Vector2Int(ConvertPlusMinusZero(vec.x), ConvertPlusMinusZero(vec.y));
    }

    public static Vector2Int GetRandomDir()
    {
        // Each of the eight directions is equally likely, and (0,0) is never returned.
        List<Vector2Int> allDirs = GetAllDirection();
        return allDirs[GetRandomInt(0, allDirs.Count)];
    }

    public static Vector2 NormalizeVector2Int(Vector2Int vec)
    {
        // (3,4) gives length 5 and (0.6, 0.8); a diagonal (1,1) gives about (0.707, 0.707).
        float length = (float)System.Math.Sqrt(vec.x * vec.x + vec.y * vec.y);
        // The zero vector returns (0,0) rather than dividing by zero.
        if (length == 0f)
        {
            return new Vector2(0f, 0f);
        }
        return new Vector2(vec.x / length, vec.y / length);
    }

    /// <summary>
    /// 周囲８マスにいるか
    /// </summary>
    public static bool IsAdjacent(Vector2Int a, Vector2Int b)
    {
        // This is a Chebyshev distance of exactly 1: diagonals count, and a square is not adjacent
        // to itself.
        return AbsInt(a.x - b.x) <= 1 && AbsInt(a.y - b.y) <= 1 && a != b;
    }

    /// <summary>
    /// ワールド座標での距離
    /// </summary>
    public static float GetDistatnce(Vector3 a, Vector3 b)
    {
        // All three axes are used, z included, so objects at different depths are farther apart
        // than their x and y alone suggest.
        float x = a.x - b.x;
        float y = a.y - b.y;
        float z = a.z - b.z;
        return (float)System.Math.Sqrt(x * x + y * y + z * z);
    }
    #endregion

    #region 色・文字
    public static void ChangeImageAlpha(Image image, float alpha)
    {
        // Color is a struct, so the copy is changed and assigned back; the red, green and blue
        // channels are kept.
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    /// <summary>
    /// "#RRGGBB" を色に変換する
    /// </summary>
    public static Color ConvertColorCodeToColor(string colorCode)
    {
        // TrimStart drops every leading '#', and Convert.ToInt32 with base 16 throws on non-hex
        // text. For "#FF8080" the bytes 255, 128 and 128 give about (1, 0.502, 0.502); alpha is
        // always 1.
        int rgb = System.Convert.ToInt32(colorCode.TrimStart('#'), 16);
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }

    public static string ConvertColorCodeText(string text, string colorCode)
    {
        // Wraps the text in a Unity rich-text color tag; colorCode is inserted as given, so it
        // must carry its own '#'.
        return "<color=" + colorCode + ">" + text + "</color>";
    }

    /// <summary>
    /// スキル名の色：技は橙、能力が下がるものは赤、それ以外は緑
    /// </summary>
    public static string GetSkillColorCode(EquipmentSkill skill)
    {
        // The tests read the member's name, and the _Skill_ test comes first:
        // S_DefenseDown_5_Skill_Bind and S_DefenseDown_15_Skill_FullFocus take the skill colour
        // although they contain Down, while W_AttackDown_2 and the two ResistanceDown members take
        // the down colour.
        if (skill.ToString().Contains("_Skill_"))
        {
            return "#FFC864";
        }
        if (skill.ToString().Contains("Down"))
        {
            return "#FF8080";
        }
        return "#80FF80";
    }

    /// <summary>
    /// 秒を "H:MM:SS" にする
    /// </summary>
    public static string SecondToString(int second)
    {
        // Hours are neither padded nor wrapped at 24: 3725 gives 1:02:05, and 90000 gives
        // 25:00:00.
        return (second / 3600) + ":" + (second / 60 % 60).ToString("00") + ":" + (second % 60).ToString("00");
    }

    /// <summary>
    /// 半角英数字を全角にする
    /// </summary>
    public static string ConvertToZenkaku(string text)
    {
        char[] chars = text.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            // '!' to '~' is the printable ASCII range; shifting by the distance from '!' to its
            // full-width form maps it onto the full-width block, so 'A' becomes 'Ａ', and
            // punctuation is converted too. Spaces and characters outside the range are left as
            // they are.
            if ('!' <= chars[i] && chars[i] <= '~')
            {
                chars[i] = (char)(chars[i] - '!' + '！');
            }
        }
        return new string(chars);
    }
    #endregion

    #region 変換
    /// <summary>
    /// 敵IDの範囲から種族を返す
    /// </summary>
    public static CharacterRace ConvertEnemyIdToRace(EnemyId enemyId)
    {
        // Dividing by 100 picks the block, and +1 skips CharacterRace.None: Z_Ghost (101) gives
        // 1+1 = 2, Zombie, and M_Unit_Repair (403) gives 5, Machine. An id of 500 or more would
        // cast to a number with no CharacterRace member, without an exception.
        return (CharacterRace)((int)enemyId / 100 + 1);
    }

    /// <summary>
    /// キラースキル以外は None にする
    /// </summary>
    public static EquipmentSkill ConvertSkillType(EquipmentSkill skill)
    {
        // Only W_Killer_Slime, MurdererZombie and MurdererDevil pass through; every other skill,
        // CriticalUp_40 included, becomes None.
        return mKillerTarget.ContainsKey(skill) ? skill : EquipmentSkill.None;
    }

    public static CharacterRace GetKillerTarget(EquipmentSkill skill)
    {
        CharacterRace race;
        // TryGetValue avoids the exception an indexer would throw, and a skill that is not a
        // killer skill gives CharacterRace.None.
        return mKillerTarget.TryGetValue(skill, out race) ? race : CharacterRace.None;
    }
    #endregion
}
