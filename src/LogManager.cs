/*
 * Shows up to four log lines, oldest at index 0. AddNewText takes a line from the object pool,
 * appends it, drops the oldest past the limit and restacks the rows. Update ages every line each
 * frame and removes expired lines from the front. Stacked texts are held until OutputStackLog
 * sends them through AddNewText in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログウィンドウ
/// <para>Lines are listed oldest first; the oldest leaves when the window is full or its time is
/// up.</para>
/// </summary>
public static class LogManager
{
    const int LOG_MAX = 4;                  // 表示する行数
    const float LOG_TIME = 5.0f;            // 1行の表示秒数

    static List<LogController> mLogs = new List<LogController>();
    static List<string> mStackTexts = new List<string>();   // まとめて出力する行
    static Image mImgLogBackGround;         // ログウィンドウ背景

    /// <summary>
    /// 1行追加
    /// </summary>
    public static void AddNewText(string text)
    {
        LogController log = CommonManager.mObjectManager.GetLogController();
        log.SetText(text);
        mLogs.Add(log);
        // With four lines shown, a fifth removes index 0, so the count stays at four.
        if (mLogs.Count > LOG_MAX)
        {
            RemoveLog();
        }
        UpdateLine();
    }

    /// <summary>
    /// OutputStackLogまで出力しない行
    /// </summary>
    public static void AddStackText(string text)
    {
        mStackTexts.Add(text);
    }

    public static void OutputStackLog()
    {
        for (int i = 0; i < mStackTexts.Count; i++)
        {
            AddNewText(mStackTexts[i]);
        }
        mStackTexts.Clear();
    }

    /// <summary>
    /// 全行削除
    /// </summary>
    public static void Reset()
    {
        while (mLogs.Count > 0)
        {
            RemoveLog();
        }
        mStackTexts.Clear();
    }

    /// <summary>
    /// 毎フレーム 表示時間の過ぎた行を消す
    /// </summary>
    public static void Update()
    {
        float time = Time.deltaTime;
        for (int i = 0; i < mLogs.Count; i++)
        {
            mLogs[i].UpdateTime(time);
        }

        // 古い行から消える
        int count = mLogs.Count;
        // Only the front is checked: each line gets the same deltaTime, so the oldest has the
        // largest time and expires first.
        while (mLogs.Count > 0 && mLogs[0].mTime >= LOG_TIME)
        {
            RemoveLog();
        }
        // Rows are moved only when a line was removed.
        if (count != mLogs.Count)
        {
            UpdateLine();
        }
    }

    /// <summary>
    /// ログウィンドウをウィンドウの色にする
    /// </summary>
    public static void UpdateLogColor()
    {
        if (mImgLogBackGround == null)
        {
            // Found by name on the first call and cached, so the LogBackGround object with an
            // Image must exist by then.
            mImgLogBackGround = GameObject.Find("LogBackGround").GetComponent<Image>();
        }
        // The alpha is kept; only the option's color is applied.
        mImgLogBackGround.color = OptionData.GetWindowColor(mImgLogBackGround.color.a);
    }

    // 一番古い行を消す
    static void RemoveLog()
    {
        // Removed lines are destroyed rather than deactivated.
        UnityEngine.Object.Destroy(mLogs[0].gameObject);
        mLogs.RemoveAt(0);
    }

    static void UpdateLine()
    {
        for (int i = 0; i < mLogs.Count; i++)
        {
            mLogs[i].SetLine(i);
        }
    }
}
