/*
 * Forwards a press on the result button to CommonManager.mResultManager.InputResultButton at most
 * once per press: mActive latches on pointer down and is cleared when the pointer is released or
 * leaves, letting the next press through.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResultButtonController : MonoBehaviour , IPointerDownHandler , IPointerUpHandler, IPointerExitHandler
{
    private bool mActive = false;

    private void ButtonActioveEnd()
    {
        mActive = false;
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if(!mActive)
        {
            mActive = true;
            CommonManager.mResultManager.InputResultButton();
        }
    }
    
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if(mActive)
        {
            ButtonActioveEnd();
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (mActive)
        {
            ButtonActioveEnd();
        }
    }
}
