/*
 * Shows a timed message in a window. DisplayMessage sets the text, starts a new MyTimer, tints the
 * window and shows it. Each UpdateWindow call advances the timer, and when it ends it clears the
 * text, hides the window and returns the title process to None. IsActive treats non-empty text as
 * "showing".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メッセージウィンドウ
/// </summary>
public class MessageWindowManager : T_WindowBase
{
    /// <summary>メッセージ</summary>
    [SerializeField] Text mText;

    /// <summary>制限時間</summary>
    MyTimer mTimer = null;

    /// <summary>
    /// メッセージ
    /// </summary>
    /// <param name="message">表示文言</param>
    /// <param name="timeSecond">表示時間</param>
    public void DisplayMessage(string message, float timeSecond)
    {
        // The text doubles as the active flag for IsActive, so an empty message counts as inactive
        // straight away.
        mText.text = message;
        // A fresh timer is made on each call, so a second message restarts the countdown instead
        // of extending it.
        mTimer = new MyTimer();
        mTimer.TimerStart(timeSecond);
        this.GetComponent<Image>().color = OptionData.GetWindowColor();
        DisplayWindow();
    }

    /// <summary>
    /// ウィンドウ更新
    /// </summary>
    public void UpdateWindow()
    {
        // Needs a prior DisplayMessage call, because mTimer is set only there and is nulled again
        // once the timer ends.
        mTimer.UpdateTimer();
        if (mTimer.mIsEnd)
        {
            // Clearing the text is what turns IsActive false.
            mText.text = "";
            mTimer = null;
            HideWindow();
            TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
        }
    }

    /// <summary>
    /// 表示中か？
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        // True only while a non-empty message is still showing, for example two seconds after
        // DisplayMessage(..., 2.0f).
        return mText.text.Length > 0;
    }
}
