/*
 * A direction button that hands presses to InputManager. Pressing stores the button's status and
 * its serialized direction there and dims the image to 0.6 alpha. Releasing the button or leaving
 * it restores full alpha and clears that input. ArrowButtonManager calls SetInfo to assign the
 * status, tint and sprite. A None status makes the button ignore presses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArrowButtonController : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [SerializeField]
    Vector2Int mDirection;
    Common.ButtonStatus mStatus; // このボタンの状況　攻撃可能状態かどうか
    bool mActive = false; //押しているかどうか

    public void SetInfo(Common.ButtonStatus status, Sprite sprite)
    {

        //入力系の次元ボタンにしていされていたらアクティブを解除する
        if(mActive && status != mStatus)
        {
            InputManager.DeleteInputArrowButton();
            //半透明を解除する
            Common.ChangeImageAlpha(GetComponent<Image>(), 1.0f);
        }

        mStatus = status;

        //移動しかできない状態の時は殻非アクティブの色に設定する
        if(mStatus == Common.ButtonStatus.None) {
            GetComponent<Image>().color = Common.ConvertColorCodeToColor(Constant.ColorCodeUI.BUTTON_OFF);
        }
        else
        {
            GetComponent<Image>().color = Color.white;

        }

        //画像情報がなかったら関数を終了する
        if (sprite == null)
        {
            return;
        }

        //画像情報を変更する
        GetComponent<Image>().sprite = sprite;
    }

    public Vector2Int GetDirection()
    {
        return mDirection;
    }

    public Common.ButtonStatus GetStatus()
    {
        return mStatus;
    }

    public void SetActiveSelf(bool active)
    {
        gameObject.SetActive(active);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //ボタンの状態がNoneなら移動しかできない状態なので入力を受け付けない
        if(mStatus == Common.ButtonStatus.None)
        {
            return;
        }

        mActive = true;
        InputManager.SetInputArrowButtonInfo(mStatus, mDirection);
        Common.ChangeImageAlpha(GetComponent<Image>(), 0.6f);

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Alpha is reset only for an accepted press, but stored arrow input is cleared on every
        // release, even after a press that the None status rejected.
        if (mActive)
        {
            Common.ChangeImageAlpha(GetComponent<Image>(), 1.0f);
        }
        mActive = false;
        InputManager.DeleteInputArrowButton();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (mActive)
        {
            Common.ChangeImageAlpha(GetComponent<Image>(), 1.0f);
        }
        mActive = false;
        InputManager.DeleteInputArrowButton();
    }
}
