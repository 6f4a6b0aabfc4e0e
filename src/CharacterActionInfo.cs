/*
 * Runs one character's action over several frames. On the first call it resets the shared
 * running-action state, picks the first ActionInfo whose trigger holds, and then runs it step by
 * step. When the action finishes, camera and mask tracking are restored and the user is told its
 * action has ended. SetUser must be called first, because it sets -1 as the marker for no choice
 * yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterActionInfo
{
    private int mRunNo;
    private bool mIsConsumeCost;
    private bool mCameraTrack;
    public Character mUser { get; private set; }
    private List<ActionInfo> mActions = new List<ActionInfo>();

    private void Init()
    {
        mRunNo = -1;
    }

    private void DesideAction()
    {
        for (int i = 0; i < mActions.Count; i++)
        {
            if (mActions[i].IsMeetTheConditions())
            {
                mRunNo = i;
                return;
            }
        }
    }

    /// <summary>
    /// Returns true when the action is over, including when no candidate qualifies, in which case
    /// ActionEnd is not called. False means it should be called again next frame.
    /// </summary>
    public bool RunAction()
    {
        if (mRunNo < 0)
        {
            RunningActionInfo.Reset(mUser);
            DesideAction();
            if (mRunNo < 0)
            {
                Debug.Log("実行できる行動無し");
                return true;
            }
            // Tracking is turned off only for this action and turned back on when it finishes.
            if (!mCameraTrack)
            {
                CameraInfo.CameraTrackOff();
                CommonManager.mMaskManager.MaskTrackOff();
            }
        }

        if (mActions.Count > 0)
        {
            bool action_finised = false;
            mActions[mRunNo].Run(ref action_finised);
            if (action_finised)
            {
                // Clearing drops all candidates, so this object is used up once the action ends.
                mActions.Clear();
                CameraInfo.CameraTrackOn();
                CommonManager.mMaskManager.MaskTrackOn();
                mUser.ActionEnd(mIsConsumeCost);
                return true;
            }
        }
        return false;
    }

    public void SetUser(Character character)
    {
        mUser = character;
        Init();
    }

    public void AddActionInfo(ActionInfo actionInfo)
    {
        mActions.Add(actionInfo);
    }

    public void SetConsumeCost(bool consumeCost)
    {
        mIsConsumeCost = consumeCost;
    }

    public void SetCameraTrack(bool track)
    {
        mCameraTrack = track;
    }

    /// <summary>
    /// These methods forward to the chosen ActionInfo and are only valid once a choice has set
    /// mRunNo.
    /// </summary>
    public void AddActionInfoRunningAction(ActionProcess actionProcess)
    {
        mActions[mRunNo].AddAction(actionProcess);
    }

    public void InsertNextActionInfoRunnningAction(ActionProcess actionProcess)
    {
        mActions[mRunNo].InsertNextAction(actionProcess);
    }

    public void CanselAction()
    {
        mActions[mRunNo].CanselAction();
    }

    public List<ActionProcess> GetLoopActions(int actionCount)
    {
        return mActions[mRunNo].GetLoopActions(actionCount);
    }

    public void DebugLog()
    {
        Debug.Log("ActionInfo : mActions=" + mActions.Count + ", user=" + mUser.mName);
    }
}
