/*
 * Base class for the menu's content panes. A pane is shown by setting its window's anchored
 * position to (0, 0) and hidden by moving it to y -8000 instead of deactivating it. Subclasses
 * override DisplayContents, InitProcess and UpdateProcess, which MenuWindowManager calls when a
 * pane is shown, when it is entered and on each frame while it has control.
 */
using UnityEngine;

public class MenuWindowBase : WindowBase
{
    [SerializeField]
    private GameObject      mWindow;

    //---------------------------------------------------
    // 派生クラスで使用
    //---------------------------------------------------
    protected      float    mWaitTime;

    //---------------------------------------------------
    // 派生クラスで使用「する」
    //---------------------------------------------------
    protected void DisplayWindowContents()
    {
        mWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    //---------------------------------------------------
    // 派生クラスで使用「しない」
    //---------------------------------------------------
    // 内容を表示
    public virtual void DisplayContents() { }

    public void HideContents()
    {
        // Moving the pane off-screen leaves its GameObject active.
        mWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -8000f);
    }

    // 内容を操作する
    public virtual void     InitProcess()   { }
    public virtual void     UpdateProcess() { }
}
