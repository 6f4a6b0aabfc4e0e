/*
 * Asset that creates a run process with the configured running animation, a new process on each
 * call.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ActionRun")]
[System.Serializable]
public class ActionRun : Action
{
    [SerializeField]
    private Common.AnimationType mRunningAnimation;

    override public ActionProcess GetActionProcess()
    {
        return new ActionProcessRun(mRunningAnimation);
    }
}
