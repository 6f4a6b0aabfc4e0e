/*
 * Holds per-dungeon settings edited in the inspector: floor list, floor item placement, BGM per
 * field type and item types left unidentified until used. DungeonDatabase.GetDungeonData returns a
 * new DungeonData built by the copy constructor, so the caller's copy has its own floor, sound and
 * unidentified-type lists. The ItemApperDataNew asset and each floor's AppearEnemyInfo objects are
 * still shared with the database entry. Floors are addressed by zero-based index into the floor
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DungeonData
{
    [SerializeField]
    private string mDungeonName;                    // ダンジョンの名称
    [SerializeField]
    private Common.DungeonId mDungeonId;            // ダンジョンのID
    [SerializeField]
    private Common.ClearCondition mClearCondition;  // クリア条件

    [Header("ダンジョン情報")]
    [SerializeField]
    private List<DungeonFloorInfo> mFloorInfos = new List<DungeonFloorInfo>();     // ダンジョンの階層毎の情報

    [SerializeField]
    private ItemApperDataNew mItemApperDataNew = null;  // 各階層の床落ちアイテムを設定する

    [SerializeField]
    private List<SoundSet> mSoundSet = new List<SoundSet>();       // 各階層に流す音楽の情報

    [Header("未識別のアイテムの種類(キノコ以外)")]
    [SerializeField]
    private List<Common.ItemType> mItemNotProveds = new List<Common.ItemType>();// 使用するまで未識別のアイテムの種類

    public DungeonData() { }

    /// <summary>
    /// Floor infos and sound sets are copied element by element into the lists that the field
    /// initializers already created; mItemApperDataNew is assigned by reference.
    /// </summary>
    public DungeonData(DungeonData dungeonData)
    {
        mDungeonName = dungeonData.mDungeonName;
        mDungeonId = dungeonData.mDungeonId;
        mClearCondition = dungeonData.mClearCondition;
        mItemApperDataNew = dungeonData.mItemApperDataNew;

        foreach (DungeonFloorInfo info in dungeonData.mFloorInfos)
        {
            mFloorInfos.Add(new DungeonFloorInfo(info));
        }

        foreach (SoundSet bgm in dungeonData.mSoundSet)
        {
            mSoundSet.Add(new SoundSet(bgm));
        }

        mItemNotProveds = new List<Common.ItemType>(dungeonData.GetItemNotProveds());
    }

    // ダンジョン名称を取得
    public string GetDungeonName()
    {
        return mDungeonName;
    }

    // ダンジョンIDを取得
    public Common.DungeonId GetDungeonId()
    {
        return mDungeonId;
    }

    // クリア条件を取得
    public Common.ClearCondition GetClearCondition()
    {
        return mClearCondition;
    }

    // フロア数の最大を取得
    public int GetFloorMax()
    {
        // The floor count is simply the number of floor entries, so adding an entry raises the
        // maximum.
        return mFloorInfos.Count;
    }

    // ダンジョンの階層情報を取得する
    public DungeonFloorInfo GetDungeonFloorInfo(int floor)
    {
        // 階層情報を超えてるなら最下層を渡す
        if(floor >= mFloorInfos.Count)
        {
            return mFloorInfos[mFloorInfos.Count - 1];
        }

        return mFloorInfos[floor];
    }

    // 同じ階層の初期アイテム取得
    public ApperItems GetInitItemApper(int floor)
    {
        // Item placement is delegated to the shared ItemApperDataNew asset, so every copy of this
        // dungeon sees the same data.
        return mItemApperDataNew.GetInitItemApper(floor);
    }

    // 同じ階層のアイテム取得
    public ApperItems GetItemApper(int floor)
    {
        return mItemApperDataNew.GetItemApper(floor);
    }

    // アイテムタイプを取得
    public Common.ItemType GetRandomItemType()
    {
        return mItemApperDataNew.GetRandomItemType();
    }

    // リストを返す
    public List<Common.ItemType> GetItemNotProveds()
    {
        return new List<Common.ItemType>(mItemNotProveds);
    }

    // 未識別のアイテム以外は無条件で識別済としておく
    public bool IsItemTypeProved(Common.ItemType itemType)
    {
        // Mushrooms are always unidentified, whether or not they appear in mItemNotProveds.
        if(itemType == Common.ItemType.Mushroom)
        {
            return false;
        }

        for(int i = 0; i < mItemNotProveds.Count; ++i)
        {
            if(itemType == mItemNotProveds[i])
            {
                return false;
            }
        }
        return true;
    }

    // 渡された階層に合うBGMを取得
    public Common.BGM_Id GetBGM(Common.FieldType fieldType)
    {
        // The first SoundSet with a matching field type wins; None is returned when none matches.
        for (int i = 0; i < mSoundSet.Count; ++i)
        {
            if(fieldType == mSoundSet[i].GetFieldType())
            {
                return mSoundSet[i].GetBgmId();
            }
        }
        return Common.BGM_Id.None;
    }
}

[System.Serializable]
public class DungeonFloorInfo
{
    [Header("階層情報")]
    [SerializeField]
    private string mFloorName;
    [SerializeField]
    private Common.FieldType mFieldType;                        // フィールドタイプ

    [Header("通常の敵の出現情報")]
    [SerializeField]
    private AppearEnemyInfo mNormalAppearInfo = new AppearEnemyInfo();  // 通常の敵の出現情報

    [Header("レアな敵の出現情報")]
    [SerializeField]
    private AppearEnemyInfo mRareAppearInfo = new AppearEnemyInfo();    // レアな敵の出現情報

    public DungeonFloorInfo() { }

    public DungeonFloorInfo(DungeonFloorInfo dungeonFloorInfo)
    {
        mFloorName = dungeonFloorInfo.mFloorName;
        mFieldType = dungeonFloorInfo.mFieldType;
        // These are reference assignments, so a copied floor shares its AppearEnemyInfo objects
        // with the source floor.
        mNormalAppearInfo = dungeonFloorInfo.mNormalAppearInfo;
        mRareAppearInfo = dungeonFloorInfo.mRareAppearInfo;
    }

    // フロアの名前を取得
    public string GetFloorName()
    {
        return mFloorName;
    }

    // 階層のフィールドタイプを取得
    public Common.FieldType GetFieldType()
    {
        return mFieldType;
    }

    // 通常のレア度の敵情報を取得
    public AppearEnemyInfo GetNormalAppearInfo()
    {
        return mNormalAppearInfo;
    }

    // レアな敵の出現情報を取得
    public AppearEnemyInfo GetRareAppearInfo()
    {
        return mRareAppearInfo;
    }
}

[System.Serializable]
public class AppearEnemyInfo
{
    [SerializeField]        // レアな敵が出る確率
    private int mAppearProbability;
    [SerializeField]        // 出現する敵の情報
    private List<Common.EnemyId> mAppearEnemyInfo;

    // レアな敵が出る確率を取得
    public int GetAppearProbability()
    {
        return mAppearProbability;
    }

    // 出現する敵の情報を配列で取得 
    public List<Common.EnemyId> GetAppearEnemyInfo()
    {
        // A new list is returned, so callers can change it without altering the configured enemy
        // list.
        List<Common.EnemyId> appearEnemyInfo = new List<Common.EnemyId>();
        foreach (Common.EnemyId enemyId in mAppearEnemyInfo)
        {
            appearEnemyInfo.Add(enemyId);
        }
        return appearEnemyInfo;
    }

    // ダンジョンデータの敵要素数を取得
    public int GetEnemyDataCount()
    {
        // Equals the count of GetAppearEnemyInfo's result, without building the copy.
        return mAppearEnemyInfo.Count;
    }
}

/// <summary>
/// ダンジョン各階層のBGM設定情報
/// </summary>
[System.Serializable]
class SoundSet
{
    [SerializeField]
    private Common.FieldType mFieldType;        // フィールドタイプ
    [SerializeField]
    private Common.BGM_Id mBgm;                 // BGMのID

    public SoundSet() { }

    public SoundSet(SoundSet soundSet)
    {
        mFieldType = soundSet.mFieldType;
        mBgm = soundSet.mBgm;
    }

    public Common.FieldType GetFieldType()
    {
        return mFieldType;
    }

    public Common.BGM_Id GetBgmId()
    {
        return mBgm;
    }
}

/// <summary>
/// ダンジョンのデータベース
/// </summary>
public class DungeonDatabase : MonoBehaviour
{
    [Header("ダンジョン並び順")]
    [SerializeField]
    private List<Common.DungeonId> mDungeonOrder = null;

    [Header("ダンジョンデータ")]
    [SerializeField]
    private List<DungeonData> mDungeonDatas = null;     // ダンジョンデータ

    // ダンジョンデータを取得
    public DungeonData GetDungeonData(Common.DungeonId dungeonId)
    {
        // The first matching ID wins; unlike the action lookups, a miss returns null without
        // logging.
        for(int i = 0; i < mDungeonDatas.Count; i++)
        {
            if(dungeonId == mDungeonDatas[i].GetDungeonId())
            {
                // A copy is returned (see the copy constructor), so run-time changes to the
                // dungeon data do not alter the inspector data.
                return new DungeonData(mDungeonDatas[i]);
            }
        }
        return null;
    }

    // ダンジョン並び順を取得
    public List<Common.DungeonId> GetDungeonOrder()
    {
        // The serialized list itself is returned, so a caller that edits it changes the database's
        // order.
        return mDungeonOrder;
    }
}
