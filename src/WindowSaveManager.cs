/*
 * Menu page with two lines, Cancel and GiveUp, plus a confirmation dialog. With the dialog hidden,
 * vertical input moves between the lines and updates the detail text. The center button on Cancel
 * returns to the menu select process, and on GiveUp it opens the dialog. While the dialog is
 * shown, arrows toggle mIsSelectOk. The center button then either gives up by loading the title
 * scene or closes the dialog, and cancel closes it. Whether the dialog is open is read from
 * mTextCheck.enabled, which only UpdateDisplayCheck sets.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class WindowSaveManager : MenuWindowBase
{
    //=============================================================
    // 取得系
    //=============================================================
    // ラインデータと選択バー
    [SerializeField]
    List<RectTransform> mLineRectTransforms = new List<RectTransform>();   // ライン位置　[Common.WindowSaveLine]
    [SerializeField]
    Image mSelectBar;

    [SerializeField]
    Image mSelectBarCheck;  // 確認ダイヤログの選択バー
    [SerializeField]
    Image mHideSelect;      // 暗くする為のもの

    [SerializeField]
    Text mTextDetail;          // 詳細
    [SerializeField]
    Text mTextCheck;
    [SerializeField]
    Text mTextCheckOk;
    [SerializeField]
    Text mTextCheckCancel;

    //=============================================================
    // 状態
    //=============================================================
    Common.WindowSaveLine mSelectLine;
    /// <summary>
    /// Which dialog choice is highlighted. It only matters while the dialog is shown and is reset
    /// to Cancel each time the dialog opens.
    /// </summary>
    bool mIsSelectOk;   // Only Check Dialog Use

    //=============================================================
    // 表示系
    //=============================================================
    // 初期化
    void InitDisplay()
    {
        // Each display starts on the Cancel line with the dialog hidden.
        mSelectLine = Common.WindowSaveLine.Cancel;
        UpdateSelectBarPos();
        UpdateDetaiText();

        UpdateDisplayCheck(false);

        // 背景色の変更
        mHideSelect.color = OptionData.GetWindowColor(mHideSelect.color.a);
    }

    // 確認ダイヤログの初期化
    void InitDisplayCheck()
    {
        // The dialog opens with Cancel highlighted, so an immediate center press closes it rather
        // than giving up.
        UpdateSelectLineCheck(false);
        UpdateDisplayCheck(true);
    }

    // 選択しているバーの位置の更新
    void UpdateSelectBarPos()
    {
        mSelectBar.transform.position = new Vector3(mSelectBar.transform.position.x, mLineRectTransforms[(int)mSelectLine].position.y, mSelectBar.transform.position.z);
    }

    // 選択ラインの更新（選択履歴　変更）
    void UpdateSelectLine(int updateLine)
    {
        int newLine = (int)mSelectLine + updateLine;

        // The new index is passed to Common.IntLoop with bounds 0 and 2, the two lines this page
        // handles.
        newLine = Common.IntLoop(newLine, 0, 2);

        mSelectLine = (Common.WindowSaveLine)System.Enum.ToObject(typeof(Common.WindowSaveLine), newLine);

        // 選択バーを移動
        UpdateSelectBarPos();

        // 表示内容の更新
        UpdateDetaiText();

        // SE
        SoundManager.PlaySE(Common.SE_Id.Select);
    }

    void UpdateSelectLineCheck(bool selectOk)
    {
        mIsSelectOk = selectOk;

        // 位置を変更する
        float posY = mTextCheckCancel.transform.position.y;
        // The bar's y comes from the OK label when mIsSelectOk is set, and from the cancel label
        // otherwise.
        if (mIsSelectOk)
        {
            posY = mTextCheckOk.transform.position.y;
        }
        mSelectBarCheck.transform.position = new Vector3(mSelectBarCheck.transform.position.x, posY, mSelectBarCheck.transform.position.z);
    }

    // 詳細の更新
    void UpdateDetaiText()
    {
        // 選択しているコマンドによって実行する処理を分岐
        switch (mSelectLine)
        {
            case Common.WindowSaveLine.Cancel:
                mTextDetail.text = "ゲームを続けます。";
                break;
            case Common.WindowSaveLine.GiveUp:
                mTextDetail.text = "冒険をあきらめて帰還します。\nLvやアイテムは失われます。";     // ゲームをあきらめる
                break;
            // Any other value leaves the previous detail text in place.
            default:
                break;
        }
    }

    // 確認ウィンドウの表示
    void UpdateDisplayCheck(bool display)
    {
        // mTextCheck.enabled doubles as the dialog-open flag that UpdateProcess tests.
        mHideSelect.enabled = display;
        mSelectBarCheck.enabled = display;
        mTextCheck.enabled = display;
        mTextCheckOk.enabled = display;
        mTextCheckCancel.enabled = display;
    }

    //=============================================================
    // 機能
    //=============================================================
    // 冒険をあきらめる
    void Giveup()
    {
        SceneInfo.ChangeScene(Common.SceneId.Title, false);
    }

    //=============================================================
    //
    // 親クラスからのオーバーライド
    //
    //=============================================================

    //=============================================================
    // 表示
    //=============================================================
    public override void DisplayContents()
    {
        DisplayWindowContents();
        InitDisplay();
    }

    //=============================================================
    // 初期処理
    //=============================================================
    public override void InitProcess()
    {
        // ボタンをロック
        ButtonLock();

        // 色の初期化
        InitDisplay();

        // カーソル速度を速くする
        mWaitTime = 100f;
    }

    public override void UpdateProcess()
    {
        InputArrowButtonInfo inputArrowButtonInfo = InputManager.GetInputArrowButtonInfo();
        InputCenterButtonInfo inputCenterButtonInfo = InputManager.GetInputCenterButtonInfo();

        // 方向入力がなければ、カーソル速度を戻しておく
        if (inputArrowButtonInfo == null)
        {
            // カーソルの速度をはやくする
            mWaitTime = 100f;
        }
        else
        {
            // カーソルの速度をゆっくりにしていく
            if (mWaitTime < OptionData.GetCursorWaitTime())
            {
                // The throttle timer runs before the dialog check, so dialog input and list input
                // share it.
                mWaitTime = mWaitTime + Time.deltaTime;
            }
        }

        // チェックダイヤログ中
        if (mTextCheck.enabled)
        {
            // チェック中は、キャンセルボタンでウィンドウを閉じる
            if (InputManager.GetInputCancel())
            {
                // Cancel inside the dialog only closes it; the page stays on the GiveUp line.
                UpdateDisplayCheck(false);

                SoundManager.PlaySE(Common.SE_Id.Cancel);
                return;
            }
            else if (inputCenterButtonInfo != null
                && inputCenterButtonInfo.mActive)
            {
                // The dialog is opened only from GiveUp, and mSelectLine does not change while it
                // is shown, so choosing OK here always gives up.
                if (mIsSelectOk)
                {
                    // コマンドで処理を分ける
                    switch (mSelectLine)
                    {
                        case Common.WindowSaveLine.GiveUp:
                            Giveup();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // 確認ダイヤログを閉じる
                    UpdateDisplayCheck(false);
                    SoundManager.PlaySE(Common.SE_Id.Cancel);
                }
            }

            // Any accepted arrow, in any direction, flips between OK and Cancel. The move sound is
            // played here because UpdateSelectLineCheck plays none.
            if (inputArrowButtonInfo != null
            && mWaitTime >= OptionData.GetCursorWaitTime())
            {
                // カーソル速度用初期化処理
                mWaitTime = 0;

                // カーソルの移動
                UpdateSelectLineCheck(!mIsSelectOk);
                // SE
                SoundManager.PlaySE(Common.SE_Id.Select);
            }
        }
        // 非表示中
        else
        {
            if (InputManager.GetInputCancel())
            {
                // ウィンドウの切り替え処理
                WindowManager.MenuWindowChangeProcessSelect();

                SoundManager.PlaySE(Common.SE_Id.Cancel);
                return;
            }

            // センターボタンの押下
            if (inputCenterButtonInfo != null
                && inputCenterButtonInfo.mActive)
            {
                // コマンドで処理を分ける
                switch (mSelectLine)
                {
                    // Confirming the Cancel line behaves like pressing the cancel button.
                    case Common.WindowSaveLine.Cancel:
                        WindowManager.MenuWindowChangeProcessSelect();
                        SoundManager.PlaySE(Common.SE_Id.Cancel);
                        return;
                    case Common.WindowSaveLine.GiveUp:
                        // 確認ダイヤログの表示
                        InitDisplayCheck();

                        // Opening the dialog does not return, so the arrow check below can still
                        // move the list cursor in the same frame.
                        SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                        break;
                    default:
                        break;
                }
            }

            // The y input is negated, so a positive y steps toward a lower line index.
            if (inputArrowButtonInfo != null
                && mWaitTime >= OptionData.GetCursorWaitTime())
            {
                // カーソル速度用初期化処理
                mWaitTime = 0;

                // カーソルの移動
                UpdateSelectLine(-inputArrowButtonInfo.mDirection.y);
            }
        }
    }
}
