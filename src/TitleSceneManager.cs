/*
 * Runs the title scene: Init sets the starting state once, and UpdateScene is the per-update
 * dispatcher keyed on TitleProcess.mProcess. An open message window takes over updates completely.
 * In the None state, the consumed button id chooses between the menu, the ranking view, and the
 * background touch that leads to name entry or stage select. Each other state hands the update to
 * its own manager.
 */
using UnityEngine;
using static Common;

public static class TitleSceneManager
{
    //初期化のタッチ時に呼び出し
    static void InitTatch()
    {
        // Hides the title menu, ranking and menu buttons before opening the next window.
        SoundManager.PlaySE(SE_Id.WindowOpen);
        T_CommonManager.mTitleMenuManager.HideContents();
        T_CommonManager.mRankingManager.UpdateDisplayRankingButton(false);
        T_MenuManager.UpdateDisplayMenuButton(false);
        // An empty user name sends the player to name entry first; otherwise stage select opens
        // directly.
        if (GameData.mUserName.Length == 0)
        {
            //ユーザ名が未登録の場合
            TitleProcess.SetProcess(TITLE_PROCESS.InputName);
            T_CommonManager.mNameInputWindowManager.DisplayWindow();
        }
        else
        {
            //ユーザー名が登録済みの場合
            TitleProcess.SetProcess(TITLE_PROCESS.StageSelect);
            T_StageSelectManager.Display();
        }
    }
    //初期化　シーン起動時に1度のみ呼び出す
    public static void Init()
    {
        // Resets the state to None so the first updates handle title-menu input.
        TitleProcess.SetProcess(TITLE_PROCESS.None);
        CameraInfo.ResetCameraPos();
        InitDisplayContents();
        T_StageSelectManager.Init();
        T_CommonManager.mStageSelectWindowManager.HideWindow();
        T_CommonManager.mMessageWindowManager.HideWindow();
        SoundManager.PlayBGM(BGM_Id.Title);
    }
    //画面表示の初期化
    public static void InitDisplayContents()
    {
        // Restores the title's idle layout: menu and ranking buttons shown, and the name,
        // clear-data and boss windows hidden.
        T_MenuManager.Init();
        T_CommonManager.mTitleMenuManager.DisplayContents();
        T_CommonManager.mRankingManager.UpdateDisplayRankingButton(true);
        T_CommonManager.mNameInputWindowManager.HideWindow();
        T_CommonManager.mClearDataWindow.HideWindow();
        T_CommonManager.mBossSelectManager.Hide();
    }
    //更新処理
    public static void UpdateScene()
    {
        //ウィンドウ表示中は更新しない
        if (T_CommonManager.mMessageWindowManager.IsActive())
        {
            // While the message window is active, only it updates, and the process switch below is
            // skipped.
            T_CommonManager.mMessageWindowManager.UpdateWindow();
            return;
        }

        //プロセスに応じて処理
        switch (TitleProcess.mProcess)
        {
            case TITLE_PROCESS.None:
            {
                // Reading the id consumes the press, so it is handled once; presses of other
                // buttons are discarded here.
                var inputBtnId = T_InputManager.GetInputButtonId();
                if (inputBtnId == T_BUTTON_ID.Menu)
                {
                    T_MenuManager.OpenMenuWindow();
                }
                else if (inputBtnId == T_BUTTON_ID.Ranking)
                {
                    //ランキングボタンが押された時
                    SoundManager.PlaySE(SE_Id.WindowOpen);
                    // Hides the title contents and menu button and moves to the Ranking state,
                    // which the Ranking case updates from then on.
                    T_CommonManager.mTitleMenuManager.HideContents();
                    T_MenuManager.UpdateDisplayMenuButton(false);
                    TitleProcess.SetProcess(TITLE_PROCESS.Ranking);
                }
                else if (inputBtnId == T_BUTTON_ID.BackGround)
                {
                    //背景がタッチされた時
                    InitTatch();
                }
                break;
            }
            // Each remaining state just forwards the update; any state changes are made by the
            // manager that is called.
            case TITLE_PROCESS.Menu:
                T_MenuManager.UpdateMenu();
            break;
            case TITLE_PROCESS.StageSelect:
                T_StageSelectManager.UpdateStageSelect();
            break;
            case TITLE_PROCESS.StageInfo:
                T_CommonManager.mStageSelectWindowManager.UpdateProcess();
            break;
            case TITLE_PROCESS.Ranking:
                T_CommonManager.mRankingManager.UpdateRanking();
            break;
            case TITLE_PROCESS.InputName:
                T_CommonManager.mNameInputWindowManager.UpdateNameWindow();
            break;
            case TITLE_PROCESS.ClearData:
                T_CommonManager.mClearDataWindow.UpdateWindow();
            break;
            case TITLE_PROCESS.BossSelect:
                T_CommonManager.mBossSelectManager.UpdateProcess();
            break;
        }
    }
}
