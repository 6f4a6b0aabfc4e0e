/*
 * Tracks which dialog window is open through one static state and drives that window from the game
 * loop. The Open* methods only record an opening state. The next UpdateWindow call sees that
 * state, runs the window's own open routine, moves the state to the matching update state and
 * pushes the log window out of view. Later UpdateWindow calls forward to that window's
 * UpdateWindow until WindowClose sets the state to None, hides the windows, and restores the log
 * and the default button locks. Init must run first, since the other methods use the window
 * references it finds.
 */
using UnityEngine;
using UnityEngine.UI;

public static class WindowManager
{
    // 上り下りウィンドウ(クラス)
    private static StairsWindowManager mStairsWindowManager;

    // アイテムウィンドウ(クラス)
    private static ItemWindowManager mItemWindowManager;

    // アイテム詳細ウィンドウ(クラス)
    private static ItemDetailWindowManager mItemDetailWindowManager;

    // メニューウィンドウ(クラス)
    private static MenuWindowManager mMenuWindowManager;

    // スキルウィンドウ(クラス)
    private static SkillWindowManager mSkillWindowManager;

    // ウィンドウの開閉状況
    public static Common.WindowProcess mWindowProcess { get; private set; }

    // ログウィンドウ
    private static GameObject mLogWindow;

    // ログの表示位置
    private static Vector2 mLogWindowAnchoredPos;

    // アイテムウィンドウの初期選択をしたか
    private static bool mInitSelect;

    // ターゲット系のアイテムを選択したか
    private static bool mSelectTargetItem;

    // ログウィンドウ背景
    private static Image mImgLogBackGround;

    // チュートリアルウィンドウ(クラス)
    public static TutorialWindowManager mTutorialWindowManager;

    /// <summary>
    /// 各ウィンドウのオープン処理
    /// </summary>
    private static void WindowOpen()
    {
        // Each branch opens one window and moves to its update state, so the open routine runs
        // once per request. After any branch the log is moved away and mInitSelect is cleared, so
        // initial selection happens only when a caller asks for it again.
        if (mWindowProcess == Common.WindowProcess.OpenStairsWindow)
        {
            // 上り下りウィンドウ
            mStairsWindowManager.WindowOpen();
            mWindowProcess = Common.WindowProcess.UpdateStairsWindow;
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
        }
        else if (mWindowProcess == Common.WindowProcess.OpenItemWindow)
        {
            // アイテムウィンドウ
            mItemWindowManager.WindowOpen(mInitSelect, mSelectTargetItem);
            // The item window gets the flags stored by OpenItemWindow. The target flag is cleared
            // right after, so it applies to this opening only.
            mWindowProcess = Common.WindowProcess.UpdateItemWindow;
            mSelectTargetItem = false;
        }
        else if (mWindowProcess == Common.WindowProcess.OpenItemDetailWindow)
        {
            // アイテム詳細ウィンドウ
            mItemWindowManager.gameObject.SetActive(false);
            // The item window is hidden while the detail window is on screen.
            mItemDetailWindowManager.WindowOpen();
            mWindowProcess = Common.WindowProcess.UpdateItemDetailWindow;
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
        }
        else if (mWindowProcess == Common.WindowProcess.OpenMenuWindow)
        {
            // メニューウィンドウ
            mMenuWindowManager.OpenWindow();
            mWindowProcess = Common.WindowProcess.UpdateMenuWindow;
        }
        else if (mWindowProcess == Common.WindowProcess.OpenSkillWindow)
        {
            // スキルウィンドウ
            mSkillWindowManager.WindowOpen();
            mWindowProcess = Common.WindowProcess.UpdateSkillWindow;
        }

        // ログウィンドウを画面外へ移動する
        SetLogDiplay(false);

        // アイテムウィンドウの初期選択フラグを戻しておく
        mInitSelect = false;
    }

    /// <summary>
    /// 各ウィンドウの更新処理
    /// </summary>
    private static void WindowUpdate()
    {
        // Open states have no branch here; UpdateWindow sends them to WindowOpen instead.
        if (mWindowProcess == Common.WindowProcess.UpdateStairsWindow)
        {
            // 上り下りウィンドウ
            mStairsWindowManager.UpdateWindow();
        }
        else if (mWindowProcess == Common.WindowProcess.UpdateItemWindow)
        {
            // アイテムウィンドウ
            mItemWindowManager.UpdateWindow();
        }
        else if (mWindowProcess == Common.WindowProcess.UpdateItemDetailWindow)
        {
            // アイテム詳細ウィンドウ
            mItemDetailWindowManager.UpdateWindow();
        }
        else if (mWindowProcess == Common.WindowProcess.UpdateMenuWindow)
        {
            // メニューウィンドウ
            mMenuWindowManager.UpdateWindow();
        }
        else if (mWindowProcess == Common.WindowProcess.UpdateSkillWindow)
        {
            // スキルウィンドウ
            mSkillWindowManager.UpdateWindow();
        }
    }

    // <summary>
    // ウィンドウ表示中のログウィンドウの表示位置設定
    // </summary>
    private static void SetLogDiplay(bool flg)
    {
        // ウィンドウ表示中はログウィンドウを画面外に移動して
        // 別画面に居る事が分かりやすいようにしておく
        if (flg)
        {
            // Restores the position saved in Init and re-applies the window color with the image's
            // current alpha, so a color changed in the options shows on the log after a window
            // closes.
            mLogWindow.GetComponent<RectTransform>().anchoredPosition
                = mLogWindowAnchoredPos;
            mImgLogBackGround.color
                = OptionData.GetWindowColor(mImgLogBackGround.color.a);
        }
        else
        {
            // Moving the log 2000 units along x takes it out of view without deactivating it.
            mLogWindow.GetComponent<RectTransform>().anchoredPosition
                = new Vector2(2000f, 0);
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        // The lookups by object name run once. Unity's overloaded null check also turns true after
        // the found window is destroyed, so they run again in that case.
        if (mStairsWindowManager == null)
        {
            mStairsWindowManager
            = GameObject.Find("StairsWindow").GetComponent<StairsWindowManager>();
            mItemWindowManager
                = GameObject.Find("ItemWindow").GetComponent<ItemWindowManager>();

            mItemDetailWindowManager
                = GameObject.Find("ItemDetailContentWindow").GetComponent<ItemDetailWindowManager>();

            mMenuWindowManager
                = GameObject.Find("MenuWindow").GetComponent<MenuWindowManager>();

            mSkillWindowManager
                = GameObject.Find("SkillWindow").GetComponent<SkillWindowManager>();

            mTutorialWindowManager
                = GameObject.Find("TutorialWindowBG").GetComponent<TutorialWindowManager>();

            mLogWindow = GameObject.Find("LogWindow");

            // The log's starting position is saved so that SetLogDiplay(true) can put it back.
            mLogWindowAnchoredPos
                = mLogWindow.GetComponent<RectTransform>().anchoredPosition;

            mImgLogBackGround
                = GameObject.Find("LogBackGround").GetComponent<Image>();
        }

        // Every window is reset on each Init, even when the references were already found.
        mStairsWindowManager.InitStairsWindow();
        mItemWindowManager.InitItemWindow();
        mItemDetailWindowManager.InitItemDetailWindow();
        mMenuWindowManager.Init();
        mSkillWindowManager.InitSkillWindow();
        mTutorialWindowManager.Init();

        // 初期状態は、どのウィンドウも開いていない
        mWindowProcess = Common.WindowProcess.None;

        // アイテムウィンドウの初期選択フラグ：ON
        mInitSelect = true;

        // ターゲット系のアイテムの選択フラグ：OFF
        mSelectTargetItem = false;

        // ログ位置の調整
        SetLogDiplay(true);
    }

    /// <summary>
    /// ウィンドウ更新
    /// </summary>
    public static void UpdateWindow()
    {
        // ウィンドウ表示開始
        if ((int)mWindowProcess < (int)Common.WindowProcess.UpdateStairsWindow)
        {
            // Any state numerically below UpdateStairsWindow is sent to WindowOpen. The enum must
            // therefore place every Open state before UpdateStairsWindow and every Update state at
            // or after it.
            WindowOpen();
        }
        // ウィンドウ更新
        else
        {
            WindowUpdate();
        }
    }

    /// <summary>
    /// 上り下りウィンドウオープン
    /// </summary>
    public static void OpenStairsWindow()
    {
        // This only records the request; the window opens on the next UpdateWindow call.
        mWindowProcess = Common.WindowProcess.OpenStairsWindow;
    }

    /// <summary>
    /// アイテムウィンドウオープン
    /// </summary>
    /// <param name="initSelectFlg">初期化選択するか</param>
    /// <param name="selectTargetItem">ターゲット系のアイテムを選択したか</param>
    public static void OpenItemWindow(bool initSelectFlg, bool selectTargetItem = false)
    {
        // 詳細ウィンドウからきた際は、効果音を鳴らさない
        if (mWindowProcess != Common.WindowProcess.UpdateItemDetailWindow)
        {
            // This check comes before the state is overwritten, because the old state tells
            // whether the call came back from the detail window.
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
        }

        mWindowProcess = Common.WindowProcess.OpenItemWindow;
        // initSelectFlg is kept until WindowOpen passes it to the item window, and is then cleared
        // there.
        mInitSelect = initSelectFlg;
        mSelectTargetItem = selectTargetItem;
    }

    /// <summary>
    /// アイテム詳細ウィンドウオープン
    /// </summary>
    public static void OpenItemDetailWindow()
    {
        mWindowProcess = Common.WindowProcess.OpenItemDetailWindow;
    }

    /// <summary>
    /// メニューウィンドウオープン
    /// </summary>
    public static void OpenMenuWindow()
    {
        mWindowProcess = Common.WindowProcess.OpenMenuWindow;
    }

    /// <summary>
    /// スキルウィンドウオープン
    /// </summary>
    public static void OpenSkillWindow()
    {
        mWindowProcess = Common.WindowProcess.OpenSkillWindow;
    }

    /// <summary>
    /// ウィンドウクローズ
    /// </summary>
    public static void WindowClose()
    {
        // Setting None means the next UpdateWindow call forwards to no window.
        mWindowProcess = Common.WindowProcess.None;

        // 上り下りウィンドウ
        if (mStairsWindowManager.gameObject.activeSelf)
        {
            mStairsWindowManager.gameObject.SetActive(false);
        }

        // アイテムウィンドウ
        if (mItemWindowManager.gameObject.activeSelf)
        {
            mItemWindowManager.gameObject.SetActive(false);
        }

        // アイテム詳細ウィンドウ
        if (mItemDetailWindowManager.gameObject.activeSelf)
        {
            mItemDetailWindowManager.gameObject.SetActive(false);
        }

        // メニューウィンドウ
        if (mMenuWindowManager.mIsOpen)
        {
            // The menu window is checked through mIsOpen and closed through its own CloseWindow,
            // not by deactivating its object.
            mMenuWindowManager.CloseWindow();
        }

        // スキルウィンドウ
        if (mSkillWindowManager.gameObject.activeSelf)
        {
            mSkillWindowManager.gameObject.SetActive(false);
        }

        // Every close ends by restoring the log and the default button locks.
        ResetInputLimit();
    }

    // <summary>
    // 入力制限のリセット
    // </summary>
    public static void ResetInputLimit()
    {
        // ウィンドウ表示状態を解除
        SetLogDiplay(true);

        // 入力制限解除
        CommonManager.mArrowButtonManager.ClearInputLimit(true);

        // キャンセルボタンをウィンドウ状態時のみ使うようにする
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Cancel, true);
        // These settings are the lock state left after a close: Item, Menu, Skill and Wait are
        // usable, while Cancel, Ok and Sort are locked.
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Item, false);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Menu, false);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Ok, true);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Skill, false);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Sort, true);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Wait, false);

        // 方向ボタン中央画像を戻しておく
        CommonManager.mArrowButtonManager.UpdateButtonImageCenter();
    }

    /// <summary>
    /// 選択中のNoを取得
    /// </summary>
    /// <returns>選択中のNo</returns>
    public static int GetSelectNo()
    {
        // Forwards to the item window, so the result depends on that window's current selection.
        return mItemWindowManager.GetSelectItemNo();
    }

    /// <summary>
    /// メニューウィンドウのプロセスを【選択前】にする
    /// </summary>
    public static void MenuWindowChangeProcessSelect()
    {
        mMenuWindowManager.ChangeProcessSelect();
    }

    /// <summary>
    /// アイテムウィンドウを描画し直させる
    /// </summary>
    public static void ReDrawItemWindow()
    {
        // アイテムウィンドウに移る（この時、表示情報が更新される）
        mItemWindowManager.UpdateDisplayInfo();
    }
}
