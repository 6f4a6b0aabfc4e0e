/*
 * Static controller for the title-screen slide-out menu and its license and credit text window.
 * Init finds the scene objects by name once, then records the on-screen positions. The hidden
 * positions are the same points shifted right by each window's width. UpdateMenu runs as a state
 * machine on mProcess. In None it reacts to the menu, license, credit and clear-data buttons.
 * WindowOpen and WindowClose slide the menu a fixed step per call until it reaches its target. The
 * license and credit states wait for Cancel. One text box is shared: license and credit copy their
 * text into it and move it on screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニュー管理
/// </summary>
public static class T_MenuManager
{
    /// <summary>ポジション制御用</summary>
    static RectTransform mMenuWindowRectTransform;

    /// <summary>メニューボタン</summary>
    static Image mImgMenuButton;

    /// <summary>メニューボタンアイコン</summary>
    static Image mIconMenuButton;

    /// <summary>ライセンス情報のウィンドウ</summary>
    static Image mImgLicense;

    /// <summary>表示制御用テキスト</summary>
    static Text mDisplayText;

    /// <summary>ライセンス情報</summary>
    static Text mTextLicense;

    /// <summary>クレジット情報</summary>
    static Text mTextCredit;

    /// <summary>表示状況</summary>
    static Common.MENU_PROCESS mProcess;

    /// <summary>メニューウィンドウデフォルト位置</summary>
    static Vector2 mDefaultPosMenu;

    /// <summary>メニューウィンドウ隠れている位置</summary>
    static Vector2 mHidePosMenu;

    /// <summary>ライセンスウィンドウデフォルト位置</summary>
    static Vector2 mDefaultPosLicense;

    /// <summary>ライセンスウィンドウ隠れている位置</summary>
    static Vector2 mHidePosLicense;

    /// <summary>
    /// メニューウィンドウ位置制御
    /// </summary>
    /// <param name="pos"></param>
    private static void SetMenuWindowPos(Vector2 pos)
    {
        // Sets the position directly; the slide methods use it to snap to the exact target.
        mMenuWindowRectTransform.anchoredPosition = pos;
    }

    /// <summary>
    /// メニューウィンドウ位置制御（加算）
    /// </summary>
    /// <param name="pos"></param>
    private static void AddMenuWindowPos(Vector2 pos)
    {
        mMenuWindowRectTransform.anchoredPosition += pos;
    }

    /// <summary>
    /// スライドでメニュー表示
    /// </summary>
    private static void SlideWindowOpen()
    {
        // The step is the full slide distance divided by SlideTime. For a 600-wide menu and a
        // SlideTime of 30, each call moves 20 units left, so the slide takes 30 calls.
        AddMenuWindowPos(new Vector2(-((mHidePosMenu.x - mDefaultPosMenu.x) / Constant.TitleMenu.SlideTime), 0));
        // Stepping can pass the target, so the position snaps back to the exact default.
        if (mMenuWindowRectTransform.anchoredPosition.x <= mDefaultPosMenu.x)
        {
            SetMenuWindowPos(mDefaultPosMenu);
            // While the menu is open, the menu button shows the Cancel icon.
            mIconMenuButton.sprite = DataBaseManager.mIconDatabase.GetTitleButtonIcon(Common.T_BUTTON_ID.Cancel);
            mProcess = Common.MENU_PROCESS.None;
        }
    }

    /// <summary>
    /// スライドでメニュー非表示
    /// </summary>
    private static void SlideWindowHide()
    {
        // Same step size as the opening slide, but to the right, toward the hidden position.
        AddMenuWindowPos(new Vector2(((mHidePosMenu.x - mDefaultPosMenu.x) / Constant.TitleMenu.SlideTime), 0));
        if (mMenuWindowRectTransform.anchoredPosition.x >= mHidePosMenu.x)
        {
            SetMenuWindowPos(mHidePosMenu);
            mIconMenuButton.sprite = DataBaseManager.mIconDatabase.GetTitleButtonIcon(Common.T_BUTTON_ID.Menu);
            mProcess = Common.MENU_PROCESS.None;
            // Only when the slide finishes does the title screen leave the Menu process and
            // redraw.
            TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
            TitleSceneManager.InitDisplayContents();
        }
    }

    /// <summary>
    /// ライセンスウィンドウを表示
    /// </summary>
    private static void DisplayLicenseWindow()
    {
        mDisplayText.alignment = TextAnchor.UpperLeft;
        // The license text comes from a separate Text object and is copied into the shared display
        // box.
        mDisplayText.text = mTextLicense.text;
        // Both text windows use the same panel, moved to its saved on-screen position.
        mImgLicense.GetComponent<RectTransform>().anchoredPosition = mDefaultPosLicense;
    }

    /// <summary>
    /// クレジットウィンドウを表示
    /// </summary>
    private static void DisplayCreditWindow()
    {
        // Credits are centred, while the license text is left-aligned.
        mDisplayText.alignment = TextAnchor.UpperCenter;
        mDisplayText.text = mTextCredit.text;
        mImgLicense.GetComponent<RectTransform>().anchoredPosition = mDefaultPosLicense;
    }

    /// <summary>
    /// テキスト非表示
    /// </summary>
    private static void HideWindow()
    {
        // Empties the shared text and moves the panel off to the right by its own width.
        mDisplayText.text = "";
        mImgLicense.GetComponent<RectTransform>().anchoredPosition = mHidePosLicense;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        // Scene lookups run only on the first call; later calls reuse the cached references and
        // positions.
        if (mMenuWindowRectTransform == null)
        {
            mMenuWindowRectTransform = GameObject.Find("MenuBackGround").GetComponent<RectTransform>();
            mImgMenuButton = GameObject.Find("MenuButton").GetComponent<Image>();
            mIconMenuButton = GameObject.Find("MenuButtonIcon").GetComponent<Image>();

            mImgLicense = GameObject.Find("WindowText").GetComponent<Image>();
            mDisplayText = GameObject.Find("TextDisplay").GetComponent<Text>();
            mTextLicense = GameObject.Find("TextLicense").GetComponent<Text>();
            mTextCredit = GameObject.Find("TextCredit").GetComponent<Text>();

            mDefaultPosMenu = mMenuWindowRectTransform.anchoredPosition;
            // The hidden spot is the default spot plus the menu's width on x, so the menu sits
            // just off the right edge.
            mHidePosMenu = new Vector2(mDefaultPosMenu.x + mMenuWindowRectTransform.rect.width, mDefaultPosMenu.y);

            mDefaultPosLicense = mImgLicense.GetComponent<RectTransform>().anchoredPosition;
            mHidePosLicense = new Vector2(mDefaultPosLicense.x + mImgLicense.GetComponent<RectTransform>().rect.width, mDefaultPosLicense.y);
        }

        // Each Init call starts with the menu hidden, the text panel hidden and the state set to
        // None.
        SetMenuWindowPos(mHidePosMenu);
        HideWindow();

        UpdateDisplayMenuButton(true);

        mProcess = Common.MENU_PROCESS.None;
    }

    /// <summary>
    /// メニューウィンドウを開く
    /// </summary>
    public static void OpenMenuWindow()
    {
        // Only starts the slide; UpdateMenu moves the window over later frames.
        mProcess = Common.MENU_PROCESS.WindowOpen;
        TitleProcess.SetProcess(Common.TITLE_PROCESS.Menu);
        SoundManager.PlaySE(Common.SE_Id.WindowOpen);

        // The ranking button is hidden while the menu is open.
        T_CommonManager.mRankingManager.UpdateDisplayRankingButton(false);
    }

    /// <summary>
    /// メニューボタン表示切替
    /// </summary>
    /// <param name="display">表示フラグ</param>
    public static void UpdateDisplayMenuButton(bool display)
    {
        mImgMenuButton.enabled = display;
        mIconMenuButton.enabled = display;
    }

    /// <summary>
    /// メニュー処理更新
    /// </summary>
    public static void UpdateMenu()
    {
        // Buttons are read only in the None state, so taps during a slide are ignored.
        if (mProcess == Common.MENU_PROCESS.None)
        {
            // 入力処理取得
            Common.T_BUTTON_ID id = T_InputManager.GetInputButtonId();

            // In the None state the Menu button closes the menu, since it is already open.
            if (id == Common.T_BUTTON_ID.Menu)
            {
                // メニューボタンを押したらウィンドウを閉じる
                mProcess = Common.MENU_PROCESS.WindowClose;

                SoundManager.PlaySE(Common.SE_Id.Cancel);
            }
            else if (id == Common.T_BUTTON_ID.License)
            {
                // ライセンスボタン
                mProcess = Common.MENU_PROCESS.License;

                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                DisplayLicenseWindow();
            }
            else if (id == Common.T_BUTTON_ID.Credit)
            {
                // クレジット
                mProcess = Common.MENU_PROCESS.Credit;

                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                DisplayCreditWindow();
            }
            else if (id == Common.T_BUTTON_ID.ClearData)
            {
                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                // Skips the closing slide: the menu snaps shut and the clear-data confirmation
                // opens at once.
                SetMenuWindowPos(mHidePosMenu);
                mIconMenuButton.sprite = DataBaseManager.mIconDatabase.GetTitleButtonIcon(Common.T_BUTTON_ID.Menu);
                mProcess = Common.MENU_PROCESS.None;
                // The process is set before InitDisplayContents, so the title screen redraws for
                // ClearData.
                TitleProcess.SetProcess(Common.TITLE_PROCESS.ClearData);
                TitleSceneManager.InitDisplayContents();
                T_CommonManager.mClearDataWindow.DisplayWindow();
            }
        }
        else if (mProcess == Common.MENU_PROCESS.WindowOpen)
        {
            // ウィンドウ表示中
            SlideWindowOpen();
        }
        else if (mProcess == Common.MENU_PROCESS.WindowClose)
        {
            // ウィンドウ非表示中
            SlideWindowHide();
        }
        else if(mProcess > Common.MENU_PROCESS.WindowClose)
        {
            // ウィンドウ表示中
            if (T_InputManager.GetInputButton(Common.T_BUTTON_ID.Cancel))
            {
                // キャンセルボタンでウィンドウ非表示
                mProcess = Common.MENU_PROCESS.None;
                SoundManager.PlaySE(Common.SE_Id.Cancel);
                // Only the text panel closes; the menu stays open and accepts buttons again.
                HideWindow();
            }
        }
    }
}
