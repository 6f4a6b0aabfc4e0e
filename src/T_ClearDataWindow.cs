/*
 * Confirmation window for erasing save data. On ClearData it hides the window, deletes the save
 * folder, clears the user name, resets the options and shows a two-second message. On Cancel it
 * only hides the window. Both paths set the title process to None.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// データクリアウィンドウ
/// </summary>
public class T_ClearDataWindow : T_WindowBase
{
    /// <summary>
    /// データ削除のウィンドウ
    /// </summary>
    public void UpdateWindow()
    {
        // Hiding goes through T_CommonManager's shared instance rather than this object.
        var id = T_InputManager.GetInputButtonId();

        if (id == Common.T_BUTTON_ID.ClearData)
        {
            // データ削除実行
            T_CommonManager.mClearDataWindow.HideWindow();
            TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
            // The save folder is deleted first, then the in-memory name and options are reset to
            // match.
            SaveManager.DeleteSaveFolder();
            GameData.SetUserName("");
            OptionData.Reset();
            T_CommonManager.mMessageWindowManager.DisplayMessage("データを削除しました。", 2.0f);
        }
        else if (id == Common.T_BUTTON_ID.Cancel)
        {
            // データ削除中止
            T_CommonManager.mClearDataWindow.HideWindow();
            TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
            SoundManager.PlaySE(Common.SE_Id.Cancel);
        }
    }
}
