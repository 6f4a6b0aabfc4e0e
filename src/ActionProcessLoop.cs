/*
 * Repeats a block of action processes taken from the acting character until a pass count or an end
 * condition is reached. ActionProcessLoop decides when to stop. LoopActionInfo is shared static
 * state that holds the block, runs it one process at a time and reports when a pass is complete.
 * The end check runs either before or after each pass, depending on mIsCheckBefore, and
 * LoopActionInfo is reset whenever the loop ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionProcessLoop : ActionProcess
{
    /// <summary>
    /// Zero or less means there is no pass limit, so only the end condition stops the loop.
    /// </summary>
    private int mLoopMax;
    private Common.ConditionLoopEnd mConditionLoopEnd;
    /// <summary>
    /// Number of actions handed to GetLoopActions to form the repeated block.
    /// </summary>
    private int mLoopActionCount;
    private bool mIsCheckBefore;
    
    /// <summary>
    /// Passes completed so far.
    /// </summary>
    private int mLoopTime;
    /// <summary>
    /// True between preparing a pass and running its first step. The before-pass check happens only
    /// while this is set.
    /// </summary>
    private bool mIsLoopStart;

    private void FirstProcess()
    {
        LoopActionInfo.Init(mLoopActionCount);
        mLoopTime = 0;
        if (mConditionLoopEnd == Common.ConditionLoopEnd.ExistTarget)
        {
            RunningActionInfo.InitLoop();
        }
        InitLoopActions();
    }

    private void InitLoopActions()
    {
        LoopActionInfo.InitLoopActions();
        mIsLoopStart = true;
    }
    
    private bool IsFinished()
    {
        // E.g. with mLoopMax 3, mLoopTime is 3 after the third pass and the loop ends.
        if (mLoopMax > 0 && mLoopTime >= mLoopMax)
        {
            return true;
        }

        if (mConditionLoopEnd == Common.ConditionLoopEnd.Wall && DungeonSquareManager.GetTerrain(RunningActionInfo.mTargetPosSquare) == Common.Terrain.Wall)
        {
            return true;
        }

        if (mConditionLoopEnd == Common.ConditionLoopEnd.HitOrWall)
        {
            if (CharacterManager.GetCharacter(RunningActionInfo.mTargetPosSquare) != null
                || DungeonSquareManager.GetTerrain(RunningActionInfo.mTargetPosSquare) == Common.Terrain.Wall)
            {
                return true;
            }
        }

        // Ends once the loop's own target list has been emptied.
        if (mConditionLoopEnd == Common.ConditionLoopEnd.ExistTarget
            && RunningActionInfo.mTargetCharactersLoop.Count == 0)
        {
            return true;
        }

        return false;
    }

    public ActionProcessLoop(int loopMax, Common.ConditionLoopEnd condition, int loopActionCount, bool isCheckBefore)
    {
        mLoopMax = loopMax;
        mConditionLoopEnd = condition;
        mLoopActionCount = loopActionCount;
        mIsCheckBefore = isCheckBefore;
    }

    public override void Run(ref bool finifed)
    {
        if (mIsInit == false)
        {
            FirstProcess();
            mIsInit = true;
        }

        if (mIsLoopStart)
        {
            if (mIsCheckBefore && IsFinished())
            {
                finifed = true;
                LoopActionInfo.Reset();
                return;
            }

            mIsLoopStart = false;
        }

        // Returns true only when the last process in the block finishes, which means one whole
        // pass is done.
        if (LoopActionInfo.Run())
        {
            mLoopTime++;
            InitLoopActions();
            if (mIsCheckBefore == false)
            {
                // The check runs after each pass, so in this mode at least one pass always runs.
                finifed = IsFinished();
                if (finifed)
                {
                    LoopActionInfo.Reset();
                }
            }
        }
    }
}

public static class LoopActionInfo
{
    private static List<ActionProcess> mLoopActions;

    private static int mLoopActionNo;
    /// <summary>
    /// True from Init until Reset.
    /// </summary>
    public static bool mIsProcesingLoop { get; private set; }

    static LoopActionInfo()
    {
        mLoopActions = new List<ActionProcess>();
        Reset();
    }

    public static void Reset()
    {
        mLoopActions.Clear();
        mLoopActionNo = 0;
        mIsProcesingLoop = false;
    }

    public static void Init(int loopActionCount)
    {
        Reset();
        mIsProcesingLoop = true;
        // Replaces the cleared list with the acting character's loop actions.
        mLoopActions = CharacterManager.mActionCharacter.GetLoopActions(loopActionCount);
        InitLoopActions();
    }

    public static void InitLoopActions()
    {
        // Walks backwards so that removals do not shift indices still to be visited. Processes
        // flagged mIsDelete drop out before the next pass.
        for (int i = mLoopActions.Count - 1; i >= 0; i--)
        {
            if (mLoopActions[i].mIsDelete)
            {
                mLoopActions.RemoveAt(i);
            }
        }

        for (int i = 0; i < mLoopActions.Count; i++)
        {
            mLoopActions[i].Init();
        }
    }

    public static bool Run()
    {
        bool finished = false;
        // Advances one step per call. The index moves on only after the current process reports
        // finished, and it wraps to 0 at the end of a pass.
        mLoopActions[mLoopActionNo].Run(ref finished);

        if (finished)
        {
            mLoopActionNo++;
            if (mLoopActionNo >= mLoopActions.Count)
            {
                mLoopActionNo = 0;
                return true;
            }
        }

        return false;
    }

    public static void InsertAction(ActionProcess action)
    {
        // The new process is inserted right after the current one, so it runs next within this
        // pass.
        int insertIndex = mLoopActionNo + 1;
        mLoopActions.Insert(insertIndex, action);
        mLoopActions[insertIndex].Init(true);
    }
}
