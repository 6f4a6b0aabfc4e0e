/*
 * Turns pointer events on one action button into press and release events for InputManager. A
 * press counts only while GameProcess is in Input and the button is neither locked nor already
 * held. Lifting the pointer or sliding it off the button ends the press the same way. mActive and
 * mIsRelease change together, so each accepted press sends exactly one true and one false event.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common;
using UnityEngine.EventSystems;

public class ButtonController : ActionButtonBase
       ,IPointerDownHandler,IPointerUpHandler, IPointerExitHandler
{
    //ボタンの種類
    [SerializeField]
    private ButtonId mButtonId = ButtonId.None;
    //ボタンの通常色
    [SerializeField]
    private Color mColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    //ボタンアクティブ状態
    private bool mActive = false;

    //ボタンのリリース状態
    private bool mIsRelease = true;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // Presses are ignored outside the Input process, but a release still goes through, so a
        // held button can always end its press.
        if (GameProcess.mProcess == GameProcess.Process.Input)
        {
            //リリース状態の時 ボタンロック時は処理を通さない
            if (mIsRelease && !mLock)
            {
                // Any button except Wait calls GameData.UpdateDash(false) before its event is
                // sent.
                if (mButtonId != ButtonId.Wait) GameData.UpdateDash(false);

                //ボタンをアクティブに
                mActive = true;
                // Pressed colour is the normal colour minus 0.5 per channel with full alpha, e.g.
                // (0.8, 0.8, 0.8) gives (0.3, 0.3, 0.3).
                mIsRelease = false;

                //イベント実行
                InputManager.ProcEvent(mButtonId, true);

                //色変更
                GetComponent<Image>().color = new Color(mColor.r - 0.5f, mColor.g - 0.5f, mColor.b - 0.5f, 1.0f);
            }
        }
    }
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        //アクティブ状態の時
        if (mActive)
        {
            //ボタンをアクティブじゃなく 
            mActive = false;
            mIsRelease = true;

            //イベント実行
            InputManager.ProcEvent(mButtonId, false);

            //色変更
            GetComponent<Image>().color = mColor;
        }
    }
    /// <summary>
    /// Sliding off the button ends the press like a release; the mActive guard means an Up after an
    /// Exit, or the reverse, sends only one false event.
    /// </summary>
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        //アクティブ状態の時
        if (mActive)
        {
            //ボタンをアクティブじゃなく
            mActive = false;
            mIsRelease = true;

            //イベント実行
            InputManager.ProcEvent(mButtonId, false);

            //色変更
            GetComponent<Image>().color = mColor;
        }
    }
}
