/*
 * Shows tutorial pages one character at a time in a text box. SetText loads a page list from the
 * tutorial database and takes its first page. UpdateDisplayText is then called each frame: it
 * opens the box on its first call, reveals one character per 0.04 s timer step, and waits for OK
 * between pages. When OK is pressed on the last finished page, Init hides the box, and the game
 * returns to input processing with the action buttons unlocked. mIsText is true from a successful
 * SetText until that Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialWindowManager : MonoBehaviour
{
    /// <summary>チュートリアルテキストリスト</summary>
    private List<string> mTutorialTextList = new List<string>();
    /// <summary>テキスト表示中か調べる</summary>
    public bool mIsText { get; private set; }

    // 表示する画像情報
    [SerializeField]
    private Image mImgBackground;

    /// <summary>テキスト表示用のテキスト</summary>
    [SerializeField]
    private Text mText;

    /// <summary>次ページ遷移中ボタン</summary>
    [SerializeField]
    private Image mIconNext;

    /// <summary>表示中のチュートリアルテキスト</summary>
    private string mTutorialText;
    /// <summary>一文表示タイマー</summary>
    private MyTimer mTimer = new MyTimer();
    /// <summary>一文字ごとの再生インデックス</summary>
    private int mIndex;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Resetting hides the box and the next icon, so the next UpdateDisplayText call reopens
        // the box and repeats the dash stop and button locks.
        mIconNext.enabled = false;
        mText.text = "";
        mImgBackground.gameObject.SetActive(false);
        mIsText = false;
    }

    /// <summary>
    /// 表示テキストリストから次の表示テキストを取得する
    /// </summary>
    /// <returns>次の表示テキストがあるか</returns>
    private bool SetNextTutorialText()
    {
        if (mTutorialTextList.Count > 0)
        {
            // Pages are taken from the front and removed, so the list holds only the pages still
            // to come. An empty list returns false and leaves the current page in place.
            mTutorialText = mTutorialTextList[0];
            mTutorialTextList.RemoveAt(0);
            mIndex = 0;
            mText.text = "";
            // 次ページ遷移中ボタンは描画しない
            mIconNext.enabled = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 表示テキストの更新
    /// </summary>
    public void UpdateDisplayText()
    {
        // テキストウィンドウが非表示なら表示させる
        if (!mImgBackground.IsActive())
        {
            // This runs only once per text set, because the background stays active until Init
            // hides it.
            mImgBackground.gameObject.SetActive(true);
            // ウィンドウカラーを変更させる
            mImgBackground.color
            = OptionData.GetWindowColor();

            // ダッシュ停止・ダッシュ移動停止
            GameData.UpdateDash(false);
            GameData.UpdateDashMove(false);

            // メニュー・待機・アイテム・スキルボタンを入力制限させる
            ActionButtonManager.UpdateButtonLock(Common.ButtonId.Menu, true);
            // These four locks are undone only when the last page is dismissed.
            ActionButtonManager.UpdateButtonLock(Common.ButtonId.Wait, true);
            ActionButtonManager.UpdateButtonLock(Common.ButtonId.Item, true);
            ActionButtonManager.UpdateButtonLock(Common.ButtonId.Skill, true);
        }

        if (mTimer.mIsEnd)
        {
            InputCenterButtonInfo inputCenterButtonInfo = InputManager.GetInputCenterButtonInfo();

            // 表示テキストの最大文字数に達している場合
            if (mIndex >= mTutorialText.Length)
            {
                // 中央ボタンが入力されれば次のテキストを表示するか
                // テキストウインドウを非表示にして通常更新モードに戻る
                if (inputCenterButtonInfo != null)
                {
                    SoundManager.PlaySE(Common.SE_Id.Select);

                    // 次のテキストを取得し
                    // メッセージウィンドウウィンドウをセットする
                    if (!SetNextTutorialText())
                    {
                        // With no page left, this hides the box and clears mIsText before handing
                        // control back to input processing.
                        Init();

                        // 通常処理に戻る
                        GameProcess.SetProcess(GameProcess.Process.Input);

                        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Menu, false);
                        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Wait, false);
                        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Item, false);
                        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Skill, false);

                        // Outside the tutorial dungeon, the Result process is set after the Input
                        // one, so that call comes last.
                        if (GameData.mDungeonId != Common.DungeonId.Tutorial)
                        {
                            // チュートリアルダンジョン以外ならリザルト処理へ移る
                            GameProcess.SetProcess(GameProcess.Process.Result);
                        }
                    }
                }
            }
            else
            {
                // 中央ボタンが入力されれば強制的に最大文字数まで文字列をセットする
                if (inputCenterButtonInfo != null)
                {
                    // OK during typing shows the rest of the page at once. Setting mIndex to the
                    // length makes the check below show the next icon.
                    mText.text = mTutorialText;
                    mIndex = mTutorialText.Length;
                }
                // 1文字ずつ
                else
                {
                    // One character is added per timer step, so a 20-character page takes about 20
                    // × 0.04 = 0.8 s to type out without skipping.
                    mText.text += mTutorialText[mIndex];
                    mIndex++;
                    SoundManager.PlaySE(Common.SE_Id.Talk);
                }

                // タイマーを初期化する
                mTimer.TimerStart(0.04f);

                // 最大文字数に達したら確認ボタンを表示する
                if (mIndex >= mTutorialText.Length)
                {
                    // 次ページ遷移中ボタンを表示
                    mIconNext.enabled = true;

                    // 入力情報を破棄し次のページ入力を送らないようにしておく
                    InputManager.InputClear();
                }
            }
        }
        else
        {
            mTimer.UpdateTimer();
        }
    }

    /// <summary>
    /// テキストの設定
    /// </summary>
    /// <param name="tutorialId">指定したいチュートリアルテキストID</param>
    public void SetText(Common.TutorialId tutorialId)
    {
        mTutorialTextList.Clear();
        // The old pages are dropped first, and mIsText is cleared, so a missing text leaves the
        // window inactive with only an error logged.
        mIsText = false;

        List<string> textList = DataBaseManager.mTutorialDatabase.GetTutorialTextList(tutorialId);
        if (textList != null)
        {
            mTutorialTextList = textList;

            // 次のテキストをセットする
            SetNextTutorialText();

            // 表示開始
            mIsText = true;
        }
        else
        {
            // テキストが無い場合
            Debug.LogError("該当テキスト無し：" + tutorialId.ToString());
        }
    }
}
