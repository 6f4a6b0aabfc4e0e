/*
 * Base press handling for title-screen buttons. Pointer down records the button id in
 * T_InputManager and dims the image. Releasing the pointer, or moving it off the button, resets
 * input and restores full opacity. mActive makes sure each press is ended once and that a second
 * pointer down during a press is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// タイトルシーンボタン処理
/// </summary>
public class T_ButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>ボタン種類</summary>
    [SerializeField] Common.T_BUTTON_ID mButtonId;

    /// <summary>ボタン画像</summary>
    [SerializeField] private Image mImage;
    
    /// <summary>動作中</summary>
    private bool mActive = false;

    /// <summary>
    /// ボタン押下処理完了
    /// </summary>
    private void ButtonActioveEnd()
    {
        // Clears the press flag and the shared input state, so a held button stops reporting its
        // id.
        mActive = false;
        T_InputManager.ResetInput();

        if (mImage != null)
        {
            // Checks the serialized mImage for null, but sets the alpha on this object's own
            // Image.
            Common.ChangeImageAlpha(GetComponent<Image>(), 1.0f);
        }
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    protected void OnDown()
    {
        mActive = true;
        // Sends this button's id to T_InputManager, where the title managers read it with
        // GetInputButtonId.
        T_InputManager.InputButton(mButtonId);

        if (mImage != null)
        {
            // Dims the image to 60% opacity while pressed.
            Common.ChangeImageAlpha(GetComponent<Image>(), 0.6f);
        }
    }

    /// <summary>
    /// ボタンID設定
    /// </summary>
    /// <param name="buttonId">ボタンID</param>
    protected void SetButtonId(Common.T_BUTTON_ID buttonId)
    {
        mButtonId = buttonId;
    }

    /// <summary>
    /// ボタン処理が動いていたら上書き
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // A second pointer down during a press is ignored, so the id is reported only once.
        if (!mActive)
        {
            OnDown();
        }
    }

    /// <summary>
    /// 動いている処理終了
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (mActive)
        {
            ButtonActioveEnd();
        }
    }

    /// <summary>
    /// ボタン処理が動いていたら終了にする
    /// </summary>
    /// <param name="eventData"></param>
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        // Dragging off the button ends the press, just like releasing it.
        if(mActive)
        {
            ButtonActioveEnd();
        }
    }
}
