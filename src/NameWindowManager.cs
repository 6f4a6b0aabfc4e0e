/*
 * Name-entry window for the title screen. DisplayWindow tints the background and clears the field,
 * and InputChange shows the OK button only while the field has text. When the OK input fires with
 * a non-empty name, UpdateNameWindow stores the name, saves, and returns the title to its normal
 * display.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NameWindowManager : T_WindowBase
{
    [SerializeField]
    InputField mInputField;
    [SerializeField]
    Image mImgWindowBG;
    [SerializeField]
    Image mButtonOk;

    public void DisplayWindow()
    {
        mImgWindowBG.color = OptionData.GetWindowColor();
        mInputField.text = "";

        base.DisplayWindow();
    }

    public void UpdateNameWindow()
    {
        if (T_InputManager.GetInputButton(Common.T_BUTTON_ID.NameOk))
        {
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);

            // The open sound above plays even when the field is empty; nothing else happens in
            // that case.
            if (mInputField.text.Length > 0)
            {
                // 名前を記録
                GameData.SetUserName(mInputField.text);

                // 初回セーブ
                SaveManager.Save(Common.SaveId.Common);

                // Display変える
                TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
                TitleSceneManager.InitDisplayContents();
            }
        }
    }

    public void InputChange()
    {
        mButtonOk.gameObject.SetActive(mInputField.text.Length > 0);
    }
}
