/*
 * Options menu page: vertical input moves the cursor over the option lines, and horizontal input
 * changes the setting on the selected line. Three GaugeInfo bars set the red, green and blue of
 * the window color, which is written to OptionData and applied to the backgrounds at once. Three
 * HorizontalSelect controls write cursor speed, map background and equipment-info display to
 * OptionData. DisplayContents and InitProcess both run InitDisplay, which reloads every control
 * from OptionData. A select control's side icons are hidden whenever its line is not selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowOptionManager : MenuWindowBase
{
    // ラインデータと選択バー
    [SerializeField]
    List<RectTransform> mLineRectTransforms = new List<RectTransform>();   // ライン位置　[Common.WindowOptionLine]
    [SerializeField]
    Image mImageSelectBar;

    // 色ステータス
    [SerializeField]
    Image mOptionWindowBackGround;  // ウィンドウの背景色
    [SerializeField]
    Image mSelectWindowBackGround;  // ウィンドウの背景色
    [SerializeField]
    Image mImgHideContentWindow;    // 裏に隠れるもの
    [SerializeField]
    GaugeInfo mBarR;
    [SerializeField]
    GaugeInfo mBarG;
    [SerializeField]
    GaugeInfo mBarB;

    // カーソル速度
    [SerializeField]
    HorizontalSelect mSelectCursorSpeed;

    // マップBG
    [SerializeField]
    HorizontalSelect mSelectMapBackGround;

    // 装備説明
    [SerializeField]
    HorizontalSelect mSelectEquipInfo;    // 装備説明の位置選択

    // 状態
    Common.WindowOptionLine mSelectLine;   // 選択している項目

    //=============================================================
    // UI更新
    //=============================================================
    void UpdateWindowColor()
    {
        // ステータスの変更
        OptionData.SetWindowColor(mBarR.mValue, mBarG.mValue, mBarB.mValue);

        // The gauge values are written to OptionData and the color is read back from it, so the
        // windows show what OptionData returns.
        Color setColor = OptionData.GetWindowColor();

        // ウィンドウの色の変更
        mOptionWindowBackGround.color = setColor;
        mSelectWindowBackGround.color = setColor;
        // The hidden-content image keeps its own alpha; the two main backgrounds take the full
        // color read above.
        mImgHideContentWindow.color = OptionData.GetWindowColor(mImgHideContentWindow.color.a);
    }

    // 選択しているバーの位置の更新
    void UpdateSelectBarPos()
    {
        mImageSelectBar.transform.position = new Vector3(mImageSelectBar.transform.position.x, mLineRectTransforms[(int)mSelectLine].position.y, mImageSelectBar.transform.position.z);
    }

    // 選択ラインの更新（変更）
    void UpdateSelectLine(int updateLine)
    {
        int newLine = (int)mSelectLine + updateLine;

        // 範囲制限
        newLine = Common.IntLoop(newLine, 0, 6);

        // 対象ラインの更新
        mSelectLine = (Common.WindowOptionLine)(System.Enum.ToObject(typeof(Common.WindowOptionLine), newLine));

        // カーソル速度
        if (mSelectLine == Common.WindowOptionLine.CursorSpeed)
        {
            // Each select control is redrawn from OptionData when its line becomes selected, and
            // has its side icons hidden otherwise.
            mSelectCursorSpeed.InitDisplay(OptionData.mSelectCursorSpeed);
        }
        else
        {
            mSelectCursorSpeed.HideSideIcon();
        }

        // マップBG
        if (mSelectLine == Common.WindowOptionLine.MapBG)
        {
            mSelectMapBackGround.InitDisplay(OptionData.mselectMapBackGround);
        }
        else
        {
            mSelectMapBackGround.HideSideIcon();
        }

        // 装備説明
        if (mSelectLine == Common.WindowOptionLine.EquipInfo)
        {
            mSelectEquipInfo.InitDisplay(OptionData.mIsDisplayEquipInfo);
        }
        else
        {
            mSelectEquipInfo.HideSideIcon();
        }

        // 選択バーを移動
        UpdateSelectBarPos();

        // UpdateSelectLine runs on every accepted arrow input, even when y is 0, so this sound
        // plays for horizontal presses too.
        SoundManager.PlaySE(Common.SE_Id.Select);
    }

    // 選択オプション（色）の更新
    void ProcessWindowColor(int inputValue)
    {
        // The x input is added to the selected channel as a change, the gauge clamps it, and the
        // window color is reapplied after each step.
        switch (mSelectLine)
        {
            case Common.WindowOptionLine.ColorR:
                mBarR.UpdateBar(inputValue);
                break;
            case Common.WindowOptionLine.ColorG:
                mBarG.UpdateBar(inputValue);
                break;
            case Common.WindowOptionLine.ColorB:
                mBarB.UpdateBar(inputValue);
                break;
            default:
                break;
        }

        // ウィンドウの色を変更
        UpdateWindowColor();
    }

    // 選択オプション（カーソル速度）の更新
    void ProcessCursorSpeed(int inputValue)
    {
        // The control applies the step first, and its resulting mSelect is the value stored.
        mSelectCursorSpeed.UpdateSelectInfo(inputValue);
        OptionData.UpdateCursorSpeed(mSelectCursorSpeed.mSelect);

        SoundManager.PlaySE(Common.SE_Id.Select);
    }

    // 選択オプション（マップBG）の更新
    void ProcessMapGB(int inputValue)
    {
        mSelectMapBackGround.UpdateSelectInfo(inputValue);
        OptionData.UpdateMapBackGround(mSelectMapBackGround.mSelect);
        // MapManager is told at once, so the map background alpha follows the new setting while
        // the menu is open.
        MapManager.UpdateBackGroundAlpha();

        SoundManager.PlaySE(Common.SE_Id.Select);
    }

    // 選択オプション（装備説明）の更新
    void ProcessDisplayEquip(int inputValue)
    {
        mSelectEquipInfo.UpdateSelectInfo(inputValue);
        OptionData.UpdateEquipDisplay(mSelectEquipInfo.mSelect);

        SoundManager.PlaySE(Common.SE_Id.Select);
    }

    //=============================================================
    // 表示
    //=============================================================
    void InitDisplay()
    {
        // SetBar assigns the stored channel values directly, replacing whatever the gauges held
        // from an earlier opening.
        mBarR.SetBar(OptionData.mWindowColorR);
        mBarG.SetBar(OptionData.mWindowColorG);
        mBarB.SetBar(OptionData.mWindowColorB);

        mSelectLine = Common.WindowOptionLine.ColorR;
        UpdateSelectBarPos();

        // Each control is drawn from OptionData and then has its side icons hidden, because the
        // cursor starts on a color line.
        mSelectCursorSpeed.InitDisplay(OptionData.mSelectCursorSpeed);
        mSelectCursorSpeed.HideSideIcon();

        mSelectMapBackGround.InitDisplay(OptionData.mselectMapBackGround);
        mSelectMapBackGround.HideSideIcon();

        mSelectEquipInfo.InitDisplay(OptionData.mIsDisplayEquipInfo);
        mSelectEquipInfo.HideSideIcon();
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

    //=============================================================
    // ウィンドウ更新処理
    //=============================================================
    public override void UpdateProcess()
    {
        InputArrowButtonInfo inputArrowButtonInfo = InputManager.GetInputArrowButtonInfo();

        // キャンセルの押下
        if (InputManager.GetInputCancel())
        {
            // Cancel hands control back to the menu's select process and hides every side icon so
            // none stay on screen.
            WindowManager.MenuWindowChangeProcessSelect();
            mSelectCursorSpeed.HideSideIcon();
            mSelectMapBackGround.HideSideIcon();
            mSelectEquipInfo.HideSideIcon();

            SoundManager.PlaySE(Common.SE_Id.Cancel);
            return;
        }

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
                // Same throttle as the other menu windows: time accumulates while an arrow is
                // held, and a release sets 100 so the next press acts immediately if the wait time
                // is below that.
                mWaitTime = mWaitTime + Time.deltaTime;
            }
        }

        // The line changes first, and the horizontal part then acts on the line now selected, so a
        // diagonal input edits the new line.
        if (inputArrowButtonInfo != null
            && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            // カーソル速度用初期化処理
            mWaitTime = 0;

            // カーソルの移動
            UpdateSelectLine(-inputArrowButtonInfo.mDirection.y);

            // 方向入力の押下
            if (inputArrowButtonInfo.mDirection.x != 0)
            {
                switch (mSelectLine)
                {
                    case Common.WindowOptionLine.ColorR:    // 色調整
                    case Common.WindowOptionLine.ColorG:
                    case Common.WindowOptionLine.ColorB:
                        // The three color lines share one handler, which picks the gauge from
                        // mSelectLine.
                        ProcessWindowColor(inputArrowButtonInfo.mDirection.x);
                        break;
                    case Common.WindowOptionLine.CursorSpeed:
                        ProcessCursorSpeed(inputArrowButtonInfo.mDirection.x);
                        break;
                    case Common.WindowOptionLine.MapBG:
                        ProcessMapGB(inputArrowButtonInfo.mDirection.x);
                        break;
                    case Common.WindowOptionLine.EquipInfo:
                        ProcessDisplayEquip(inputArrowButtonInfo.mDirection.x);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
