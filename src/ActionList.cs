/*
 * Holds one serializable set of behaviour settings: a trigger condition, a condition that compares
 * a referenced value against a number, and the actions it carries, all read back through getters.
 */
using UnityEngine;

[System.Serializable]
public class ActionList
{
    [Header("発動条件")]
    [SerializeField] Common.TriggerCondition mTriggerCondition;

    [Header("特定の値を参照した発動条件")]
    [SerializeField] Common.TargetValue       mTargetValue;
    [SerializeField] Common.ValueCondition    mValueCondition;
    [SerializeField] int                      mValue;
    [SerializeField] bool                     mValueIsPercent = false;

    [Header("能力")]
    [SerializeField] public System.Collections.Generic.List<Action> mActions = new System.Collections.Generic.List<Action>();
    /// <summary>
    /// Declaring the copy constructor removes the implicit parameterless one, so this keeps plain
    /// construction available.
    /// </summary>
    public ActionList() {}

    // コピーコンストラクタ
    public ActionList(ActionList actionList)
    {
        this.mTriggerCondition  = actionList.mTriggerCondition;
        this.mTargetValue       = actionList.mTargetValue;
        this.mValueCondition    = actionList.mValueCondition;
        this.mValue             = actionList.mValue;
        this.mValueIsPercent    = actionList.mValueIsPercent;
        // The field initializer has already made an empty list, so this instance gets its own list
        // and later adds or removes on either list leave the other unchanged.
        for (int i = 0; i < actionList.mActions.Count; i++) {
            this.mActions.Add(actionList.mActions[i]);
        }
    }
    public Common.TriggerCondition GetTriggerCondition() { return mTriggerCondition; }
    public Common.TargetValue GetTargetValue() { return mTargetValue; }
    public Common.ValueCondition GetValueCondition() { return mValueCondition; }
    public int GetValue() { return mValue; }
    public bool GetValueIsPercent() { return mValueIsPercent; }
}
