/*
 * Drives the end-of-game result screen as a frame-by-frame state machine: each UpdateProcess call
 * advances mProcess, which fades the background in, then adds rows for play time, turns and each
 * score bonus, counting every score value up to its target before moving on. ChangeProcess picks
 * the next step and, unless skipping, starts a wait on mTimer that must end before that step runs.
 * InputResultButton only raises a flag; UpdateProcess turns it into a skip while rows are still
 * appearing, and into saving and returning to the title once the sequence is complete. Hide
 * destroys the rows and resets to Init so the sequence can run again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リザルト管理クラス
/// </summary>
public class ResultManager : MonoBehaviour
{
    /// <summary>
    /// 背景フェード
    /// </summary>
    [SerializeField]
    private Image mBGFade;

    /// <summary>
    /// リザルト行 Prefab
    /// </summary>
    [SerializeField]
    private GameObject mPrefabResultLine;

    [Header("リザルトウィンドウ")]

    /// <summary>
    /// リザルトウィンドウ
    /// </summary>
    [SerializeField]
    private GameObject mObjResultWindow;

    /// <summary>
    /// リザルトテキスト
    /// </summary>
    [SerializeField]
    private Text mTextResult;

    /// <summary>
    /// リザルトタイトル(スコア)
    /// </summary>
    [SerializeField]
    private Text mTextResultTitleScore;

    /// <summary>
    /// トータルスコア
    /// </summary>
    [SerializeField]
    private GameObject mObjTotalScore;

    /// <summary>
    /// トータルスコアテキスト
    /// </summary>
    [SerializeField]
    private Text mTextTotalScoreValue;

    /// <summary>
    /// ハイスコア
    /// </summary>
    [SerializeField]
    private Text mTextHighScore;

    [Header("リザルトボタン")]

    /// <summary>
    /// リザルトボタン
    /// </summary>
    [SerializeField]
    private GameObject mObjResultButton;

    /// <summary>
    /// Label of the result button; it gets the skip text when the window opens and the return text
    /// once the total has finished counting.
    /// </summary>
    [SerializeField]
    private Text mTextResultButton;

    // リザルト処理
    private enum ResultProcess
    {
        /// <summary>
        /// Steps are not advanced by incrementing this value; each branch names its successor
        /// through ChangeProcess, so the tutorial jumps from ResultText to ScoreTotal, and
        /// ScoreGameClear and ScoreHelpMode run only when their conditions hold.
        /// </summary>
        Init = 0,           // 初期化

        Fade,               // 背景フェードイン中

        ResultText,         // リザルトテキスト表示

        ClearTime,          // クリアタイム行

        TurnCount,          // ターン数行


        ScoreTitle,         // スコアタイトル

        ScoreTurnCount,     // ターン数ボーナス

        ScoreExp,           // 累計獲得経験値ボーナス

        ScoreFloor,         // 最下層ボーナス

        ScoreGameClear,     // ゲームクリアボーナス

        ScoreHelpMode,        // お助け機能の使用

        ScoreTotal,         // トータルスコア

        Compleated,         // 終了

    }
    /// <summary>
    /// Starts at Init so the first UpdateProcess call resets all per-run state; Hide sets it back
    /// here as well.
    /// </summary>
    private ResultProcess mProcess = ResultProcess.Init;

    // 入力フラグ
    private bool mIsInputButton = false;

    // スキップフラグ
    private bool mIsSkip = false;

    // 行α値切り替えフラグ
    private bool mAlphaFlg = false;

    /// <summary>
    /// 処理変更
    /// </summary>
    /// <param name="process">チェンジする処理</param>
    /// <param name="waitTime">処理終了時の待機時間</param>
    private void ChangeProcess(ResultProcess process , float waitTime = 0f)
    {
        mProcess = process;
        // Resetting to None gives the next score step a fresh state; without it that step would
        // find the Compleated left by the previous score and move on without creating its own row.
        mScoreUpdateProcess = ScoreUpdateProcess.None;

        // While skipping no wait is started, so the remaining steps run on consecutive frames; a
        // waitTime of 0, as used for Init and Compleated, starts none either.
        if (waitTime > 0 && !mIsSkip)
        {
            mTimer.TimerStart(waitTime);
        }
    }

    /// <summary>
    /// リザルト行を作成する
    /// </summary>
    /// <param name="topY">リザルト行の生成位置Y</param>
    /// <param name="label">左側に表示する文字列</param>
    /// <param name="value">右側に表示する文字列</param>
    /// <returns>リザルト行情報</returns>
    private ResultLine CreateResultLine(int topY , string label , string value)
    {
        GameObject resultLineObj = Instantiate(mPrefabResultLine);
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // when it is parented under the window.
        resultLineObj.transform.SetParent(mObjResultWindow.transform, false);

        // topY is the top edge the row should start at, so the row is moved down by half its
        // height; callers pass the bottom of the element above, e.g. a row at -100 with height 40
        // ends at -120, so the next row is placed at -140.
        resultLineObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, topY - resultLineObj.GetComponent<RectTransform>().rect.height / 2);

        // Kept so later steps can stack under the last row and Hide can destroy every row.
        mResutLines.Add(resultLineObj);

        ResultLine resultLine = resultLineObj.GetComponent<ResultLine>();
        resultLine.SetInfo(label, value);
        // mAlphaFlg is false after Init, so the first row gets alpha 0.4 and the rows then
        // alternate 0.3, 0.4.
        resultLine.SetColorAlphaType(mAlphaFlg);
        mAlphaFlg = !mAlphaFlg;
        // The row sound is muted while skipping.
        if(!mIsSkip) SoundManager.PlaySE(Common.SE_Id.ScoreLine);

        return resultLine;
    }

    //======================================================

    // スコア更新処理
    private enum ScoreUpdateProcess
    {
        /// <summary>
        /// None means the current step has not set up its score yet, Updateing means the default
        /// branch counts mTargetText up each frame, and Compleated tells the step to move on.
        /// </summary>
        None = 0,       // 停止
        Updateing,      // スコア表示中
        Compleated,     // 終了
    }
    private ScoreUpdateProcess mScoreUpdateProcess = ScoreUpdateProcess.None;

    // 目標スコア
    private int mTargetScoreValue;

    // スコアテキスト値
    private int mTextScoreValue;

    // 加算スコア値
    private int mAddScore;

    // 加算SE待機用
    private int mWaitSound;

    /// <summary>
    /// Chooses whether the shown number passes through Common.ConvertToZenkaku; only the total
    /// score sets it.
    /// </summary>
    private bool mIsZenkaku;

    // インスタンス参照用
    Text mTargetText;

    /// <summary>
    /// スコア計算に必要な情報をセットする
    /// </summary>
    /// <param name="target">表示先テキスト</param>
    /// <param name="targetValue">目標スコアの値</param>
    /// <param name="zenkaku">全角に変換するか</param>
    private void SetUpdateScoreInfo(Text target , int targetValue , bool zenkaku=false)
    {
        mTargetText = target;
        mTargetScoreValue = targetValue;
        // Counting restarts from zero with mWaitSound at 0, so the first animation frame plays the
        // score sound and shows 1, or the target itself when that is 1 or less.
        mTextScoreValue = 0;
        mAddScore = 0;
        mWaitSound = 0;
        mIsZenkaku = zenkaku;

        // スコア処理開始
        mScoreUpdateProcess = ScoreUpdateProcess.Updateing;
    }

    // ターン数ボーナススコア
    private int mScoreTurn;

    // 累計獲得経験値ボーナススコア
    private int mScoreExp;

    // 階層ボーナススコア
    private int mScoreFloor;

    // ゲームクリアボーナススコア
    private int mScoreGameClear;

    // お助け機能の使用減点
    private int mScoreDecline;

    // トータルスコア
    public int mScoreTotal {get; private set;}
    
    /// <summary>
    /// リザルトを非表示にする
    /// </summary>
    public void Hide()
    {
        // Every instantiated row is destroyed and the list cleared, so a later run starts with no
        // rows and stacks from the result text again.
        for(int i=0;i<mResutLines.Count;i++)
        {
            Destroy(mResutLines[i]);
        }

        mResutLines.Clear();
        mObjResultWindow.SetActive(false);
        mObjResultButton.SetActive(false);
        mBGFade.enabled = false;

        // Back to Init so the next UpdateProcess call restarts the whole sequence from the fade.
        ChangeProcess(ResultProcess.Init, 0f);
    }

    /// <summary>
    /// リザルト表示時の処理更新
    /// </summary>
    public void UpdateProcess()
    {
        // Init and Fade are handled directly; every later step goes through the default branch,
        // where skip input, the wait timer and score counting take priority in that order before
        // the step's own code runs.
        switch (mProcess)
        {
            //------------------------------------------
            // 初期化
            case ResultProcess.Init:
                // フラグリセット
                mIsInputButton = false;
                // mIsSkip must be cleared each run, since ChangeProcess and CreateResultLine check
                // it to decide on waits and sounds.
                mIsSkip = false;
                mAlphaFlg = false;
                // Score parts are zeroed because the tutorial skips their steps yet the total
                // still sums them, so a tutorial total comes out as 0.
                mScoreTurn = 0;
                mScoreExp = 0;
                mScoreFloor = 0;
                mScoreGameClear = 0;
                mScoreDecline = 0;
                // The ScoreTotal step recomputes this as the four bonuses plus the negative
                // help-mode penalty; any part whose step did not run stays 0 from here.
                mScoreTotal = 0;

                // The fade starts fully transparent and the Fade step raises its alpha from here.
                mBGFade.color = new Color(0f, 0f, 0f, 0f);
                mBGFade.enabled = true;

                // 背景フェード中へ移行
                ChangeProcess(ResultProcess.Fade);
                break;

            //------------------------------------------
            // 背景フェード中
            case ResultProcess.Fade:

                // 背景をフェードインさせる
                float alpha = mBGFade.color.a + 0.02f;
                // Alpha rises by 0.02 per call, so the background needs about 50 calls to reach 1
                // and trigger the rest of the window setup.
                mBGFade.color = new Color(0f, 0f, 0f, alpha);

                // フェード完了
                if (alpha >= 1f)
                {
                    // リザルトウィンドウの色をメッセージウィンドウの色にあわせる
                    Color changeColor = OptionData.GetWindowColor();

                    // 文字初期化
                    mTextResult.text = "";
                    // The score title, the total row and the high-score text stay hidden until
                    // their own steps show them.
                    mTextResultTitleScore.enabled =false;
                    mTextTotalScoreValue.text = "";
                    mObjTotalScore.SetActive(false);
                    mTextHighScore.enabled = false;

                    // リザルトウィンドウを有効にする
                    mObjResultWindow.GetComponent<Image>().color = changeColor;
                    mObjResultWindow.SetActive(true);

                    // リザルトボタンを有効にする
                    mTextResultButton.text = "スキップ";
                    // The button first carries the skip label; the ScoreTotal step changes its
                    // text when the sequence finishes.
                    mObjResultButton.SetActive(true);

                    // リザルトBGM再生
                    SoundManager.PlayBGM(Common.BGM_Id.Result);

                    // 0.5秒後リザルトテキスト表示処理へ移行
                    ChangeProcess(ResultProcess.ResultText, 0.5f);
                }
                break;

            //------------------------------------------
            // リザルト表示中
            default:

                // ボタン入力受付中かつ終了していない場合
                if (mIsInputButton && mProcess != ResultProcess.Compleated)
                {
                    // 待機タイマーストップ
                    mTimer.TimerStop();

                    // スキップ処理に入る
                    mIsSkip = true;

                    // 入力フラグを無効にする
                    mIsInputButton = false;

                    // ウィンドウ展開SE再生
                    SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                    // The skip frame does nothing else and consumes the input, so a press before
                    // Compleated never reaches the Compleated branch. A press made during the fade
                    // stays pending, since Fade does not read it, and skips on the first step
                    // after the fade.
                    break;
                }

                // 待機タイマー更新
                if (!mTimer.mIsEnd)
                {
                    // While the wait set by ChangeProcess runs, the frame only advances the timer,
                    // so no step or score work happens until it ends.
                    mTimer.UpdateTimer();
                    break;
                }

                // スコアの更新中処理
                if (mScoreUpdateProcess == ScoreUpdateProcess.Updateing)
                {
                    // mWaitSound counts frames down from 0, so the score sound plays on the first
                    // frame and then on every fifth frame after, frames 1, 6, 11 and so on.
                    mWaitSound--;
                    if (mWaitSound <= 0)
                    {
                        // スコア更新SE再生
                        SoundManager.PlaySE(Common.SE_Id.Score);

                        // 指定F待機後SE再生
                        mWaitSound = 5;
                    }

                    // 加算量を加算
                    mAddScore += 1;

                    // スコア加算
                    mTextScoreValue += mIsSkip ? mTargetScoreValue : mAddScore;

                    // 目標スコアを超えている場合
                    if (mTextScoreValue >= mTargetScoreValue)
                    {
                        // 目標スコアと同じにする
                        mTextScoreValue = mTargetScoreValue;

                        // 処理終了へ
                        mScoreUpdateProcess = ScoreUpdateProcess.Compleated;
                    }

                    // 表示テキストを更新
                    string scoreText = mIsZenkaku ? Common.ConvertToZenkaku(mTextScoreValue.ToString()) : mTextScoreValue.ToString();
                    // The increment grows by one each frame, so after n frames the shown value is
                    // n(n+1)/2: a floor bonus of 300 reaches its target on frame 24, since 24*25/2
                    // = 300, while other targets overshoot and are clamped. When skipping, the
                    // whole target is added at once, so each score finishes in one frame.
                    mTargetText.text = scoreText;

                    // The break keeps the step code from running while counting; the frame that
                    // reaches the target still breaks, and the step sees Compleated on the next
                    // frame.
                    break;
                }

                // リザルトテキスト表示状態
                if (mProcess == ResultProcess.ResultText)
                {
                    // 次の処理
                    ResultProcess nextProcess = ResultProcess.ClearTime;

                    // リザルト文
                    string resultText = "";

                    // チュートリアルの場合
                    if (GameData.mDungeonId == Common.DungeonId.Tutorial)
                    {
                        // クリア
                        resultText = "チュートリアルをクリア！";

                        // ゲームオーバー
                        if (GameData.mGameFlg == GameData.GameFlg.GameOver)
                        {
                            // A game over replaces the success message; either way the tutorial
                            // then jumps to ScoreTotal with every score part still 0.
                            resultText = "チュートリアルをクリアできなかった。";
                        }

                        // チュートリアルはトータルスコアへ
                        nextProcess = ResultProcess.ScoreTotal;
                    }
                    else
                    {
                        // 通常ダンジョンはエンドレスの為クリアとかなし
                        resultText = "体験版をプレイ！";

                        // 最低到達地点で力尽きた場合
                        if (GameData.mGameFlg == GameData.GameFlg.GameOver)
                        {
                            // On game over the message names the current floor from
                            // GameData.DungeonFloorInfo(); otherwise the default message stays.
                            resultText = GameData.DungeonFloorInfo().GetFloorName() + "で力尽きた…。";
                        }
                    }

                    // リザルトテキスト変更
                    mTextResult.text = resultText;

                    // 0.5秒後次の処理へ移行
                    ChangeProcess(nextProcess, 0.5f);
                }

                // クリアタイム処理
                else if (mProcess == ResultProcess.ClearTime)
                {
                    // リザルト行作成
                    RectTransform resultRect = mTextResult.GetComponent<RectTransform>();
                    // The first row hangs from the bottom edge of the result text; later rows use
                    // the last entry in mResutLines as their anchor.
                    CreateResultLine(Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2), "プレイ時間", CommonManager.mTimeManager.GetPlayTimeText());

                    // 0.5秒後ターン数行出現処理へ移行
                    ChangeProcess(ResultProcess.TurnCount , 0.5f);
                }

                // ターン数行出現
                else if (mProcess == ResultProcess.TurnCount)
                {
                    // リザルト行作成
                    RectTransform resultRect = mResutLines[mResutLines.Count - 1].GetComponent<RectTransform>();
                    // Stacks under the play-time row, which is the last one in the list.
                    CreateResultLine(Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2), "ターン数", GameData.mPlayTurn.ToString());

                    // 0.5秒後スコアタイトルへの変更を処理へ移行
                    ChangeProcess(ResultProcess.ScoreTitle , 0.5f);

                }

                // スコアタイトル
                else if (mProcess == ResultProcess.ScoreTitle)
                {
                    // スコアタイトルを変更
                    mTextResultTitleScore.enabled = true;

                    // 0.5秒後スコア更新へ移行
                    ChangeProcess(ResultProcess.ScoreTurnCount , 0.5f);
                }

                // ターン数によるスコア
                else if (mProcess == ResultProcess.ScoreTurnCount)
                {
                    // 完了モードに入っている場合
                    if (mScoreUpdateProcess == ScoreUpdateProcess.Compleated)
                    {
                        // 0.5秒後獲得経験値スコアへ移行
                        ChangeProcess(ResultProcess.ScoreExp, 0.5f);
                    }
                    else
                    {
                        // デフォルト表記
                        const string DEFAULT_LABEL_LANGUAGE = "ターン数ボーナス";

                        // スコア取得
                        mScoreTurn = Common.IntRange(GameData.mPlayTurn, 0, 2000);

                        // クリアボーナス
                        string labelLanguage = DEFAULT_LABEL_LANGUAGE;
                        // Turns are clamped to 0..2000 for the normal bonus; on a clear the label
                        // changes and the score becomes 10000 minus the turns instead, e.g. 850
                        // turns gives 9150, so fewer turns score more.
                        if (GameData.mGameFlg == GameData.GameFlg.Clear)
                        {
                            labelLanguage = "クリアターンボーナス";
                            mScoreTurn = 10000 - GameData.mPlayTurn;
                        }

                        // 行作成
                        RectTransform resultRect = mTextResultTitleScore.GetComponent<RectTransform>();
                        // Each score step runs twice: while mScoreUpdateProcess is None it creates
                        // its row and starts counting, and once counting marks Compleated the next
                        // visit moves on. This first score row sits under the score title rather
                        // than under the turn row, so the score block starts below its heading.
                        ResultLine resultLine = CreateResultLine(Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2), labelLanguage, mScoreTurn.ToString());

                        // スコア計算情報セット
                        SetUpdateScoreInfo(resultLine.GetValueText(), mScoreTurn);
                    }
                }

                // 獲得経験値ごとによるスコア
                else if (mProcess == ResultProcess.ScoreExp)
                {
                    // 完了モードに入っている場合
                    if (mScoreUpdateProcess == ScoreUpdateProcess.Compleated)
                    {
                        // 0.5秒後階層ボーナスへ移行
                        ChangeProcess(ResultProcess.ScoreFloor, 0.5f);
                    }
                    else
                    {
                        // スコア取得
                        mScoreExp = CharacterManager.mPlayer.GetExp();

                        // 行作成
                        RectTransform resultRect = mResutLines[mResutLines.Count - 1].GetComponent<RectTransform>();
                        // The experience score is the player's GetExp() value taken as is, without
                        // scaling.
                        ResultLine resultLine = CreateResultLine(Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2), "累計獲得経験値", mScoreExp.ToString());

                        // スコア計算情報セット
                        SetUpdateScoreInfo(resultLine.GetValueText(), mScoreExp);
                    }
                }

                // 到達階層によるスコア
                else if (mProcess == ResultProcess.ScoreFloor)
                {
                    // 完了モードに入っている場合
                    if (mScoreUpdateProcess == ScoreUpdateProcess.Compleated)
                    {
                        // 0.5秒後最終スコア計算へと移行
                        ResultProcess nextResultProcess = ResultProcess.ScoreTotal;
                        // After the floor bonus a clear goes to the boss bonus, which checks help
                        // mode itself; otherwise help mode leads to the penalty row and anything
                        // else goes straight to the total.
                        if (GameData.mGameFlg == GameData.GameFlg.Clear)
                        {
                            // ゲームクリアボーナスのスコアへ
                            nextResultProcess = ResultProcess.ScoreGameClear;
                        }
                        else  if(GameData.mHelpMode)
                        {
                            nextResultProcess = ResultProcess.ScoreHelpMode;
                        }
                        ChangeProcess(nextResultProcess, 0.5f);
                    }
                    else
                    {
                        // スコア取得
                        mScoreFloor = GameData.mFloor * 300;

                        // 行作成
                        RectTransform resultRect = mResutLines[mResutLines.Count - 1].GetComponent<RectTransform>();
                        // The floor bonus is 300 per floor, e.g. floor 7 gives 2100.
                        ResultLine resultLine = CreateResultLine(Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2), "階層ボーナス", mScoreFloor.ToString());

                        // スコア計算情報セット
                        SetUpdateScoreInfo(resultLine.GetValueText(), mScoreFloor);
                    }
                }

                // ゲームクリアボーナスによるスコア
                else if (mProcess == ResultProcess.ScoreGameClear)
                {
                    // 完了モードに入っている場合
                    if (mScoreUpdateProcess == ScoreUpdateProcess.Compleated)
                    {
                        // 0.5秒後お助け機能の減点またはトータルスコアへ移行
                        ResultProcess process = GameData.mHelpMode ? ResultProcess.ScoreHelpMode : ResultProcess.ScoreTotal;
                        // Help mode is checked again here, so a clear in help mode still gets its
                        // penalty, computed with the 10000 clear bonus included.
                        ChangeProcess(process, 0.5f);
                    }
                    else
                    {
                        // スコア取得
                        mScoreGameClear = 10000;

                        // 行作成
                        RectTransform resultRect = mResutLines[mResutLines.Count - 1].GetComponent<RectTransform>();
                        // The clear bonus is a flat 10000.
                        ResultLine resultLine = CreateResultLine(Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2), "ボス撃破", mScoreGameClear.ToString());

                        // スコア計算情報セット
                        SetUpdateScoreInfo(resultLine.GetValueText(), mScoreGameClear);
                    }
                }

                // お助け機能使用による減点
                else if (mProcess == ResultProcess.ScoreHelpMode)
                {
                    // スコア取得
                    int subtotalScore = mScoreTurn + mScoreExp + mScoreFloor + mScoreGameClear;
                    // The penalty is DeclineHelpMode percent of the four bonuses, rounded up
                    // before negating, so a subtotal of 1234 at 10 percent gives -124; it is
                    // stored negative so the total can simply add it.
                    mScoreDecline = -Mathf.CeilToInt(subtotalScore * (Constant.Score.DeclineHelpMode / 100.0f));

                    // 行作成
                    RectTransform resultRect = mResutLines[mResutLines.Count - 1].GetComponent<RectTransform>();
                    // This step has no counting: its row shows the colour-coded penalty at once
                    // and the step moves on after the wait.
                    CreateResultLine(
                        Mathf.CeilToInt(resultRect.anchoredPosition.y - resultRect.rect.height / 2),
                        "お助け機能を使用",
                        Common.ConvertColorCodeText(mScoreDecline.ToString(), Constant.ColorCodeUI.TEXT_RED)
                        );

                    // 0.5秒後スコア最終スコアの処理に移行
                    ChangeProcess(ResultProcess.ScoreTotal, 0.5f);
                }

                // トータルスコア
                else if (mProcess == ResultProcess.ScoreTotal)
                {
                    // 完了モードに入っている場合
                    if (mScoreUpdateProcess == ScoreUpdateProcess.Compleated)
                    {
                        // The button now leads back to the title. Only a total strictly above the
                        // saved high score shows the high-score text and its sound; a tie plays
                        // the normal total sound.
                        mTextResultButton.text = "タイトルへ戻る";

                        // ハイスコアの場合
                        if (mScoreTotal > SaveManager.GetHighScore())
                        {
                            // ディスプレイ表示
                            mTextHighScore.enabled = true;

                            // ハイスコアSE再生
                            SoundManager.PlaySE(Common.SE_Id.HighScore);
                        }
                        else
                        {
                            // スコアトータルSE再生
                            SoundManager.PlaySE(Common.SE_Id.ScoreTotal);
                        }

                        // ボタン入力待ち処理へ移行
                        ChangeProcess(ResultProcess.Compleated);
                    }
                    else
                    {
                        // トータルスコア行作成
                        mObjTotalScore.SetActive(true);

                        // スコア取得
                        mScoreTotal = mScoreTurn + mScoreExp + mScoreFloor + mScoreGameClear + mScoreDecline;

                        // テキスト作成
                        mTextTotalScoreValue.text = "0";

                        // スコア計算情報セット
                        SetUpdateScoreInfo(mTextTotalScoreValue, mScoreTotal , true);
                    }
                }

                // リザルト完了 入力状態
                else if (mProcess == ResultProcess.Compleated)
                {
                    // ボタン入力されたとき
                    if (mIsInputButton)
                    {
                        // ウィンドウオープンSE再生
                        SoundManager.PlaySE(Common.SE_Id.WindowOpen);

                        // スコア保存(チュートリアル以外)
                        if (GameData.mDungeonId != Common.DungeonId.Tutorial)
                        {
                            // The score is saved only here, after the player confirms the finished
                            // result, and never for the tutorial.
                            SaveManager.Save(Common.SaveId.Score);
                        }

                        // タイトルへ
                        CharacterManager.mPlayer.ChangeAnimation(Common.AnimationType.Reset, false);
                        SceneInfo.ChangeScene(Common.SceneId.Title , false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// リザルト用のボタンが押された?
    /// </summary>
    public void InputResultButton()
    {
        // Only raises a flag; UpdateProcess reads it on its next call, as a skip before Compleated
        // or as the confirm afterwards, so several presses before then count as one.
        mIsInputButton = true;
    }

    /// <summary>
    /// リザルト文を取得する
    /// </summary>
    public string GetResultTextString()
    {
        // Empty from the end of the fade until the ResultText step writes the outcome message.
        return mTextResult.text;
    }

    // 待機タイマー
    private MyTimer mTimer = new MyTimer();

    // リザルト行リスト
    private List<GameObject> mResutLines = new List<GameObject>();
}
