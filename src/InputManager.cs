/*
 * Buffers button input from UI events until the game loop reads it. Arrow and center presses are
 * kept as info objects. Wait, Ok and Cancel are kept as flags, and Menu, Item, Skill and Sort act
 * at once on the window manager or item box. Center info and the Ok and Cancel flags are cleared
 * when read. Arrow info stays until it is cancelled or deleted, which lets a held direction keep
 * being seen. ProcEvent latches one button at a time, so a second button is ignored until the
 * latched one is released.
 */
using UnityEngine;
using UnityEngine.UI;

public static class InputManager
{
    static InputArrowButtonInfo mInputArrowButtonInfo;  //矢印ボタンの入力内容
    static InputCenterButtonInfo mInputCenterButtonInfo;//真ん中ボタンの入力内容
    /// <summary>
    /// The button latched by ProcEvent; None means no button is held.
    /// </summary>
    static Common.ButtonId mEventButton;                //イベント処理ボタン
    public static bool mIsInputWaitBbutton { get; private set; }
    static bool mIsInputCancelButton;
    static bool mIsInputOkButton;
    /// <summary>
    /// Set by GameSceneManager when a move is accepted and cleared when a move is blocked or the
    /// arrow input is deleted.
    /// </summary>
    public static bool mIsContinueMove { get; private set; }
    //-------------------------------------------------------------------------
    //非公開メソッド
    //-------------------------------------------------------------------------

    static InputManager()
    {
        InputCancell();
        SetContinueMove(false);
        mEventButton = Common.ButtonId.None;
    }

    /// <summary>
    /// 入力をキャンセル
    /// </summary>
    static void InputCancell()
    {
        // Clears arrow, center, Wait and Cancel input; the Ok flag is not reset here and is
        // cleared only by GetInputOk.
        mInputArrowButtonInfo = null;
        mInputCenterButtonInfo = null;
        mIsInputWaitBbutton = false;
        mIsInputCancelButton = false;
    }

    /// <summary>
    /// スキルボタンの処理
    /// </summary>
    static void ProcSkill(bool isPressed)
    {
        if (isPressed)
        {
            // Opens the skill window only when no window is open, and closes it only when the
            // skill window itself is active; in any other window state the press does nothing.
            if (WindowManager.mWindowProcess == Common.WindowProcess.Close)
            {
                WindowManager.OpenSkillWindow();
            }
            else if (WindowManager.mWindowProcess == Common.WindowProcess.UpdateSkillWindow)
            {
                WindowManager.WindowClose();
                SoundManager.PlaySE(Common.SE_Id.Cancel);
            }
        }
    }

    public static void ProcMenu(bool isPressed)
    {
        if (isPressed)
        {
            if (WindowManager.mWindowProcess == Common.WindowProcess.Close)
            {
                WindowManager.OpenMenuWindow();
            }
            else if (WindowManager.mWindowProcess == Common.WindowProcess.UpdateMenuWindow)
            {
                WindowManager.WindowClose();
                SoundManager.PlaySE(Common.SE_Id.Cancel);
            }
        }
    }

    /// <summary>
    /// アイテムボタンの処理
    /// </summary>
    public static void ProcItem(bool isPressed)
    {
        if (isPressed)
        {
            if (WindowManager.mWindowProcess == Common.WindowProcess.Close)
            {
                WindowManager.OpenItemWindow(true, false);
            }
            else if (WindowManager.mWindowProcess == Common.WindowProcess.UpdateItemWindow || WindowManager.mWindowProcess == Common.WindowProcess.UpdateItemDetailWindow)
            {
                WindowManager.WindowClose();
                SoundManager.PlaySE(Common.SE_Id.Cancel);
            }
        }
    }

    /// <summary>
    /// アイテム整理処理
    /// </summary>
    public static void ProcSortButton()
    {
        // Sorting is skipped while a sort is still running and when any window other than the item
        // window is active.
        if (!ItemSortManager.mProcessing)
        {
            if (WindowManager.mWindowProcess == Common.WindowProcess.UpdateItemWindow)
            {
                ItemBox.Sort();
            }
        }
    }

    //-------------------------------------------------------------------------
    //公開メソッド
    //-------------------------------------------------------------------------

    /// <summary>
    /// 入力情報をクリア
    /// </summary>
    public static void InputClear()
    {
        InputCancell();
    }

    /// <summary>
    /// 矢印ボタンの入力情報を返す
    /// </summary>
    public static InputArrowButtonInfo GetInputArrowButtonInfo()
    {
        if (mInputArrowButtonInfo != null)
        {
            return mInputArrowButtonInfo;
        }
        return null;
    }

    /// <summary>
    /// 上下左右ボタンの入力情報を消す
    /// </summary>
    public static void DeleteInputArrowButton()
    {
        mInputArrowButtonInfo = null;
        SetContinueMove(false);
    }

    /// <summary>
    /// 真ん中のボタンの入力情報を返す
    /// </summary>
    public static InputCenterButtonInfo GetInputCenterButtonInfo()
    {
        InputCenterButtonInfo info = null;
        if(mInputCenterButtonInfo != null)
        {
            // Returns a copy and clears the stored info, so each center press is handled only
            // once.
            info = new InputCenterButtonInfo(mInputCenterButtonInfo);
            mInputCenterButtonInfo = null;
        }
        return info;
    }

    /// <summary>
    /// 矢印ボタンの入力情報を与える
    /// </summary>
    public static void SetInputArrowButtonInfo(Common.ButtonStatus status, Vector2Int direction)
    {
        // Arrow input is dropped while a center press is waiting, so the dash toggle is not
        // overwritten before it is read.
        if (mInputCenterButtonInfo == null)
        {
            InputCancell();
            mInputArrowButtonInfo = new InputArrowButtonInfo(status, direction);
        }
    }

    /// <summary>
    /// 真ん中ボタンの入力情報を与える
    /// </summary>
    public static void SetInputCenterButtonInfo(bool active)
    {
        // A center press clears all other pending input first.
        InputCancell();
        mInputCenterButtonInfo = new InputCenterButtonInfo(active);
    }



    /// <summary>
    /// ボタンのイベント処理
    /// </summary>
    public static void ProcEvent(Common.ButtonId id, bool isPressed)
    {
        // Pending input is cleared on every event, press or release, even when the event is then
        // ignored.
        InputCancell();
        if (mEventButton == Common.ButtonId.None)
        {
            // For example, Item is pressed: mEventButton becomes Item and the window opens. Menu
            // is pressed while Item is held: it only clears input. Item is released: the latch
            // goes back to None.
            mEventButton = id;
            if (id == Common.ButtonId.Skill)
            {
                ProcSkill(isPressed);
            }
            else if (id == Common.ButtonId.Item)
            {
                ProcItem(isPressed);
            }
            else if (id == Common.ButtonId.Menu)
            {
                ProcMenu(isPressed);
            }
            else if (id == Common.ButtonId.Wait)
            {
                mIsInputWaitBbutton = true;
            }
            else if (id == Common.ButtonId.Ok)
            {
                mIsInputOkButton = true;
            }
            else if (id == Common.ButtonId.Cancel)
            {
                mIsInputCancelButton = true;
            }
            else if (id == Common.ButtonId.Sort)
            {
                ProcSortButton();
            }
            else
            {
                Debug.LogError("ButtonId 不正 " + id.ToString());
            }
        }
        else
        {
            // Only the release of the latched button clears the latch; releasing any other button
            // changes nothing.
            if (mEventButton == id && !isPressed)
            {
                mEventButton = Common.ButtonId.None;
            }
        }
    }

    /// <summary>
    /// キャンセルが入力されたかどうか
    /// </summary>
    public static bool GetInputCancel()
    {
        // Reading the flag clears it, so one Cancel press is seen by one caller only.
        bool ret = mIsInputCancelButton;
        mIsInputCancelButton = false;
        return ret;
    }

    /// <summary>
    /// Okが入力されたかどうか
    /// </summary>
    public static bool GetInputOk()
    {
        bool ret = mIsInputOkButton;
        mIsInputOkButton = false;
        return ret;
    }

    public static void SetContinueMove(bool flg)
    {
        mIsContinueMove = flg;
    }
}


/// <summary>
/// キーボードの矢印キーの入力情報
/// </summary>
public class InputArrowButtonInfo
{
    /// <summary>
    /// Set only in the constructors, so an instance cannot change after creation.
    /// </summary>
    public Common.ButtonStatus mButtonStatus { get; private set; }
    public Vector2Int mDirection { get; private set; }
    /// <summary>
    /// Copies both values from an existing instance.
    /// </summary>
    public InputArrowButtonInfo(InputArrowButtonInfo info)
    {
        mButtonStatus = info.mButtonStatus;
        mDirection = info.mDirection;
    }
    public InputArrowButtonInfo(Common.ButtonStatus status, Vector2Int direction)
    {
        mButtonStatus = status;
        mDirection = direction;
    }
}

/// <summary>
/// キーボードの真ん中キーの入力情報
/// </summary>
public class InputCenterButtonInfo
{
    public bool mActive { get; private set; }
    public InputCenterButtonInfo(bool active)
    {
        mActive = active;
    }
    public InputCenterButtonInfo(InputCenterButtonInfo info)
    {
        mActive = info.mActive;
    }
}
