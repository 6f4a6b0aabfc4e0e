/*
 * Holds one log line's text and the seconds since Init, and places the line at a row of the log
 * window; LogManager ages lines through UpdateTime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログ1行
/// </summary>
public class LogController : MonoBehaviour
{
    [SerializeField]
    private Text mText = null;              // ログの文字

    public float mTime { get; private set; }    // 表示してからの秒数
    private RectTransform mRect;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        mTime = 0;
        mRect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// 文字の設定 リッチテキストの色タグはそのまま
    /// </summary>
    public void SetText(string text)
    {
        mText.text = text;
    }

    public void UpdateTime(float time)
    {
        mTime += time;
    }

    /// <summary>
    /// 上から何行目に表示するか
    /// </summary>
    public void SetLine(int line)
    {
        // Row i sits i line heights below the anchor; for example, row 2 with a height of 30 goes
        // to y = -60.
        mRect.anchoredPosition = new Vector2(mRect.anchoredPosition.x, -line * mRect.sizeDelta.y);
    }
}
