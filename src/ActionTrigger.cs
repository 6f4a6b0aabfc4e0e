/*
 * Decides whether an action may run, using a condition kind and, for value checks, a stat, a
 * comparison, a threshold and a percent flag. Each check reads the acting character from
 * RunningActionInfo.mUser, so it must run after that has been reset for the current user. Many
 * checks also read the player from CharacterManager and the map from DungeonSquareManager.
 * IsCanUse picks the check by condition kind and returns false when the check fails or the kind is
 * not handled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionTrigger
{
    public Common.TriggerCondition mTriggerCondition { get; private set; }
    public Common.TargetValue mTargetValue { get; private set; }
    public Common.ValueCondition mValueCondition { get; private set; }
    public int mValue { get; private set; }
    public bool mValueIsPercent { get; private set; }

    public ActionTrigger(Common.TriggerCondition triggerCondition, Common.TargetValue targetValue, Common.ValueCondition valueCondition, int value, bool isPercent)
    {
        mTriggerCondition = triggerCondition;
        mTargetValue = targetValue;
        mValueCondition = valueCondition;
        mValue = value;
        mValueIsPercent = isPercent;
    }

    /// <summary>
    /// HP and experience come from the user. Stamina logs an error, and stamina or any other stat
    /// returns 0.
    /// </summary>
    private int GetTargetRealValue()
    {
        if (mTargetValue == Common.TargetValue.Hp)
        {
            return RunningActionInfo.mUser.GetHp();
        }
        else if (mTargetValue == Common.TargetValue.Stamina)
        {
            Debug.LogError("未完");
        }
        if (mTargetValue == Common.TargetValue.Exp)
        {
            return RunningActionInfo.mUser.GetExp();
        }
        else Debug.LogError("該当なし");
        return 0;
    }

    /// <summary>
    /// Only HP has a maximum here. Any other stat logs an error and returns 0.
    /// </summary>
    private int GetTatgetValueMax()
    {
        if (mTargetValue == Common.TargetValue.Hp)
        {
            return RunningActionInfo.mUser.GetHpMax();
        }
        else Debug.LogError("該当なし");
        return 0;
    }

    private bool JudgeConditionValue()
    {
        int checkTarget;
        if (mValueIsPercent)
        {
            int real = GetTargetRealValue();
            int max = GetTatgetValueMax();
            // This is a rounded percentage of the maximum. Example: 37 of 120 HP is 30.83, which
            // is compared as 31.
            checkTarget = Mathf.RoundToInt((float)real / (float)max * 100);
        }
        else
        {
            checkTarget = GetTargetRealValue();
        }
        return JudgeCondition(checkTarget, mValue);
    }

    /// <summary>
    /// Over means at least the threshold, Under means at most, and LessThan means strictly below.
    /// Any other comparison gives false. Example: 31 fails Under 30 and passes Over 30.
    /// </summary>
    private bool JudgeCondition(int compareValue, int standardValue)
    {
        if (mValueCondition == Common.ValueCondition.Over)
        {
            if (compareValue >= standardValue)
            {
                return true;
            }
        }
        else if (mValueCondition == Common.ValueCondition.Under)
        {
            if (compareValue <= standardValue)
            {
                return true;
            }
        }
        else if (mValueCondition == Common.ValueCondition.LessThan)
        {
            if (compareValue < standardValue)
            {
                return true;
            }
        }
        return false;
    }

    //------------------------------
    //使用可能条件
    //------------------------------
    public bool IsCanUse()
    {
        if (mTriggerCondition == Common.TriggerCondition.NoCondition)
        {
            return true;
        }
        else if (mTriggerCondition == Common.TriggerCondition.Value)
        {
            return JudgeConditionValue();
        }
        else if (mTriggerCondition == Common.TriggerCondition.FrontOneSquareTarget)
        {
            // True when any character stands on the square the user faces, looked up by display
            // position.
            Vector2Int squarePos = RunningActionInfo.mUser.mAfterPosSquare + RunningActionInfo.mUser.GetDirection();
            if (CharacterManager.GetCharacterUsingDisplayPos(squarePos) != null)
            {
                return true;
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.DropItemNone)
        {
            // Only enemies with no drop item pass, so the player never does.
            if ((RunningActionInfo.mUser.tag == "EnemyTag") && (RunningActionInfo.mUser.mDropItem == null))
            {
                return true;
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.HinderPlayer)
        {
            // Passes when the player stands on a doorway and at least one square around the player
            // is an empty path square.
            if (DungeonSquareManager.GetTerrain(CharacterManager.mPlayer.mAfterPosSquare) == Common.Terrain.Doorway)
            {
                List<Vector2Int> direction = Common.GetAllDirection();
                for (int i = 0; i < direction.Count; i++)
                {
                    Vector2Int aroundPos = CharacterManager.mPlayer.mAfterPosSquare + direction[i];
                    if ((DungeonSquareManager.GetTerrain(aroundPos) == Common.Terrain.Way) && (CharacterManager.GetCharacter(aroundPos) == null))
                    {
                        return true;
                    }
                }
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.StraightLinePlayer)
        {
            // The user must be in the room around the player, and the offset between them must lie
            // on a row, a column or a diagonal. Example: offset (3, -3) passes and (2, 1) fails.
            Rect room_playerRect = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);
            if (room_playerRect != null)
            {
                if (room_playerRect.IsInRect(RunningActionInfo.mUser.mAfterPosSquare))
                {
                    Vector2Int offset = CharacterManager.mPlayer.mAfterPosSquare - RunningActionInfo.mUser.mAfterPosSquare;
                    if ((Common.AbsInt(offset.x) == Common.AbsInt(offset.y))
                       || (offset.x == 0)
                       || (offset.y == 0))
                    {
                        return true;
                    }
                }
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.StraightLinePlayer_2)
        {
            // Uses the same line test as above, but the two must also be at least three squares
            // apart along the longer axis. Example: (2, 2) fails and (3, 0) passes.
            Rect room_playerRect = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);
            if (room_playerRect != null)
            {
                if (room_playerRect.IsInRect(RunningActionInfo.mUser.mAfterPosSquare))
                {
                    Vector2Int offset = CharacterManager.mPlayer.mAfterPosSquare - RunningActionInfo.mUser.mAfterPosSquare;
                    int x = Common.AbsInt(offset.x);
                    int y = Common.AbsInt(offset.y);
                    if (((x == y) || (offset.x == 0) || (offset.y == 0)) && (Common.GetMaxInt(x, y) > 2))
                    {
                        return true;
                    }
                }
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.InTheRoom)
        {
            // Uses the user's current square, while the room checks above use mAfterPosSquare.
            if (DungeonSquareManager.IsSquareInTheRoom(RunningActionInfo.mUser.GetPosSquare()))
            {
                return true;
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.ArroundEnemy)
        {
            // True when an enemy is on any square around the user.
            List<Vector2Int> direction = Common.GetAllDirection();
            for (int i = 0; i < direction.Count; i++)
            {
                if (EnemyManager.GetEnemy(RunningActionInfo.mUser.GetPosSquare() + direction[i]) != null)
                {
                    return true;
                }
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.SamePlayerRoom)
        {
            Rect checkRoom = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);
            if (checkRoom != null)
            {
                if (checkRoom.IsInRect(RunningActionInfo.mUser.mAfterPosSquare))
                {
                    return true;
                }
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.PlayerNotSleep)
        {
            if (!CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.Sleep))
            {
                return true;
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.PlayerNotDefenseDown)
        {
            if (!CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.DefenseDown))
            {
                return true;
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.PlayerHpMaxMoreInit)
        {
            // Passes once the player's maximum HP is greater than the HP given in the level 1
            // data.
            if (CharacterManager.mPlayer.GetHpMax() > DataBaseManager.mPlayerDatabase.GetPlayerLvData(1).GetAddHp())
            {
                return true;
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.AroundDeploy)
        {
            // True when any square around the user has no character on it. Terrain is not checked.
            List<Vector2Int> direction = Common.GetAllDirection();
            for (int i = 0; i < direction.Count; i++)
            {
                if (CharacterManager.GetCharacter(RunningActionInfo.mUser.GetPosSquare() + direction[i]) == null)
                {
                    return true;
                }
            }
        }
        else if (mTriggerCondition == Common.TriggerCondition.NoEnemyUnitButtle)
        {
            // Each of these three passes only while no enemy of the named unit kind exists.
            return !EnemyManager.IsExistEnemy(Common.EnemyId.M_Unit_Buttle);
        }
        else if (mTriggerCondition == Common.TriggerCondition.NoEnemyUnitBeam)
        {
            return !EnemyManager.IsExistEnemy(Common.EnemyId.M_Unit_Beam);
        }
        else if (mTriggerCondition == Common.TriggerCondition.NoEnemyUnitRepair)
        {
            return !EnemyManager.IsExistEnemy(Common.EnemyId.M_Unit_Repair);
        }
        else if (mTriggerCondition == Common.TriggerCondition.ArroundEnemyDamage)
        {
            // True when an enemy around the user has lost some HP.
            List<Vector2Int> direction = Common.GetAllDirection();
            for (int i = 0; i < direction.Count; i++)
            {
                Character character = EnemyManager.GetEnemy(RunningActionInfo.mUser.GetPosSquare() + direction[i]);
                if (character != null)
                {
                    if (character.GetHp() < character.GetHpMax())
                    {
                        return true;
                    }
                }
            }
        }
        else Debug.LogError("未定義");
        return false;
    }
}
