/*
 * Static registry of database components, found by child name under the GameObject named
 * "DataBase". Every property is null until Init runs, so Init has to come before any read.
 */
using UnityEngine;

public static class DataBaseManager
{
    public static DungeonDatabase mDungeonDataBase { get; private set; }
    public static EnemyDataBase mEnemyDataBase { get; private set; }
    public static PlayerDatabase mPlayerDatabase { get; private set; }
    public static MapChipDatabase mMapChipDatabase { get; private set; }
    public static CharacterActionDatabase mCharacterActionDatabase { get; private set; }
    public static ActionDatabase mActionDatabase { get; private set; }
    public static IconDatabase mIconDatabase { get; private set; }
    public static ItemDatabase mItemDatabase { get; private set; }
    public static TextureDatabase mTextureDatabase { get; private set; }
    public static EffectDatabase mEffectDataBase { get; private set; }
    public static ConditionDatabase mConditionDatabase { get; private set; }
    public static SkillDatabase mSkillDatabase { get; private set; }
    public static ItemThrowDatabase mItemThrowDatabase { get; private set; }
    public static TrapSpriteDatabase mTrapDatabase { get; private set; }
    public static TutorialDatabase mTutorialDatabase { get; private set; }

    public static void Init()
    {
        // All children are found through this one object; if it is absent or inactive,
        // GameObject.Find returns null and the next line throws.
        GameObject dataBaseManager = GameObject.Find("DataBase");

        // If a child name is missing, Transform.Find returns null and GetComponent throws
        // NullReferenceException, leaving the remaining properties unassigned.
        mDungeonDataBase = dataBaseManager.transform.Find("DungeonDatabase").GetComponent<DungeonDatabase>();
        mEnemyDataBase = dataBaseManager.transform.Find("EnemyDatabase").GetComponent<EnemyDataBase>();
        mPlayerDatabase = dataBaseManager.transform.Find("PlayerDatabase").GetComponent<PlayerDatabase>();
        mMapChipDatabase = dataBaseManager.transform.Find("MapChipDatabase").GetComponent<MapChipDatabase>();
        // Transform is a Component, so GetComponent works on it; CharacterActionDatabase and
        // ActionDatabase are both read from this single child.
        Component characterActionChild = dataBaseManager.transform.Find("CharacterActionDatabase");
        mCharacterActionDatabase = characterActionChild.GetComponent<CharacterActionDatabase>();
        mActionDatabase = characterActionChild.GetComponent<ActionDatabase>();
        mIconDatabase = dataBaseManager.transform.Find("IconDatabase").GetComponent<IconDatabase>();
        mItemDatabase = dataBaseManager.transform.Find("ItemDatabase").GetComponent<ItemDatabase>();
        mTextureDatabase = dataBaseManager.transform.Find("TextureDatabase").GetComponent<TextureDatabase>();
        mEffectDataBase = dataBaseManager.transform.Find("EffectDatabase").GetComponent<EffectDatabase>();
        mSkillDatabase = dataBaseManager.transform.Find("SkillDatabase").GetComponent<SkillDatabase>();
        mItemThrowDatabase = dataBaseManager.transform.Find("ItemThrowDatabase").GetComponent<ItemThrowDatabase>();
        mTrapDatabase = dataBaseManager.transform.Find("TrapSpriteDatabase").GetComponent<TrapSpriteDatabase>();
        mTutorialDatabase = dataBaseManager.transform.Find("TutorialDatabase").GetComponent<TutorialDatabase>();
        // The ConditionDatabase component is read from the child named "TextDatabase", not from a
        // child named after its type.
        mConditionDatabase = dataBaseManager.transform.Find("TextDatabase").GetComponent<ConditionDatabase>();
        // Only the effect database gets an Init call here, and it runs after every reference is
        // assigned.
        mEffectDataBase.Init();
    }
}
