/*
 * Moves the single target of the running action to a new square chosen by the warp destination,
 * then refreshes enemy targeting.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionProcessWarp : ActionProcess
{
    private Common.WarpDest mWarpDest;
    private bool mIsFacePlayer;

    public ActionProcessWarp(Common.WarpDest warpDest, bool isFacePlaysr)
    {
        mWarpDest = warpDest;
        mIsFacePlayer = isFacePlaysr;
    }

    override public void Run(ref bool finifed)
    {
        // Only one target is handled. With several targets it logs an error and ends without
        // moving anyone. At least one target must be present, because index 0 is read below.
        if (RunningActionInfo.mTargetCharacters.Count > 1)
        {
            Debug.LogError("ワープ対象が複数の処理は未実装");
            finifed = true;
            return;
        }

        Vector2Int pos = new Vector2Int(0, 0);

        // On the last floor of a dungeon whose clear condition is defeating the boss, every
        // destination is replaced by a random deployable square.
        if (GameData.IsLastFloor() && (GameData.mDungeonData.GetClearCondition() == Common.ClearCondition.DefeatTheBoss))
        {
            List<Vector2Int> canDeployPos = CharacterManager.GetCanDeployPos();
            pos = canDeployPos[Common.GetRandomInt(0, canDeployPos.Count)];
        }
        else if (mWarpDest == Common.WarpDest.BackPlayer)
        {
            List<Vector2Int> dirction = Common.GetDirectionVH();
            // This takes the first neighbouring square in direction order that is a free path
            // square. If none is free, the target stays on its square.
            pos = RunningActionInfo.mTargetCharacters[0].mAfterPosSquare;
            for (int i = 0; i < dirction.Count; i++)
            {
                Vector2Int aroundPos = CharacterManager.mPlayer.mAfterPosSquare + dirction[i];
                if ((DungeonSquareManager.GetTerrain(aroundPos) == Common.Terrain.Way) && (CharacterManager.GetCharacter(aroundPos) == null))
                {
                    // Facing the reverse of the step direction turns the target toward the player.
                    pos = aroundPos; if (mIsFacePlayer) { RunningActionInfo.mTargetCharacters[0].SetDirection(-dirction[i]); } break;
                }
            }
        }
        else if (mWarpDest == Common.WarpDest.RandomRoom)
        {
            List<Vector2Int> canDeployPos = CharacterManager.GetCanDeployPos();
            pos = canDeployPos[Common.GetRandomInt(0, canDeployPos.Count)];
        }
        else if (mWarpDest == Common.WarpDest.OtherRoom)
        {
            // The other-room square is based on RunningActionInfo's target position, which prefers
            // an explicit target square over the target's own square.
            pos = CharacterManager.GetOtherRoomPos(RunningActionInfo.GetTargetPos());
        }
        else { Debug.LogError("未実装"); finifed = true; return; }
        RunningActionInfo.mTargetCharacters[0].SetAndUpdatePos(pos);
        EnemyManager.UpdateTarget();
        finifed = true;
    }
}
