/*
 * Fills one ranking row from the loaded score data. SetData takes a 0-based rank. If a score
 * exists at that index it writes the date, result, score and play time. If not, it writes
 * placeholder text and greys the labels, so rows past the saved count still render.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ウィンドウランキング
/// </summary>
public class RankingWindow : MonoBehaviour
{
    [SerializeField]
    private Text mTextDate;
    [SerializeField]
    private Text mTextRank;
    [SerializeField]
    private Text mTextResult;
    [SerializeField]
    private Text mTextScore;
    [SerializeField]
    private Text mTextPlayTime;
    [SerializeField]
    private Text mTextLabelScore;
    [SerializeField]
    private Text mTextLabelPlayTime;
    [SerializeField]
    private Image mImgBackGround;

    /// <summary>
    /// ランキングウィンドウデータ設定
    /// </summary>
    /// <param name="rank">ランク表示</param>
    public void SetData(int rank)
    {
        // The display number is one-based: rank 0 shows "1.".
        mTextRank.text = (rank + 1) + ".";
        Color color = Color.white;
        // Also covers a missing score set and lists shorter than RANKING_MAX. For example, with 3
        // saved scores, ranks 3 and above take the placeholder branch.
        if (SaveManager.mScoreData != null && SaveManager.mScoreData.mScoreDatas.Count > rank)
        {
            SaveScore score = SaveManager.mScoreData.mScoreDatas[rank];
            mTextDate.text = score.mDateTime.GetTimeString();
            mTextResult.text = score.mResultText;
            mTextScore.text = score.mScore.ToString();
            mTextPlayTime.text = Common.SecondToString(score.mPlayTime);
            // The background is tinted only when a score exists; placeholder rows keep their
            // existing background colour.
            mImgBackGround.color = OptionData.GetWindowColor(1f);
        }
        else
        {
            mTextDate.text = "";
            mTextResult.text = "データがありません。";
            mTextScore.text = "--";
            mTextPlayTime.text = "-:--:--";
            // Placeholder rows use the cannot-select UI colour for every text field below. Filled
            // rows stay white.
            color = Common.ConvertColorCodeToColor(Constant.ColorCodeUI.TEXT_CANT_SELECT);
        }

        mTextDate.color = color;
        mTextResult.color = color;
        mTextScore.color = color;
        mTextPlayTime.color = color;
        mTextLabelScore.color = color;
        mTextLabelPlayTime.color = color;
    }
}
