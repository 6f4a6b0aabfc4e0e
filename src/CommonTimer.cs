/*
 * Advances every configured TimerEvent by the frame's Time.deltaTime in Update, then clears all
 * flags in TimerEventData in LateUpdate. A flag raised during this Update stays readable only
 * until this LateUpdate runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 共通のタイマー
/// </summary>
public class CommonTimer : MonoBehaviour
{
    //-----------------------------------------------------------------------

    [SerializeField]
    private List<TimerEvent> mEvents = null;

    //-----------------------------------------------------------------------

    private void Update()
    {
        float time = Time.deltaTime;
        for (int i = 0; i < mEvents.Count; i++)
        {
            mEvents[i].UpdateTime(time);
        }
    }

    private void LateUpdate()
    {
        TimerEventData.Reset();
    }
}
