/*
 * Serializable enemy action entry of a weight, an action type and trigger conditions, which
 * EnemyData copies into an EnemyActionInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Common;

[System.Serializable]
public class EnemyAction
{
    [SerializeField] int mProbability;
    [Header("行動")]
    [SerializeField] CharacterActionType mActionType;
    [Header("使用条件(全て満たす場合)")]
    [SerializeField] List<TriggerCondition> mTriggerConditions = new List<TriggerCondition>();

    public List<TriggerCondition> GetTriggerConditions()
    {
        // Returns a new list, so callers can't alter the stored one; the condition objects inside
        // are shared.
        return new List<TriggerCondition>(mTriggerConditions);
    }
    public int GetProbability() { return mProbability; }
    public CharacterActionType GetCharacterActionType() { return mActionType; }
}
