/*
 * Polling timer: TimerStart sets a duration in seconds, and UpdateTimer must be called each frame
 * to add Time.deltaTime, setting mIsEnd once the elapsed time reaches the duration. A new timer
 * starts out stopped, with mIsEnd true.
 */
using UnityEngine;

public class MyTimer
{
    private float mWaitTimeMax;
    private float mWaitTime;
    public bool mIsEnd { get; private set; }

    public MyTimer()
    {
        TimerStop();
    }

    public void TimerStart(float timeSecond)
    {
        mWaitTimeMax = timeSecond;
        mWaitTime = 0.0f;
        mIsEnd = false;
    }

    public void TimerStop()
    {
        mWaitTimeMax = 0.0f;
        mWaitTime = 0.0f;
        mIsEnd = true;
    }

    public void UpdateTimer()
    {
        if (!mIsEnd)
        {
            mWaitTime += Time.deltaTime;
            // A duration of zero or less ends on the first update after TimerStart.
            if (mWaitTime >= mWaitTimeMax)
            {
                TimerStop();
            }
        }
    }
}
