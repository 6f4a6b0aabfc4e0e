/*
 * Holds one candidate behaviour as a queue of action processes and an optional trigger. The
 * process at index 0 is the one running, and it is dropped once it reports that it has finished.
 * Other steps can be added at the end, inserted right after the running step, cut away, or lifted
 * out for looping, always relative to that head.
 */
using System.Collections.Generic;

public class ActionInfo
{
    public ActionTrigger mActionTrigger { get; private set; }
    public List<ActionProcess> mActions { get; private set; }

    public ActionInfo()
    {
        mActions = new List<ActionProcess>();
    }

    /// <summary>
    /// Replaces any earlier trigger. With no trigger set, IsMeetTheConditions returns true.
    /// </summary>
    public void AddTrigger(ActionTrigger actionTrigger)
    {
        mActionTrigger = actionTrigger;
    }

    public void AddAction(ActionProcess actionProcess)
    {
        mActions.Add(actionProcess);
        mActions[mActions.Count - 1].Init(false);
    }

    /// <summary>
    /// Index 1 sits directly behind the running head, so the new step runs next. On an empty queue
    /// nothing is inserted.
    /// </summary>
    public void InsertNextAction(ActionProcess actionProcess)
    {
        if (mActions.Count > 0)
        {
            if (LoopActionInfo.mIsProcesingLoop)
            {
                LoopActionInfo.InsertAction(actionProcess);
            }
            else
            {
                mActions.Insert(1, actionProcess);
                mActions[1].Init(false);
            }
        }
    }

    public bool IsMeetTheConditions()
    {
        if (mActionTrigger == null)
        {
            return true;
        }
        return mActionTrigger.IsCanUse();
    }

    /// <summary>
    /// Needs at least one queued process. action_finised is only set to true, and only when the
    /// last process has been removed.
    /// </summary>
    public void Run(ref bool action_finised)
    {
        bool finished = false;
        mActions[0].Run(ref finished);

        if (finished)
        {
            mActions.RemoveAt(0);
            if (mActions.Count == 0)
            {
                action_finised = true;
            }
        }
    }

    /// <summary>
    /// Walks backward down to index 1, so only the running head is kept.
    /// </summary>
    public void CanselAction()
    {
        for (int i = mActions.Count - 1; i > 0; i--)
        {
            mActions.RemoveAt(i);
        }
    }

    /// <summary>
    /// Example: with five queued and actionCount 3, indices 1 to 3 move out, leaving the head and
    /// one more. If actionCount is not below the count, an empty list is returned and nothing is
    /// removed.
    /// </summary>
    public List<ActionProcess> GetLoopActions(int actionCount)
    {
        List<ActionProcess> loopActions = new List<ActionProcess>();
        if (actionCount < mActions.Count)
        {
            for (int i = 0; i < actionCount; i++)
            {
                loopActions.Add(mActions[1]);
                mActions.RemoveAt(1);
            }
        }
        return loopActions;
    }
}
