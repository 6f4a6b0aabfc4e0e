using UnityEngine;

/// <summary>
/// ウィンドウ基本クラス
/// </summary>
public class T_WindowBase : MonoBehaviour
{
    /// <summary>ウィンドウオブジェクト</summary>
    [SerializeField] GameObject mWindowObject;

    /// <summary>オブジェクト配置座標（画面外: y -8000）</summary>
    private Vector2 mAnchoredPosOrigin;

    /// <summary>
    /// ウィンドウ表示
    /// </summary>
    public void DisplayWindow()
    {
        mWindowObject.GetComponent<RectTransform>().anchoredPosition = mAnchoredPosOrigin;
    }

    /// <summary>
    /// ウィンドウ非表示
    /// </summary>
    public void HideWindow()
    {
        // Hiding moves the window to y -8000, off screen, instead of deactivating it, so its
        // scripts and children stay active.
        mWindowObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -8000);
    }
}
