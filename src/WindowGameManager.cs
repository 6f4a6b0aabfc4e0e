/*
 * Menu pane for game settings: a vertical cursor moves over the WindowGameLine rows, game speed is
 * chosen with a HorizontalSelect, and BGM and SE volumes are set with gauges. UpdateProcess moves
 * the row with up and down and applies left and right to the current row, writing each change to
 * OptionData at once. Cancel applies the speed to character animation, hides the arrows and hands
 * control back to the menu list. InitProcess resets the cursor to the speed row and reloads all
 * three controls from OptionData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class WindowGameManager : MenuWindowBase
{
    [SerializeField]
    private Image       mImageSelectBar;
    
    // ゲーム調整
    [SerializeField]
    private List<RectTransform> mLineRectTransforms = new List<RectTransform>();

    [SerializeField]
    private HorizontalSelect    mSelectGameSpeed;

    [SerializeField]
    private GaugeInfo           mGaugeBGM;

    [SerializeField]
    private GaugeInfo           mGaugeSE;
    /// <summary>
    /// Its numeric value indexes mLineRectTransforms.
    /// </summary>
    private Common.WindowGameLine mSelectLine;

    private static void UpdateGameOption()
    {
        // ゲームオプションの変更を反映する→アニメーションスピードに反映する
        CharacterManager.UpdateAnimationSpeed();
    }

    // 選択バーの位置を更新する
    private void UpdateSelectBarPos()
    {
        // 選択番号を指している場所に置く
        mImageSelectBar.transform.position = new Vector3(mImageSelectBar.transform.position.x, mLineRectTransforms[(int)mSelectLine].position.y, mImageSelectBar.transform.position.z);
    }
    
    // 最初の内容を表示する
    private void InitDisplay()
    {
        // 選択箇所を初期化する
        mSelectLine         = Common.WindowGameLine.GameSpeed;

        // 選択バーの場所を更新する
        UpdateSelectBarPos();

        // ゲームスピードの設定を反映する
        mSelectGameSpeed.InitDisplay(OptionData.mSelectGameSpeed);
        // The arrows stay hidden while the pane is only being displayed; InitProcess shows them
        // again through UpdateDisplayHorizontalSelectIcon.
        mSelectGameSpeed.HideSideIcon();

        // 音量（ゲージを使用する）
        mGaugeBGM.SetBar(OptionData.mVolumeBGM);
        mGaugeSE.SetBar(OptionData.mVolumeSE);
    }

    // 選択行を更新する
    private void UpdateSelectLine(int updateLine)
    {
        // Runs on every accepted arrow step, including purely horizontal ones where updateLine is
        // 0.
        int selectLine = (int)mSelectLine + updateLine;

        // 選択行の値を調整する
        selectLine = Common.IntLoop(selectLine, 0, 3);

        // 選択行を反映する
        mSelectLine = (Common.WindowGameLine)System.Enum.ToObject(typeof(Common.WindowGameLine), selectLine);

        // 左右のアイコンを調整する
        UpdateDisplayHorizontalSelectIcon();

        // 選択バーの場所を更新する
        UpdateSelectBarPos();
    }

    // 横選択のアイコンを更新する（ゲームスピード以外の行なら左右のアイコンを非表示にする）
    private void UpdateDisplayHorizontalSelectIcon()
    {
        // ゲームスピード
        if (mSelectLine == Common.WindowGameLine.GameSpeed)
        {
            // Rerunning InitDisplay on the speed row restores the arrows from the stored option,
            // hiding whichever arrow sits at an end of the list.
            mSelectGameSpeed.InitDisplay(OptionData.mSelectGameSpeed);
        }
        else
        {
            mSelectGameSpeed.HideSideIcon();
        }
    }

    // ゲームのスピード調整
    private void    ProcessGameSpeed(int inputValue)
    {
        // 内容を更新する
        mSelectGameSpeed.UpdateSelectInfo(inputValue);

        // ゲームスピードの値を計算する
        OptionData.UpdateGameSpeed(mSelectGameSpeed.mSelect);
    }

    // BGM
    private void    UpdateVolumeBGM(int inputValue)
    {
        // 内容を更新する
        mGaugeBGM.UpdateBar(inputValue);

        // 音量を設定する
        OptionData.SetVolumeBGM(mGaugeBGM.mValue);

        // 音量を調整する
        SoundManager.SetVolumeBGM();
    }

    // SE
    private void    UpdateVolumeSE(int inputValue)
    {
        // 内容を更新する
        mGaugeSE.UpdateBar(inputValue);

        // 音量を設定する
        OptionData.SetVolumeSE(mGaugeSE.mValue);
    }

    public override void DisplayContents()
    {
        // Shows the pane and loads the current options without taking input.
        DisplayWindowContents();
        InitDisplay();
    }

    public override void InitProcess()
    {
        ButtonLock();
        InitDisplay();
        // Shows the speed arrows again after InitDisplay hid them, because the cursor starts on
        // that row.
        UpdateDisplayHorizontalSelectIcon();
        mWaitTime = 100f;
    }

    public override void UpdateProcess()
    {
        // 矢印の入力情報を取得する
        InputArrowButtonInfo arrowInfo = InputManager.GetInputArrowButtonInfo();

        // 枠選択に戻る
        if (InputManager.GetInputCancel())
        {
            // ゲームオプションの変更を反映する
            UpdateGameOption();

            // 矢印を隠す
            mSelectGameSpeed.HideSideIcon();

            // ウィンドウを選択する状態にする
            WindowManager.MenuWindowChangeProcessSelect();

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

        // 選択肢を動かす
        if (arrowInfo != null && mWaitTime >= OptionData.GetCursorWaitTime())
        {
            // The row moves before the value changes, so a diagonal input edits the row the cursor
            // lands on.
            mWaitTime = 0;

            // 選択行を更新する
            UpdateSelectLine(-arrowInfo.mDirection.y);

            // 右左の入力があるなら
            if (arrowInfo.mDirection.x != 0)
            {
                // ゲームスピード
                if (mSelectLine == Common.WindowGameLine.GameSpeed)
                {
                    // The horizontal direction is passed straight through as a step of -1 or +1.
                    ProcessGameSpeed(arrowInfo.mDirection.x);
                }
                // BGM
                else if (mSelectLine == Common.WindowGameLine.VolumeBGM)
                {
                    UpdateVolumeBGM(arrowInfo.mDirection.x);
                }
                // SE
                else if (mSelectLine == Common.WindowGameLine.VolumeSE)
                {
                    UpdateVolumeSE(arrowInfo.mDirection.x);
                }
            }

            // The select sound plays on every accepted step, whether or not anything changed.
            SoundManager.PlaySE(Common.SE_Id.Select);
        }
    }
}
