/*
 * Info window shown after picking a dungeon on the title screen. Init reads the selected dungeon
 * from T_InputManager, fills in its name, floor count and clear condition, and sizes the window:
 * shorter for the tutorial, which has no help button. It then shows the window. UpdateProcess
 * handles three inputs. GameStart fixes the dungeon and loads the game scene. HelpMode flips the
 * global help flag and redraws the help rows. A background tap returns to the stage list.
 * UpdateHelpMode re-reads GameData.mHelpMode each time, so the text always follows the stored
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ選択時の情報ウィンドウ
/// </summary>
public class StageSelectWindowManager : T_WindowBase
{
    /// <summary>ウィンドウ背景</summary>
    [SerializeField] Image mBackGoundWindow;

    /// <summary>ダンジョン名</summary>
    [SerializeField] Text mTextDungeonName;

    /// <summary>クリア条件</summary>
    [SerializeField] Text mTextClearInfo;

    /// <summary>フロア数</summary>
    [SerializeField] Text mTextFloor;

    /// <summary>お助けボタンオブジェクト</summary>
    [SerializeField] GameObject mHelpButton;

    /// <summary>
    /// Groups the help-mode fields under one heading in the inspector.
    /// </summary>
    [Header("お助け機能")]
    /// <summary>お助け機能有効フラグ</summary>
    [SerializeField] Text mTextHelpModeValue;
    /// <summary>
    /// Indexes 0 and 1 are used, so both lists need at least two entries.
    /// </summary>
    [SerializeField] List<Image> mIconHelp;
    [SerializeField] List<Text> mTextHelp;

    /// <summary>お助け機能ONOFFスイッチボタン</summary>
    [SerializeField] Text mTextHelpButton;

    /// <summary>ダンジョンID</summary>
    Common.DungeonId mDungeonId;

    /// <summary>
    /// お助け機能更新
    /// </summary>
    private void UpdateHelpMode()
    {
        // Checks the dungeon currently selected in T_InputManager, not mDungeonId. The tutorial
        // always shows OFF, whatever the stored flag says.
        if ((T_InputManager.mSelectedDungeonId != Common.DungeonId.Tutorial) && GameData.mHelpMode)
        {
            // The ON label states the score penalty percent, taken from
            // Constant.Score.DeclineHelpMode.
            mTextHelpModeValue.text = 
                "<color='#00EE00'>ON（スコアが" + Constant.Score.DeclineHelpMode + "％減少します）</color>";
            mIconHelp[0].enabled = true;
            mTextHelp[0].text = "　　リベンジハーブ";
            mIconHelp[1].enabled = true;
            mTextHelp[1].enabled = true;
            mTextHelpButton.text = "お助け機能：<color='#00EE00'>ON</color> ";
        }
        else
        {
            mTextHelpModeValue.text = "OFF";
            mIconHelp[0].enabled = false;
            // Row 0 keeps its Text enabled and shows "なし" when off, while row 1 is hidden
            // outright.
            mTextHelp[0].text = "なし";
            mIconHelp[1].enabled = false;
            mTextHelp[1].enabled = false;
            mTextHelpButton.text = "お助け機能：OFF";
        }
    }

    /// <summary>
    /// ウィンドウ情報設定
    /// </summary>
    public void Init()
    {
        // The id is copied here so UpdateProcess starts the dungeon that was selected when the
        // window opened.
        mDungeonId = T_InputManager.mSelectedDungeonId;

        DungeonData dungeonData = DataBaseManager.mDungeonDataBase.GetDungeonData(mDungeonId);
        if (dungeonData != null)
        {
            mTextDungeonName.text = dungeonData.GetDungeonName();
            // Shown as one less than GetFloorMax: a value of 11 is shown as "10F".
            mTextFloor.text = (dungeonData.GetFloorMax() - 1) + "F";
            // The clear condition value is used as the key into Common.mClearConditionText.
            mTextClearInfo.text = Common.mClearConditionText[dungeonData.GetClearCondition()];
        }
        else
        {
            Debug.LogError("ダンジョン情報 null");
        }

        // チュートリアルの時は非表示
        if (mDungeonId == Common.DungeonId.Tutorial)
        {
            mHelpButton.SetActive(false);
            // Without the help button the window is 650 high, against 850 when the button is
            // shown.
            mBackGoundWindow.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 650);
        }
        else
        {
            mHelpButton.SetActive(true);
            mBackGoundWindow.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 850);
        }

        // Must run after mHelpButton is set, so the help rows match the dungeon type.
        UpdateHelpMode();


        Color color = OptionData.GetWindowColor();
        mBackGoundWindow.color = color;

        // Shown last, after all text and sizes are in place.
        DisplayWindow();
    }

    /// <summary>
    /// 処理進行
    /// </summary>
    public void UpdateProcess()
    {
        Common.T_BUTTON_ID id = T_InputManager.GetInputButtonId();
        if (id == Common.T_BUTTON_ID.GameStart)
        {
            // ダンジョン開始
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
            // Passes true together with the stored id; the window is then hidden before the scene
            // change.
            GameData.DecideDungeon(mDungeonId, true);
            HideWindow();
            SceneInfo.ChangeScene(Common.SceneId.Game, false);
        }
        else if (id == Common.T_BUTTON_ID.HelpMode)
        {
            // お助け機能の切り替え
            GameData.UpdateHelpMode(!GameData.mHelpMode);
            SoundManager.PlaySE(Common.SE_Id.Select);
            // Redraws the rows straight away so the new ON/OFF state shows in the same frame.
            UpdateHelpMode();
        }
        else if (id == Common.T_BUTTON_ID.BackGround)
        {
            // 画面クリックで戻る
            SoundManager.PlaySE(Common.SE_Id.Cancel);
            // Sets the process back to StageSelect and rebuilds the stage buttons before hiding
            // this window.
            TitleProcess.SetProcess(Common.TITLE_PROCESS.StageSelect);
            T_StageSelectManager.Display();
            HideWindow();
        }
    }
}
