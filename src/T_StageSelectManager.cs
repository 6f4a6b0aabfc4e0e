/*
 * Static stage-list logic for the title screen. Display replaces any stage buttons with one per
 * dungeon, in database order. UpdateStageSelect sends a StageSelect press either to boss selection
 * or to the stage info window, depending on the dungeon id the button recorded. A background tap
 * returns to the plain title screen. The stage buttons are removed on both paths.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タイトルシーンステージ選択
/// </summary>
public static class T_StageSelectManager
{
    /// <summary>ステージ選択ボタン</summary>
    static GameObject mStageSelect;

    /// <summary>
    /// ステージ選択初期化
    /// </summary>
    public static void Init()
    {
        // 初回起動時にオブジェクト取得
        if (mStageSelect == null)
        {
            // Looked up by name only while the cached reference is null.
            mStageSelect = GameObject.Find("StageSelectButtons");
        }
    }

    /// <summary>
    /// ステージ選択の情報画面への移動
    /// </summary>
    public static void UpdateStageSelect()
    {
        // 入力処理取得
        Common.T_BUTTON_ID id = T_InputManager.GetInputButtonId();

        if (id == Common.T_BUTTON_ID.StageSelect)
        {
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
            // The boss-select entry appears as a dungeon id, but it opens the boss manager instead
            // of the info window.
            if (T_InputManager.mSelectedDungeonId == Common.DungeonId.BossSelect)
            {
                TitleProcess.SetProcess(Common.TITLE_PROCESS.BossSelect);
                T_CommonManager.mBossSelectManager.Init();
            }
            else
            {
                // The info window reads mSelectedDungeonId, which the stage button stored on
                // pointer down.
                T_CommonManager.mStageSelectWindowManager.Init();
                TitleProcess.SetProcess(Common.TITLE_PROCESS.StageInfo);
            }
            // The buttons are removed after the next screen is opened; the info window can rebuild
            // them with Display.
            ClearObjects();
        }
        else if (id == Common.T_BUTTON_ID.BackGround)
        {
            // 画面クリックで戻る
            SoundManager.PlaySE(Common.SE_Id.Cancel);
            TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
            TitleSceneManager.InitDisplayContents();
            ClearObjects();
        }
    }

    /// <summary>
    /// ステージ選択リスト表示
    /// </summary>
    public static void Display()
    {
        // Existing buttons are deleted first, so repeated calls do not stack duplicates.
        CommonManager.mObjectManager.DeleteButtonStageSelect();

        List<Common.DungeonId> dungeonIds = DataBaseManager.mDungeonDataBase.GetDungeonOrder();
        // Buttons go upward from y 100 in steps of 210, so three dungeons sit at 100, 310 and 520,
        // and the first in the order is lowest.
        Vector2Int pos = new Vector2Int(0, 100);
        for (int i = 0; i < dungeonIds.Count; i++)
        {
            var stageButton = CommonManager.mObjectManager.GetButtonStageSelect();
            stageButton.Init(dungeonIds[i]);
            stageButton.GetComponent<RectTransform>().anchoredPosition = pos;
            pos.y += 210;
        }
    }

    static void ClearObjects()
    {
        CommonManager.mObjectManager.DeleteButtonStageSelect();
    }
}
