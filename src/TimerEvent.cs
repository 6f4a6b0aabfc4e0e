/*
 * Accumulates the time passed in by the caller and raises its ID in TimerEventData each time the
 * interval is reached.
 */
using System;
using UnityEngine;

[Serializable]
public class TimerEvent
{
    [Header("イベントを発生間隔(s)")]
    [SerializeField]
    private float mEventInterval = 0.0f;            // イベントを発生間隔(s)
    [SerializeField]
    private Common.TimerEventId mId = Common.TimerEventId.Flash;           // ID

    private float mTime = 0;                        // 時間

    public void UpdateTime(float time)
    {
        mTime += time;
        if (mTime >= mEventInterval)
        {
            TimerEventData.EventOn(mId);
            // The overshoot is dropped. Example: with interval 0.5 and steps of 0.3, the event
            // fires at 0.6 and the extra 0.1 is lost. An interval of zero fires on every call.
            mTime = 0;
        }
    }
}
