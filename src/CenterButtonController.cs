/*
 * The center button: each press sends InputManager a true flag, and ArrowButtonManager swaps its
 * sprite through UpdateButtonImage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CenterButtonController : MonoBehaviour, IPointerDownHandler
{
    //クリックされたときの処理
    public void OnPointerDown(PointerEventData eventData)
    {
        //クリックされたことを知らせるがバーなので引数は何でもいい
        InputManager.SetInputCenterButtonInfo(true);
    }

    public void UpdateButtonImage(Sprite sprite)
    {
        GetComponent<Image>().sprite = sprite;
    }
}
