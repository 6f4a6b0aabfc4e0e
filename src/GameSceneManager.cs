/*
 * Runs the game scene: it builds floors, runs the dungeon turn loop and routes player input. Init
 * runs once at game start: it resets the windows, log and buttons, calls GameData.Init, and builds
 * the first floor with CreateFloor(true). Each UpdateScene call either moves to a new floor or,
 * when no fade is running, advances the state machine in UpdateDungeonProcess. That state machine
 * switches on GameProcess.mProcess. During Input it routes to tutorial text, dashing or
 * InputProcess. InputProcess in turn hands input to open windows, DirectionManager or player
 * actions.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GameSceneManager
{
    //--------------void---------------------------------------------------------------------------

    /// <summary>
    /// シーン作成
    /// </summary>
    static void CreateFloor(bool initGame = false)
    {

        // The tutorial dungeon uses its own generation and reset calls, but the map is registered
        // in the same order as in normal floors: icons are reset first, the map is registered
        // last.
        if (GameData.mDungeonId == Common.DungeonId.Tutorial)
        {
            //初期化
            MapManager.ResetMapIcon();
            //チュートリアルステージ作成
            DungeonSquareManager.GenerateTutorialDungeon();
            // initGame is passed through so the character reset can tell the first floor of a game
            // apart from later floors.
            CharacterManager.ResetTutorial(initGame);

            ItemObjectManager.ResetItemTutorial();
            //マップ登録
            MapManager.ResetMap();

            //チュートリアル表示
            if (GameData.mFloor == 0)
            {
                WindowManager.mTutorialWindowManager.SetText(Common.TutorialId.Start);
            }
            else if (GameData.mFloor == 1)
            {
                WindowManager.mTutorialWindowManager.SetText(Common.TutorialId.Enemy);
            }
            else if (GameData.mFloor == 2)
            {
                WindowManager.mTutorialWindowManager.SetText(Common.TutorialId.Item);
            }
            else if (GameData.mFloor == 3)
            {
                WindowManager.mTutorialWindowManager.SetText(Common.TutorialId.Trap);
            }
        }
        else
        {
            //初期化
            MapManager.ResetMapIcon();
            //通常ステージ作成
            DungeonSquareManager.GenerateDungeon();
            CharacterManager.Reset(initGame);
            ItemObjectManager.ResetItem();
            //マップ登録
            MapManager.ResetMap();

            // Input is the default start of a normal floor; the boss check below may then replace
            // it.
            GameProcess.SetProcess(GameProcess.Process.Input);

            // Both conditions must hold. For example, a last floor whose clear condition is not
            // DefeatTheBoss starts straight in Input.
            if (GameData.IsLastFloor() && GameData.mDungeonData.GetClearCondition() == Common.ClearCondition.DefeatTheBoss)
            {
                GameProcess.SetProcess(GameProcess.Process.BossEffect);
            }

            // Shows the Trial tutorial text on floor 6 of a normal dungeon, whatever the dungeon
            // is.
            if(GameData.mFloor == 6)
            {
                WindowManager.mTutorialWindowManager.SetText(Common.TutorialId.Trial);
            }

        }
    }

    /// <summary>
    /// フロア更新
    /// </summary>
    static void UpdateFloor()
    {
        // GameData.UpdateFloor may end the game; a new floor is built only while the game flag is
        // still Game.
        GameData.UpdateFloor();
        if (GameData.mGameFlg == GameData.GameFlg.Game)
        {
            // The process is set to Input before the floor is built, so CreateFloor can still
            // change it to BossEffect.
            GameProcess.SetProcess(GameProcess.Process.Input);
            //シーンに遷移
            CreateFloor();
        }
        // Runs even when the game has ended, so the arrow images always match the latest state.
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
    }

    /// <summary>
    /// ダンジョン内プロセス更新
    /// </summary>
    static void UpdateDungeonProcess()
    {
        // Only one branch runs per call; each branch handles a single value of
        // GameProcess.mProcess.
        if (GameProcess.mProcess == GameProcess.Process.Update)
        {
            CharacterManager.UpdateAction();
        }
        else if(GameProcess.mProcess == GameProcess.Process.Input)
        {
            // A tutorial text that is still showing takes priority over dashing and over normal
            // input.
            if (WindowManager.mTutorialWindowManager.mIsText)
            {
                //テキスト更新
                WindowManager.mTutorialWindowManager.UpdateDisplayText();
            }
            else if (GameData.mIsDashMove)
            {
                DashProcess();
            }
            else
            {
                InputProcess();
            }
        }
        else if(GameProcess.mProcess == GameProcess.Process.TurnEnd)
        {
            // The arrow images are refreshed after TurnEnd, so they match the state at the end of
            // the turn.
            CharacterManager.TurnEnd();
            CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
            if (GameData.mGameFlg == GameData.GameFlg.Game)
            {
                if(GameData.mDungeonId == Common.DungeonId.Tutorial)
                {
                    // In the tutorial, a pending tutorial id returns before the process is set to
                    // Input, and its text is shown first.
                    Common.TutorialId id = DataBaseManager.mTutorialDatabase.GetTutorialId();
                    if(id != Common.TutorialId.None)
                    {
                        WindowManager.mTutorialWindowManager.SetText(id);
                        return;
                    }
                }
                GameProcess.SetProcess(GameProcess.Process.Input);
            }
            else
            {
                // When the game flag is no longer Game, the BGM stops and the process moves to
                // the result screen.
                SoundManager.StopBGM();
                GameProcess.SetProcess(GameProcess.Process.Result);
            }
        }
        else if(GameProcess.mProcess == GameProcess.Process.BossEffect)
        {
            // The boss effect and result screens each run their own update while the process
            // points to them.
            CommonManager.mBossEffectManager.UpdateProcess();
        }
        else if (GameProcess.mProcess == GameProcess.Process.Result)
        {
            CommonManager.mResultManager.UpdateProcess();
        }
    }

    /// <summary>
    /// 入力処理
    /// </summary>
    static void InputProcess()
    {
        //眠っていたらターン待機
        if (CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.Sleep))
        {
            // A sleeping player spends the turn waiting without reading any input; the other
            // characters still choose their actions.
            CharacterManager.AddWaitCharacter(CharacterManager.mPlayer);
            CharacterManager.DecideCharacterAction();
            GameProcess.SetProcess(GameProcess.Process.Update);
            return;
        }

        //ウィンドウが開いているようならここまで
        if (WindowManager.mWindowProcess != Common.WindowProcess.Close)
        {
            // While any window is open, the window manager gets the input and the dungeon ignores
            // it.
            WindowManager.UpdateWindow();
            return;
        }

        //方向選択
        if (DirectionManager.mIsSelectingDirection)
        {
            // Direction selection comes after windows, so the Ok and Cancel of an open window are
            // not read here.
            DirectionManager.UpdateSelectingThrow();
            return;
        }
        // Arrow info stays set when read (InputManager clears it only through
        // DeleteInputArrowButton or a cancel), so a held move can repeat over later turns.
        InputArrowButtonInfo arrowInfo = InputManager.GetInputArrowButtonInfo();
        if (arrowInfo != null)
        {
            //単押し
            if (arrowInfo.mButtonStatus == Common.ButtonStatus.Move)
            {
                //プレイヤーが動けるかチェック
                if(CharacterManager.IsCanMovePlayer(arrowInfo.mDirection))
                {
                    // Before the move is queued, dash movement is set to the current dash mode, so
                    // DashProcess takes over from the next Input phase.
                    GameData.UpdateDashMove(GameData.mIsDash);

                    CharacterManager.AddMoveCharacter(CharacterManager.mPlayer, arrowInfo.mDirection);
                    // Set true only when the move is accepted; a blocked move clears it, which
                    // stops repeated moves into a wall.
                    InputManager.SetContinueMove(true);
                    CharacterManager.DecideCharacterAction();
                    GameProcess.SetProcess(GameProcess.Process.Update);
                }
                else
                {
                    InputManager.SetContinueMove(false);
                }
            }
            //長押し
            else if (arrowInfo.mButtonStatus == Common.ButtonStatus.Attack)
            {
                if (CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.Confusion))
                {
                    // When confused, the player attacks in a random direction from
                    // Common.GetRandomDir instead of the direction pressed.
                    CharacterManager.SetActionCharacter(CharacterManager.mPlayer, Common.CharacterActionType.NormalAttack, Common.GetRandomDir());
                }
                else
                {
                    CharacterManager.SetActionCharacter(CharacterManager.mPlayer, Common.CharacterActionType.NormalAttack, arrowInfo.mDirection);
                }
                GameProcess.SetProcess(GameProcess.Process.Update);
            }
            // Any arrow input ends this call, whether or not an action was queued.
            return;
        }
        // Center button info is cleared when read, so each press toggles dash mode once.
        InputCenterButtonInfo centerInfo = InputManager.GetInputCenterButtonInfo();
        if (centerInfo != null)
        {
            //ダッシュモード切替え
            GameData.UpdateDash(!GameData.mIsDash);
            return;
        }
        if (InputManager.mIsInputWaitBbutton)
        {
            // The Wait button picks up an item underfoot if there is one and waits only when the
            // square is empty.
            ItemObject itemObj = ItemObjectManager.GetItemObject(CharacterManager.mPlayer.GetPosSquare());
            if (itemObj != null)
            {
                // The floor item is deleted only if the box accepted it; when the box is full, the
                // item stays on the floor.
                if (ItemBox.AddItem(itemObj.GetItem(), true))
                {
                    ItemObjectManager.DeleteItem(CharacterManager.mPlayer.GetPosSquare());
                }
                GameData.UpdateDashMove(false);
                // Clears all pending input after a pickup attempt, including the Wait flag, so the
                // same press does not also pass the turn.
                InputManager.InputClear();
            }
            else
            {
                //ターン待機
                CharacterManager.AddWaitCharacter(CharacterManager.mPlayer);
                CharacterManager.DecideCharacterAction();
                GameProcess.SetProcess(GameProcess.Process.Update);
            }     
        }
    }


    /// <summary>
    /// ダッシュ中の更新処理
    /// </summary>
    static void DashProcess()
    {
        // Each call moves one step in the player's current facing for as long as CharacterManager
        // allows the dash to go on.
        if (CharacterManager.IsContinueDash())
        {
            CharacterManager.AddMoveCharacter(CharacterManager.mPlayer, CharacterManager.mPlayer.GetDirection());
            CharacterManager.DecideCharacterAction();
            GameProcess.SetProcess(GameProcess.Process.Update);
        }
        else
        {
            GameData.UpdateDashMove(false);
            // Clears the arrow input and the continue-move flag, so the dash does not restart from
            // the old arrow press.
            InputManager.DeleteInputArrowButton();
        }
    }



    //-------------------------------------------------------------------------
    //公開メソッド
    //-------------------------------------------------------------------------

    /// <summary>
    /// ゲーム開始時のみの初期化処理
    /// </summary>
    public static void Init()
    {
        WindowManager.Init();
        LogManager.Reset();
        CommonManager.mResultManager.Hide();
        CommonManager.mBossEffectManager.Hide();
        ActionButtonManager.Init();
        // The false argument is passed to ClearInputLimit at game start, before GameData.Init and
        // the first floor build.
        CommonManager.mArrowButtonManager.ClearInputLimit(false);
        GameData.Init();

        // The first floor is built with initGame true, which goes on to the character reset.
        CreateFloor(true);
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
    }

    /// <summary>
    /// シーンの更新
    /// </summary>
    public static void UpdateScene()
    {
        //フロアが切り替わるとき
        if (GameData.mFloorChange)
        {
            UpdateFloor();
        }
        else
        {
            // Dungeon logic pauses while any fade is running, but the log below still updates.
            if (CommonManager.mFadeManager.mFadeProcess == FadeManager.FadeProcess.Invalid)
            {
                UpdateDungeonProcess();
            }
        }
        
        LogManager.Update();
    }
}
