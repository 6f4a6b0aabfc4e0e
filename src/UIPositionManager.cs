/*
 * Lays out UI panels relative to the screen and canvas. On Android, the UI background and fade
 * panels are sized to the screen width and half its height and placed below and above their
 * anchor. On every platform, the stairs, item, item detail, menu, skill and floor text windows are
 * placed at a Y of a quarter of the canvas height, with small fixed offsets. Every object is found
 * by name, so each name must exist in the scene.
 */
using UnityEngine;

public class UIPositionManager : MonoBehaviour
{
    // 画面サイズによりUIの配置を調整する
    public void InitUIPosition(RuntimePlatform platform)
    {
        const float                             StairsWindowOffsetY = 200f;

        // モバイルならUIの背景を調整する
        if (platform == RuntimePlatform.Android)
        {
            GameObject uiBackGround     = GameObject.Find("UI BackGround");
            GameObject fadeOut          = GameObject.Find("FadeOut");
            // The height is halved with integer division before conversion, so a 1080 by 2400
            // resolution gives (1080, 1200).
            Vector2 halfScreenSize      = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height / 2);

            uiBackGround.GetComponent<RectTransform>().sizeDelta            = halfScreenSize;
            fadeOut.GetComponent<RectTransform>().sizeDelta                 = halfScreenSize;
            // The background is moved down by half its own height, to y -600 for a height of 1200.
            // The fade panel goes to +600, using the background's height, which was set to the
            // same size.
            uiBackGround.GetComponent<RectTransform>().anchoredPosition     = new Vector2(0, -uiBackGround.GetComponent<RectTransform>().sizeDelta.y / 2f);
            fadeOut.GetComponent<RectTransform>().anchoredPosition          = new Vector2(0, uiBackGround.GetComponent<RectTransform>().sizeDelta.y / 2f);
        }

        // UI詳細情報ウィンドウの座標を更新する
        Canvas canvas               = GameObject.Find("Canvas").GetComponent<Canvas>();
        // A canvas 1600 units high gives a Y of 400.
        Vector2 uiDetailWindowPos   = new Vector2(0, canvas.GetComponent<RectTransform>().rect.height / 4f);
        Vector2 stairsWindowPos     = uiDetailWindowPos;
        // With that base Y of 400, the stairs window goes to 600 and, below, the item window goes
        // to 365.
        stairsWindowPos.y           += StairsWindowOffsetY;

        GameObject stairsWindow     = GameObject.Find("StairsWindow");
        GameObject itemWindow       = GameObject.Find("ItemWindow");
        GameObject itemDetailWindow = GameObject.Find("ItemDetailWindow");
        GameObject menuWindow       = GameObject.Find("MenuWindow");
        GameObject skillWindow      = GameObject.Find("SkillWindow");
        GameObject floorText        = GameObject.Find("DungeonFloorText");
        stairsWindow.GetComponent<RectTransform>().anchoredPosition     = stairsWindowPos;

        const float                             TextWindowPosYDifference = 35f;

        itemWindow.GetComponent<RectTransform>().anchoredPosition       = new Vector2(uiDetailWindowPos.x, uiDetailWindowPos.y - TextWindowPosYDifference);
        itemDetailWindow.GetComponent<RectTransform>().anchoredPosition = uiDetailWindowPos;
        menuWindow.GetComponent<RectTransform>().anchoredPosition       = uiDetailWindowPos;
        skillWindow.GetComponent<RectTransform>().anchoredPosition      = uiDetailWindowPos;
        floorText.GetComponent<RectTransform>().anchoredPosition        = uiDetailWindowPos;
    }
}
