/*
 * Counts whole seconds of play while active, collecting frame time as integer milliseconds, and
 * rewrites the UI Text each time a full second has passed. TimerStart sets the starting seconds
 * and activates counting; TimerStop only pauses it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイ時間のタイマー
/// </summary>
public class TimeManager : MonoBehaviour
{
    [SerializeField]
    private Text mTextPlayTime = null;      // プレイ時間

    public int mPlayTime { get; private set; }  // プレイ時間
    private bool mIsActive;                     // タイマー有効
    private int mTime;                          // カウント用のタイマー

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // Counting stops at 35999 seconds, which is 9:59:59.
        if (mIsActive && mPlayTime < 35999)
        {
            // Truncating to whole milliseconds loses time. Example: at 60 fps, deltaTime is about
            // 16.67 ms but adds 16, so the count runs slightly slow.
            mTime += (int)(Time.deltaTime * 1000);
            if (mTime >= 1000)
            {
                //秒数加算
                mPlayTime++;
                // Subtracting keeps the surplus milliseconds; only one second is added per frame,
                // and the rest carries into later frames.
                mTime -= 1000;

                //テキスト更新
                mTextPlayTime.text = GetPlayTimeText();
            }
        }
    }

    /// <summary>
    /// タイマー開始
    /// </summary>
    /// <param name="time">秒数追加</param>
    public void TimerStart(int time = 0)
    {
        // The argument replaces the play time rather than adding to it.
        mPlayTime = time;
        mTime = 0;
        mIsActive = true;
        mTextPlayTime.text = GetPlayTimeText();
    }

    /// <summary>
    /// タイマー停止
    /// </summary>
    public void TimerStop()
    {
        mIsActive = false;
    }

    /// <summary>
    /// プレイ時間のテキスト
    /// </summary>
    public string GetPlayTimeText()
    {
        return Common.SecondToString(mPlayTime);
    }
}
