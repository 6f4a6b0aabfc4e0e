/*
 * Builds and tears down the ranking list on the title screen. On the first UpdateRanking call with
 * no entries, it loads saved scores and creates RANKING_MAX window instances stacked downward.
 * Each RankingWindow reads its row from the loaded data, and then the loaded scores are dropped.
 * Later calls only wait for a background tap, which destroys the entries through Hide, restores
 * the ranking button and returns the title process to None. Because an empty mRankings is the
 * trigger, each reopen after Hide rebuilds the list and reloads the scores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ウィンドウランキング全体
/// </summary>
public class RankingManager : MonoBehaviour
{
    /// <summary>ランキングボタン背景</summary>
    [SerializeField]
    private Image mImgRankingButton;

    /// <summary>ランキングボタンアイコン</summary>
    [SerializeField]
    private Image mImgRankingButtonIcon;

    /// <summary>親オブジェクト</summary>
    [SerializeField]
    GameObject mObjParent;

    /// <summary>ランキングウィンドウ</summary>
    [SerializeField]
    GameObject mRankingPrefab;

    /// <summary>ウィンドウ表示管理</summary>
    private List<GameObject> mRankings = new List<GameObject>();

    /// <summary>オブジェクト表示位置</summary>
    private int mObjectPosY;

    /// <summary>移動量</summary>
    private int mMoveY;

    /// <summary>
    /// ランキング非表示
    /// </summary>
    private void Hide()
    {
        // Destroys every entry and empties the list, so the next UpdateRanking call rebuilds it.
        for (int i = 0; i < mRankings.Count; i++)
        {
            Destroy(mRankings[i]);
        }
        mRankings.Clear();

        UpdateDisplayRankingButton(true);
    }

    /// <summary>
    /// ランキング更新
    /// </summary>
    public void UpdateRanking()
    {
        if (mRankings.Count == 0)
        {
            // Step between rows is the prefab height plus a 20-unit gap. For a 100-high prefab the
            // rows sit at y 120, 0, -120 and so on.
            mMoveY = (int)(mRankingPrefab.GetComponent<RectTransform>().rect.height + 20);
            mObjectPosY = mMoveY;
            // ここで初めてゲームスコアをロードする。
            SaveManager.Load(Common.SaveId.Score);

            // Scores must be loaded before this loop, because SetData reads SaveManager's score
            // data for each rank.
            for (int i = 0; i < Constant.Ranking.RANKING_MAX; i++)
            {
                var instance = Instantiate(mRankingPrefab);
                instance.transform.SetParent(mObjParent.transform, false);
                instance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, mObjectPosY);
                mObjectPosY -= mMoveY;
                // The loop index is passed as a 0-based rank, and SetData turns it into the label
                // "1.", "2.", and so on.
                instance.GetComponent<RankingWindow>().SetData(i);
                mRankings.Add(instance);
            }

            // ロードしたスコアはもう使わないので削除。
            SaveManager.ClearData(Common.SaveId.Score);

            UpdateDisplayRankingButton(false);
        }
        else
        {
            // Once the list is built, this is the only input handled: a background tap closes the
            // ranking.
            if (T_InputManager.GetInputButtonId() == Common.T_BUTTON_ID.BackGround)
            {
                Hide();
                SoundManager.PlaySE(Common.SE_Id.Cancel);
                TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
                TitleSceneManager.InitDisplayContents();
            }
        }
    }

    /// <summary>
    /// ランキングボタン表示切替
    /// </summary>
    /// <param name="display">表示フラグ</param>
    public void UpdateDisplayRankingButton(bool display)
    {
        // The background and icon are toggled together, so the button is hidden while the ranking
        // list is open.
        mImgRankingButton.enabled = display;
        mImgRankingButtonIcon.enabled = display;
    }
}
