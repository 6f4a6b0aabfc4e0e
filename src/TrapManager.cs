/*
 * Keeps the list of traps on the current floor and routes lookups and step events to them.
 * RegenerateTraps deactivates the pooled trap objects and clears the list. Then, on floors above 0
 * that are not the last, it makes 12 random picks from the floor squares. Each picked square
 * without a trap gets one with a random id, so repeated picks leave fewer than 12 traps.
 * RegenerateTrapsTutorial places two fixed traps on floor 3 only. Lookups scan the list linearly
 * by square.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TrapManager
{
    public static void RegenerateTraps()
    {
        CommonManager.mObjectManager.SetAllTrapActiveFalse();
        mTraps.Clear();
        if (!GameData.IsLastFloor() && GameData.mFloor > 0)   //最終フロアではなく、フロアが０より大きいとき
        {
            var floorPosList = DungeonSquareManager.GetFloorPosList();
            if (floorPosList.Count > 0)
            {
                //罠の設置は１２回
                var nTrap = 12;
                //罠の設置
                for (int i = 0; i < nTrap; ++i)
                {
                    var pos = floorPosList[Common.GetRandomInt(0, floorPosList.Count)];
                    if (GetTrapIndex(pos) < 0)   //まだ罠がないとき
                    {
                        var trap = CommonManager.mObjectManager.GetTrapObject().GetComponent<TrapController>();
                        var rand = Common.GetRandomInt(0, (int)Common.TrapId.Unknown);       //全トラップ 未知は除く
                        trap.Init((Common.TrapId)System.Enum.ToObject(typeof(Common.TrapId), rand), pos);

                        mTraps.Add(trap);
                    }
                }
            }
        }
    }

    public static void RegenerateTrapsTutorial()
    {
        CommonManager.mObjectManager.SetAllTrapActiveFalse();
        mTraps.Clear();
        // Only floor 3 gets tutorial traps; on any other floor the list stays empty after
        // clearing.
        if (GameData.mFloor == 3)
        {
            TrapController trap1 = CommonManager.mObjectManager.GetTrapObject().GetComponent<TrapController>();
            trap1.Init(Common.TrapId.Confusion, new Vector2Int(10, 19));
            mTraps.Add(trap1);
            TrapController trap2 = CommonManager.mObjectManager.GetTrapObject().GetComponent<TrapController>();
            trap2.Init(Common.TrapId.Recover, new Vector2Int(11, 19));
            mTraps.Add(trap2);
        }
    }

    static List<TrapController> mTraps = new List<TrapController>();

    /// <summary>
    /// Returns the first list index whose square matches, or -1. RegenerateTraps and SteppedOnTrap
    /// read -1 as no trap on that square.
    /// </summary>
    public static int GetTrapIndex(Vector2Int posSquare)
    {
        for (int i = 0; i < mTraps.Count ; ++i)
        {
            if (posSquare == mTraps[i].mPosSquare)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A square with no trap reads as not displayed.
    /// </summary>
    public static bool IsDisplayTrap(Vector2Int posSquare)
    {
        for (int i = 0; i < mTraps.Count; ++i)
        {
            if (posSquare == mTraps[i].mPosSquare)
            {
                return mTraps[i].mIsDisplay;
            }
        }
        return false;
    }

    public static void SteppedOnTrap(Vector2Int pos)
    {
        var index = GetTrapIndex(pos);
        if (index >= 0)
        {
            mTraps[index].SteppedOn();
        }
    }

    /// <summary>
    /// Disables every trap on the floor, leaving them visible and faded; ResetTraps reverses this
    /// and also reveals traps that were hidden.
    /// </summary>
    public static void DestroyTraps()
    {
        for(int i = 0; i < mTraps.Count; ++i)
        {
            mTraps[i].DestroyTrap();
        }
    }

    public static void ResetTraps()
    {
        for(int i = 0; i < mTraps.Count; ++i)
        {
            mTraps[i].ResetTrap();
        }
    }
}
