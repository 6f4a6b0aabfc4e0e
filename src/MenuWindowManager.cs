/*
 * Runs the in-game menu: a list of MenuWindowMax entries selected with up and down, plus one
 * MenuWindowBase content pane per entry. While mProcessSelect is true, UpdateWindow drives the
 * list; confirm hands control to the chosen pane through InitProcess and then its per-frame
 * UpdateProcess, and ChangeProcessSelect gives control back to the list. Opening and closing move
 * the whole window between a stored anchored position and y -8000, so Init must run before the
 * first OpenWindow to capture that position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuWindowManager : WindowBase
{
    // メニューの数
    const int                           MenuWindowMax = 4;

    [SerializeField]
    List<RectTransform>                 mSelectTransforms = new List<RectTransform>();

    [SerializeField]
    GameObject                          mMenuWindow;

    [SerializeField]
    Image                               mImageSelectBar;

    [SerializeField]
    Image                               mImgBackGroundContentWindow;

    [SerializeField]
    Image                               mImgBackGroundSelectWindow;

    [SerializeField]
    Image                               mImgHideContentWindow;

    /// <summary>
    /// mSelectTransforms and this list are both indexed by the MenuWindowProcess value, so each
    /// needs at least MenuWindowMax entries.
    /// </summary>
    [SerializeField]
    List<MenuWindowBase>                mContentWindows = new List<MenuWindowBase>();
    
    /// <summary>
    /// Prevents Init from re-reading the position after CloseWindow has already moved the window
    /// off-screen.
    /// </summary>
    bool                                mIsInit;

    /// <summary>
    /// On-screen anchored position, captured once in Init and restored by OpenWindow.
    /// </summary>
    Vector2                             mAnchoredPosition;

    // 選択しているメニュー
    Common.MenuWindowProcess            mSelectMenu;

    // 方向キー入力待ち
    float                               mWaitTime;

    // メニュー選択中
    // trueの場合上下操作で「ステータス」「装備」などを選択する
    //falseの場合操作は現在のウィンドウで行う
    bool                                mProcessSelect = false;

    // メニューウィンドウを開いているか
    public bool                         mIsOpen { get; private set; }

    //---------------------------------------------------------
    // 表示する＆位置更新
    //---------------------------------------------------------
    void ChangeWindow()
    {
        // Every pane is hidden first, and then only the selected pane is asked to display.
        for (int i = 0; i < mContentWindows.Count; i++)
        {
            mContentWindows[i].HideContents();
        }

        mContentWindows[(int)mSelectMenu].DisplayContents();
    }

    //---------------------------------------------------------
    // 選択宇1
    //---------------------------------------------------------
    void            UpdateSelect(Common.MenuWindowProcess process, bool playSE = true)
    {
        mSelectMenu                         = process;

        // 選択バーを選択場所に設置する
        mImageSelectBar.transform.position  = mSelectTransforms[(int)mSelectMenu].position;

        // 対応した表示を行う
        ChangeWindow();
    }

    //---------------------------------------------------------
    // 選択宇2
    //---------------------------------------------------------
    void            UpdateSelectWindow()
    {
        InputArrowButtonInfo    arrowInfo   = InputManager.GetInputArrowButtonInfo();
        InputCenterButtonInfo   centerInfo  = InputManager.GetInputCenterButtonInfo();

        // メニューウィンドウを閉じる
        if (InputManager.GetInputCancel())
        {
            WindowManager.WindowClose();
            SoundManager.PlaySE(Common.SE_Id.Cancel);
            return;
        }

        // カーソル入力待ち時間を更新する
        if (arrowInfo == null)
        {
            mWaitTime = 100f;
        }
        // スティック操作の入力待ち
        else if (mWaitTime < OptionData.GetCursorWaitTime())
        {
            mWaitTime += Time.deltaTime;
        }

        // ↑ ↓ キーで移動
        // enterで判定
        if (centerInfo != null && centerInfo.mActive)
        {
            // 選択を終了
            mProcessSelect                          = false;

            // 枠に隠れた個所を表示する
            mImgHideContentWindow.enabled           = false;

            // 選択した枠を初期化する
            mContentWindows[(int)mSelectMenu].InitProcess();

            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
        }
        // arrowの入力があり、入力待ち時間以上なら（デファイン）
        // 選択肢を動かす
        else if (arrowInfo != null && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            mWaitTime = 0;
            
            // 進む方向（左右の時は進まない）
            int y = -arrowInfo.mDirection.y;

            // The selection wraps over MenuWindowMax entries; with 4 entries, up from 0 gives 3
            // and down from 3 gives 0. A horizontal-only press gives y 0, reselects the same entry
            // and still plays the sound.
            int select = (int)mSelectMenu + y;

            // 最小値より下ならループさせる
            if(select < 0)
            {
                select = MenuWindowMax - 1;
            }
            // 最大値を超えたらループさせる
            else if(select >= MenuWindowMax)
            {
                select = 0;
            }

            // 選択メニューを更新する
            Common.MenuWindowProcess selectMenu = (Common.MenuWindowProcess)System.Enum.ToObject(typeof(Common.MenuWindowProcess), select);

            UpdateSelect(selectMenu);

            SoundManager.PlaySE(Common.SE_Id.Select);
        }
    }

    void            UpdateWindowColor()
    {
        // ウィンドウの透明度
        Color windowColor                           = OptionData.GetWindowColor();

        // 背景を上書きする
        mImgBackGroundContentWindow.color           = windowColor;
        // Both backgrounds take the colour returned with no argument, while the cover image passes
        // its own alpha.
        mImgBackGroundSelectWindow.color            = windowColor;
        mImgHideContentWindow.color                 = OptionData.GetWindowColor(mImgHideContentWindow.color.a);
    }

    public void     OpenWindow()
    {
        SoundManager.PlaySE(Common.SE_Id.WindowOpen);
        // Each opening restores the position captured in Init and starts on the Status entry,
        // which also redisplays that pane.
        ButtonLock();

        // ウィンドウを正面に移動する
        mMenuWindow.GetComponent<RectTransform>().anchoredPosition = mAnchoredPosition;

        // メニューウィンドウを開いた
        mIsOpen     = true;

        // カーソル表示箇所をステータスにする
        UpdateSelect(Common.MenuWindowProcess.Status);

        // カーソル入力待ち時間をデフォルトに戻す
        mWaitTime   = 100f;

        // 選択を開始
        mProcessSelect                              = true;
        
        // 枠に隠れた個所を隠す
        mImgHideContentWindow.enabled               = true;

        // ウィンドウの色を更新する
        UpdateWindowColor();
    }

    public void     CloseWindow()
    {
        // ウィンドウを上に移動し非表示にする
        mMenuWindow.GetComponent<RectTransform>().anchoredPosition  = new Vector2(0, -8000f);

        // メニューウィンドウを閉じた
        mIsOpen = false;
    }

    //---------------------------------------------------------
    // 表示する
    //---------------------------------------------------------
    public void Init()
    {
        // The first call records the window's starting anchored position before CloseWindow moves
        // it off-screen; later calls only close the window.
        if(!mIsInit)
        {
            mAnchoredPosition           = mMenuWindow.GetComponent<RectTransform>().anchoredPosition;

            mIsInit                     = true;
        }

        CloseWindow();
    }

    public void     UpdateWindow()
    {
        // 選択するループ
        if (mProcessSelect)
        {
            UpdateSelectWindow();
        }
        // 選択したウィンドウを操作する
        else
        {
            // mSelectMenu's numeric value selects the pane that receives per-frame input.
            mContentWindows[(int)mSelectMenu].UpdateProcess();
        }
    }

    // メニューコントロールを選択する状態にする
    // trueの場合上下操作で「ステータス」「装備」などを選択する
    //falseの場合操作は現在のウィンドウで行うため無効
    public void     ChangeProcessSelect()
    {
        mProcessSelect = true;

        // 枠に隠れた個所を隠す
        mImgHideContentWindow.enabled = true;

        // Common data is saved each time control returns to the list.
        SaveManager.Save(Common.SaveId.Common);
    }
}
