/*
 * Static per-frame flags keyed by timer event ID: EventOn sets a flag, GetEvent reads it and Reset
 * clears all listed IDs, with CommonTimer driving the setting and resetting. Only IDs in
 * mTimerEventIds get initial entries.
 */
using System.Collections.Generic;

/// <summary>
/// タイマーイベント
/// 各種タイマー処理でどうゆう描画をするかのアクションを担当
/// </summary>
public static class TimerEventData
{
    // タイマーイベントのID
    private static Common.TimerEventId[] mTimerEventIds;
    // タイマーイベント
    private static Dictionary<Common.TimerEventId, bool> mTimerEvents;

    // 初期化
    static TimerEventData()
    {
        // GetEvent on an ID missing from this array throws KeyNotFoundException until EventOn adds
        // it.
        mTimerEventIds = new Common.TimerEventId[]
        {
            Common.TimerEventId.Flash,
            Common.TimerEventId.ChangeConditionIcon,
        };

        mTimerEvents = new Dictionary<Common.TimerEventId, bool>();
        foreach(Common.TimerEventId id in mTimerEventIds)
        {
            mTimerEvents.Add(id, false);
        }
    }

    // リセット
    public static void Reset()
    {
        foreach (Common.TimerEventId id in mTimerEventIds)
        {
            mTimerEvents[id] = false;
        }
    }

    // イベント発生
    public static void EventOn(Common.TimerEventId timerEventId)
    {
        // The indexer adds an unlisted ID as a new entry, but Reset never clears it because Reset
        // walks only mTimerEventIds.
        mTimerEvents[timerEventId] = true;
    }

    // イベント取得
    public static bool GetEvent(Common.TimerEventId timerEventId)
    {
        return mTimerEvents[timerEventId];
    }
}
