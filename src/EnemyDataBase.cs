/*
 * Finds enemy data in two steps. ConvertEnemyIdToRace picks the race, and the first group with
 * that race is searched by id. The found entry gets the group's race stamped on it. A miss in
 * either step returns null, and later groups with the same race are never searched.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class EnemyDataBase : MonoBehaviour
{
    [SerializeField] private List<EnemyDataList> mEnemyDatas = new List<EnemyDataList>();

    public EnemyData GetEnemyData(EnemyId enemyId)
    {
        CharacterRace enemyRace = ConvertEnemyIdToRace(enemyId);

        for (int i = 0; i < mEnemyDatas.Count; i++)
        {
            if (enemyRace == mEnemyDatas[i].GetEnemyRace())
            {
                return mEnemyDatas[i].GetEnemyData(enemyId);
            }
        }
        return null;
    }
}

[System.Serializable]
class EnemyDataList
{
    [SerializeField] private CharacterRace mEnemyRace;
    [SerializeField] private List<EnemyData> mEnemyDatas = new List<EnemyData>();

    public CharacterRace GetEnemyRace() { return mEnemyRace; }
    public EnemyData GetEnemyData(EnemyId enemyId)
    {
        foreach (EnemyData enemyData in mEnemyDatas)
        {
            if (enemyId == enemyData.GetEnemyId())
            {
                enemyData.SetEnemyRace(mEnemyRace);
                return enemyData;
            }
        }
        return null;
    }
}
