/*
 * Runs one map-wide effect chosen at construction: removing the floor's traps, restoring them, or
 * revealing the whole map, each followed by a log line. An unrecognised value only logs an error.
 * The process always finishes in one call.
 */
using UnityEngine;

public class ActionProcessMap : ActionProcess
{
    private Common.MapAction mMapAction;

    public ActionProcessMap(Common.MapAction mapAction)
    {
        mMapAction = mapAction;
    }

    private void DestroyTrap()
    {
        TrapManager.DestroyTraps();
        LogManager.AddNewText("現在の階層の罠が解除された。");
    }

    private void ResetTrap()
    {
        TrapManager.ResetTraps();
        LogManager.AddNewText("現在の階層の罠が直った。");
    }

    private void Search()
    {
        MapManager.OpenMap();
        LogManager.AddNewText("現在の階層のマップが全て表示された。");
    }

    public override void Run(ref bool finifed)
    {
        if (mMapAction == Common.MapAction.DestoryTrap)
        {
            DestroyTrap();
        }
        else if (mMapAction == Common.MapAction.ResetTrap)
        {
            ResetTrap();
        }
        else if (mMapAction == Common.MapAction.Search)
        {
            Search();
        }
        else
        {
            Debug.LogError("該当なし");
        }

        finifed = true;
    }
}
