/*
 * Resolves the targets of the running action from the configured effect range and writes target
 * characters and/or a target square into RunningActionInfo. Run reads the previous target position
 * before clearing the target, so the AroundTarget, DirOneSquare, AroundEnemy and AroundEnemyDamage
 * branches build on a square an earlier step chose. Each branch completes in one call. finished is
 * set to true in every case, including an unrecognised range, which only logs an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionProcessDesideTarget : ActionProcess
{
    /// <summary>
    /// Selects which branch of Run decides the targets.
    /// </summary>
    private Common.EffectRange mEffectRange;
    /// <summary>
    /// Read only by the StraightLineFirst branch, where it is the number of squares scanned along
    /// the facing direction.
    /// </summary>
    private int mMaxRange;

    public ActionProcessDesideTarget(Common.EffectRange effectRange, int maxRange)
    {
        mEffectRange = effectRange;
        mMaxRange = maxRange;
    }

    public override void Run(ref bool finished)
    {
        // Must be read before ResetTarget clears it, because several branches use it as their
        // centre or starting square.
        Vector2Int targetPos = RunningActionInfo.GetTargetPos();
        RunningActionInfo.ResetTarget();

        if (mEffectRange == Common.EffectRange.DirOneSquareDisplay)
        {
            // Looks at the square in front of the user by display position. A character standing
            // there becomes the target; otherwise the square itself does.
            Vector2Int pos = RunningActionInfo.mUser.mPosSquareDisplay + RunningActionInfo.mUser.GetDirection();
            Character character = CharacterManager.GetCharacterUsingDisplayPos(pos);
            if (character != null)
            {
                RunningActionInfo.AddTargetCharacter(character);
            }
            else
            {
                RunningActionInfo.SetTargetSquarePos(pos);
            }
        }
        // ターゲットプレイヤー固定
        else if (mEffectRange == Common.EffectRange.PlayerPos)
        {
            RunningActionInfo.AddTargetCharacter(CharacterManager.mPlayer);
        }
        // 使い手
        else if (mEffectRange == Common.EffectRange.UserPos)
        {
            RunningActionInfo.AddTargetCharacter(RunningActionInfo.mUser);
            // The user is marked as hit right away, with no hit roll in this step.
            RunningActionInfo.AttackHit();
        }
        // 使い手周囲全て
        else if (mEffectRange == Common.EffectRange.AroundUser)
        {
            // Each neighbouring square that holds a character is added, and empty squares are
            // skipped, so the target list can stay empty.
            List<Vector2Int> directions = Common.GetAllDirection();
            for (int i = 0; i < directions.Count; i++)
            {
                Character character = CharacterManager.GetCharacterUsingDisplayPos(RunningActionInfo.mUser.mPosSquareDisplay + directions[i]);
                if (character != null)
                {
                    RunningActionInfo.AddTargetCharacter(character);
                }
            }
        }
        // 直線方向に射程内で最初のキャラクター
        else if (mEffectRange == Common.EffectRange.StraightLineFirst)
        {
            // The scan starts on the user's own square (i == 0) and steps along the facing
            // direction for at most mMaxRange squares.
            Vector2Int pos = RunningActionInfo.mUser.GetPosSquare();
            Vector2Int dir = RunningActionInfo.mUser.GetDirection();
            int i;
            for (i = 0; i < mMaxRange; i++)
            {
                Character character = CharacterManager.GetCharacterUsingDisplayPos(pos);
                // Stops on the square just before a wall. At i == 0 this happens even when the
                // square holds a character, so facing an adjacent wall targets the user's own
                // square.
                if (DungeonSquareManager.GetTerrain(pos + dir) == Common.Terrain.Wall
                    && (character == null || i == 0))
                {
                    RunningActionInfo.SetTargetSquarePos(pos);
                    break;
                }
                else if (i > 0 && character != null)
                {
                    RunningActionInfo.AddTargetCharacter(character);
                    RunningActionInfo.SetTargetSquarePos(pos);
                    break;
                }
                pos += dir;
            }
            // i reaches mMaxRange only when no break happened. The target is then the square
            // mMaxRange steps away; e.g. a user at (3,3) facing (1,0) with range 10 gives (13,3).
            if (i >= mMaxRange)
            {
                RunningActionInfo.SetTargetSquarePos(RunningActionInfo.mUser.GetPosSquare() + dir * mMaxRange);
            }
        }
        else if (mEffectRange == Common.EffectRange.AroundTarget)
        {
            // The character on the earlier target square is added first, then any characters on
            // the squares around it.
            RunningActionInfo.AddTargetCharacter(CharacterManager.GetCharacterUsingDisplayPos(targetPos));
            List<Vector2Int> directions = Common.GetAllDirection();
            for (int i = 0; i < directions.Count; i++)
            {
                Character character = CharacterManager.GetCharacterUsingDisplayPos(targetPos + directions[i]);
                if (character != null)
                {
                    RunningActionInfo.AddTargetCharacter(character);
                }
            }
        }
        else if (mEffectRange == Common.EffectRange.DirOneSquare)
        {
            // If either coordinate of the earlier target is negative, the user's square is used as
            // the base instead. E.g. with targetPos (-1,-1), a user at (5,5) facing (0,1) gives
            // (5,6).
            Vector2Int pos = (targetPos.x >= 0 && targetPos.y >= 0 ? targetPos : RunningActionInfo.mUser.GetPosSquare())
                            + RunningActionInfo.mUser.GetDirection();
            RunningActionInfo.SetTargetSquarePos(pos);
            Character character = CharacterManager.GetCharacterUsingDisplayPos(pos);
            if (character != null)
            {
                RunningActionInfo.AddTargetCharacter(character);
            }
        }
        else if (mEffectRange == Common.EffectRange.InTheRoomEnemy)
        {
            // Every enemy in the user's room is targeted, plus enemies on the squares directly
            // around the user.
            Rect roomRect = DungeonSquareManager.GetRoomRect(RunningActionInfo.mUser.GetPosSquare());

            List<Character> enemies = EnemyManager.GetEnemys(roomRect);

            // Holds the squares of the room enemies, so an adjacent enemy already taken from the
            // room is not added a second time.
            List<Vector2Int> recordTargetPos = new List<Vector2Int>();

            for (int i = 0; i < enemies.Count; i++)
            {
                RunningActionInfo.AddTargetCharacter(enemies[i]);
                recordTargetPos.Add(enemies[i].GetPosSquare());
            }

            List<Vector2Int> directions = Common.GetAllDirection();
            for (int i = 0; i < directions.Count; i++)
            {
                Vector2Int addingPos = RunningActionInfo.mUser.GetPosSquare() + directions[i];
                Character character = EnemyManager.GetEnemy(addingPos);
                if (character != null
                    && !recordTargetPos.Contains(addingPos))
                {
                    RunningActionInfo.AddTargetCharacter(character);
                }
            }
        }
        else if (mEffectRange == Common.EffectRange.LoopTakeOutTarget)
        {
            // The choice of target here is left entirely to RunningActionInfo.SetTargetLast.
            RunningActionInfo.SetTargetLast();
        }
        else if (mEffectRange == Common.EffectRange.AroundEnemy)
        {
            List<Vector2Int> directions = Common.GetAllDirection();
            for (int i = 0; i < directions.Count; i++)
            {
                // Only enemies around the earlier target square are added; the target square
                // itself is not checked.
                Character character = EnemyManager.GetEnemy(targetPos + directions[i]);
                if (character != null)
                {
                    RunningActionInfo.AddTargetCharacter(character);
                }
            }
        }
        else if (mEffectRange == Common.EffectRange.AroundFloor)
        {
            List<Vector2Int> directions = Common.GetAllDirection();
            List<Vector2Int> aroundFloors = new List<Vector2Int>();
            foreach (var direction in directions)
            {
                // Neighbours are taken around mAfterPosSquare rather than GetPosSquare, and only
                // Floor terrain qualifies.
                Vector2Int pos = RunningActionInfo.mUser.mAfterPosSquare + direction;
                if (DungeonSquareManager.GetTerrain(pos) == Common.Terrain.Floor)
                {
                    aroundFloors.Add(pos);
                }
            }

            // When no neighbour is floor, the user's own square becomes the target.
            if (aroundFloors.Count == 0)
            {
                RunningActionInfo.SetTargetSquarePos(RunningActionInfo.mUser.mAfterPosSquare);
            }
            else
            {
                // GetRandomInt excludes its upper bound, so Count itself is never picked.
                RunningActionInfo.SetTargetSquarePos(aroundFloors[Common.GetRandomInt(0, aroundFloors.Count)]);
            }

        }
        else if (mEffectRange == Common.EffectRange.UserPosSquare)
        {
            RunningActionInfo.SetTargetSquarePos(RunningActionInfo.mUser.GetPosSquare());
        }
        else if (mEffectRange == Common.EffectRange.AroundDeployPos)
        {
            List<Vector2Int> directions = Common.GetAllDirection();
            List<Vector2Int> allCanDeployPos = new List<Vector2Int>();
            for (int i = 0; i < directions.Count; i++)
            {
                Vector2Int addingPos = RunningActionInfo.mUser.GetPosSquare() + directions[i];
                // A square counts as free when CharacterManager.GetCharacter finds no one on it;
                // terrain is not checked. If every neighbour is occupied, no target square is set.
                if (CharacterManager.GetCharacter(addingPos) == null)
                {
                    allCanDeployPos.Add(addingPos);
                }
            }

            if (allCanDeployPos.Count > 0)
            {
                RunningActionInfo.SetTargetSquarePos(allCanDeployPos[Common.GetRandomInt(0, allCanDeployPos.Count)]);
            }
        }
        else if (mEffectRange == Common.EffectRange.AroundEnemyDamage)
        {
            List<Vector2Int> directions = Common.GetAllDirection();
            Character target = null;
            // Starts at 100 so that any real HP ratio replaces it. The lowest ratio wins, and on a
            // tie the earlier direction is kept. E.g. enemies at 30/50 (0.6) and 10/40 (0.25)
            // select the second one.
            float damagePercent = 100;
            foreach (var direction in directions)
            {
                Character enemy = EnemyManager.GetEnemy(targetPos + direction);
                if (enemy != null)
                {
                    // The float cast avoids integer division, which would give 0 for every enemy
                    // below full HP.
                    float per = (float) enemy.GetHp() / enemy.GetHpMax();
                    if (per < damagePercent)
                    {
                        target = enemy;
                        damagePercent = per;
                    }
                }
            }

            if (target != null)
            {
                RunningActionInfo.AddTargetCharacter(target);
            }
        }
        else
        {
            Debug.LogError("効果対象エラー");
        }

        finished = true;
    }
}
