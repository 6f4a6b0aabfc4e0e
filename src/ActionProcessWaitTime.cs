/*
 * Pauses an action queue for a fixed number of seconds.
 */
using UnityEngine;

public class ActionProcessWaitTime : ActionProcess
{
    private float mWaitTime;
    private float mWaitTimeMax;

    public ActionProcessWaitTime(float waitTime)
    {
        mWaitTimeMax = waitTime;
    }

    private void FirstProcess()
    {
        mWaitTime = 0.0f;
        mIsInit = true;
    }

    /// <summary>
    /// The first call only starts the clock, and time counts from the next call. A 0.5 second wait
    /// at 60 frames per second therefore lasts about 31 calls.
    /// </summary>
    override public void Run(ref bool finished)
    {
        if (!mIsInit)
        {
            FirstProcess();
        }
        else
        {
            mWaitTime += Time.deltaTime;
            if (mWaitTime >= mWaitTimeMax)
            {
                finished = true;
            }
        }
    }
}
