/*
 * Inspector table of player defense and per-level data.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDatabase : MonoBehaviour
{
    [SerializeField]private int mPlayerDefense;
    [SerializeField]private List<PlayerLvData> mPlayerLvDatas = new List<PlayerLvData>();

    public int GetPlayerDefense() { return mPlayerDefense; }

    public PlayerLvData GetPlayerLvData(int level)
    {
        if (level <= mPlayerLvDatas.Count)
        {
            // Levels start at 1, so level 1 reads entry 0; a level above the list count gives
            // null.
            return mPlayerLvDatas[level-1];
        }
        return null;
    }

    public int GetNextNeededExp(int nowLevel)
    {
        // Reads the entry after the current level's (level 3 reads index 3); -1 marks the last
        // level.
        if (nowLevel < mPlayerLvDatas.Count)
            return mPlayerLvDatas[nowLevel].GetNeededExp();
        else
            return -1;
    }

    public int GetListCount() { return mPlayerLvDatas.Count; }
}
