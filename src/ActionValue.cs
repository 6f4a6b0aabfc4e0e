/*
 * Asset holding the settings for a stat change and passing them unchanged to a new
 * ActionProcessValue on each call. The flat amount, random range and ratio are combined in that
 * process.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ActionValue")]
[System.Serializable]
public class ActionValue : Action
{
    [SerializeField]
    private Common.TargetValue mTargetValue;
    [SerializeField]
    private Common.WhatToDoValue mWhatToDoValue;

    [SerializeField, Header("効果値")]
    private int mAddValue;
    [SerializeField]
    private int mAddRange;
    /// <summary>
    /// A positive ratio, given in percent, makes the process ignore the flat amount.
    /// </summary>
    [SerializeField]
    private int mRatio;
    [SerializeField]
    private bool mIsCritical;

    override public ActionProcess GetActionProcess()
    {
        return new ActionProcessValue(mTargetValue, mWhatToDoValue, mAddValue, mAddRange, mRatio, mIsCritical);
    }
}
