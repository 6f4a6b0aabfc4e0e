/*
 * Holds the run-wide game state as static properties and drives the setup of a dungeon run and
 * each floor change. Init must run after DecideDungeon has stored the dungeon id. It resets the
 * dungeon fields, then initializes the managers, the item pool and the window manager, and finally
 * runs the per-floor refresh in UpdateFloorInfo. UpdateFloor advances the floor and then either
 * ends the run on a goal-type dungeon's last floor or repeats that refresh. Some setters also
 * touch shared managers: UpdateDash refreshes the center arrow button image, and GameClear and
 * GameOver stop the timer.
 */
using UnityEngine;

public static class GameData
{
    public enum GameFlg
    {
        Game,

        Clear,
        GameOver
    }

    public static string mUserName = "";

    // ダンジョン情報
    public static Common.DungeonId mDungeonId { get; private set; }
    public static int mFloor { get; private set; }
    public static DungeonData mDungeonData { get; private set; }
    public static Common.EnemyId mBossId { get; private set; }  // ボスの種族

    public static GameItemApper mItemApperData { get; private set; }

    public static bool mFloorChange { get; private set; }

    public static bool mIsDash { get; private set; }
    public static bool mIsDashMove { get; private set; }

    public static bool mIsNewGame { get; private set; }

    public static GameFlg mGameFlg { get; private set; }     // ゲーム中フラグ

    // ヘルプモード
    public static bool mHelpMode { get; private set; } = false;

    public static int mPlayTurn { get; private set; }


    /// <summary>
    /// Resets the floor and turn counters and starts the timer. If no dungeon was chosen, it falls
    /// back to the Test dungeon with a warning instead of looking up None.
    /// </summary>
    private static void InitDungeonData()
    {
        mFloor = 0;
        if (mDungeonId == Common.DungeonId.None)
        {
            Debug.LogWarning("ダンジョンID = None");
            mDungeonId = Common.DungeonId.Test;
        }
        mDungeonData = DataBaseManager.mDungeonDataBase.GetDungeonData(mDungeonId);

        // The boss species is drawn only here, once per run, so every floor of the run shares the
        // same mBossId.
        mBossId = OptionData.mBossIdList[Common.GetRandomInt(0, OptionData.mBossIdList.Count)];

        CommonManager.mTimeManager.TimerStart(0);

        mPlayTurn = 0;
    }

    /// <summary>
    /// 階層情報
    /// </summary>
    private static void UpdateFloorInfo()
    {
        // 出現するモンスターをセット
        EnemyManager.SetAppearInfo();

        // Adds this floor's items onto the existing pool instead of replacing it, so items
        // unlocked on earlier floors stay available.
        mItemApperData.UpdateApperItems();

        // マップチップの種類更新
        Common.FieldType fieldType = DungeonFloorInfo().GetFieldType();
        DataBaseManager.mMapChipDatabase.SetMapChip(fieldType);

        // フィールドのマスクを再設定
        CommonManager.mMaskManager.UpdateCoverMask();

        // 階層名を設定し、フェードを開始
        CommonManager.mFadeManager.SetFadeText(DungeonFloorInfo().GetFloorName());
        CommonManager.mFadeManager.StartFade(Common.FadeId.Game, 1.0f, -0.05f);

        // BGMを切り替える
        SoundManager.PlayBGM(mDungeonData.GetBGM(fieldType));

        // 遊び方モードの場合、出現イベントをセット
        if (mDungeonId == Common.DungeonId.Tutorial)
        {
            // Tutorial floors load their position-triggered events for the current mFloor, so in
            // UpdateFloor this must come after the floor increment.
            DataBaseManager.mTutorialDatabase.InitFloorEvent();
        }
    }

    /// <summary>
    /// Order matters here. InitDungeonData must come first because the map chip, BGM and item pool
    /// calls read mDungeonData and mFloor. mItemApperData must also exist before UpdateFloorInfo
    /// calls UpdateApperItems on it.
    /// </summary>
    public static void Init()
    {
        // ダンジョンデータ設定
        InitDungeonData();

        // ゲーム中状態
        mGameFlg = GameFlg.Game;

        // ターン開始処理にする
        GameProcess.SetProcess(GameProcess.Process.Input);

        // マップチップの種類読み込み
        DataBaseManager.mMapChipDatabase.SetMapChip(DungeonFloorInfo().GetFieldType());

        // フィールドのマスク設定
        CommonManager.mMaskManager.UpdateCoverMask();

        // フィールドに合わせたBGMをセットする
        SoundManager.PlayBGM(mDungeonData.GetBGM(DungeonFloorInfo().GetFieldType()));

        // 出現するモンスターをセット
        EnemyManager.SetAppearInfo();

        // プレイヤー装備情報 初期化
        PlayerEquipInfo.Init();

        // 装備品インスタンス初期化
        PlayerEquipmentObjectManager.Init();

        // アイテムボックスの初期化
        ItemBox.Init();

        // 出現アイテム 初期化
        mItemApperData = new GameItemApper();
        // Loads the floor-0 starting items. The UpdateFloorInfo call below then also adds floor
        // 0's per-floor items, so the first floor's pool holds both sets.
        mItemApperData.Init();

        // ダッシュ更新
        UpdateDash(false);
        UpdateDashMove(false);

        // ウィンドウマネージャーの初期化
        WindowManager.Init();

        // 階層移動
        mFloorChange = false;
        UpdateFloorInfo();
    }

    /// <summary>
    /// ユーザー名設定
    /// </summary>
    /// <param name="name"></param>
    public static void SetUserName(string name)
    {
        mUserName = name;
    }

    /// <summary>
    /// ダンジョン決定
    /// </summary>
    public static void DecideDungeon(Common.DungeonId dungeonId, bool isNewGame)
    {
        // Only records the choice; nothing is loaded until Init runs.
        mDungeonId = dungeonId;
        mIsNewGame = isNewGame;
    }

    /// <summary>
    /// 階層更新
    /// </summary>
    public static void UpdateFloor()
    {
        // Worked example: with GetFloorMax() = 5 the floors are 0 to 4. Leaving floor 4 makes
        // mFloor 5, and since 5 <= 5 a goal-type dungeon clears here.
        mFloor++;

        mFloorChange = false;
        UpdateDash(false);
        UpdateDashMove(false);

        // クリア条件が「ゴール」かつ 最終階層の場合
        if (mDungeonData.GetClearCondition() == Common.ClearCondition.Goal && mDungeonData.GetFloorMax() <= mFloor)
        {
            // The clear path sets TurnEnd and returns before UpdateFloorInfo, so no floor info is
            // fetched for the floor index that lies past the last floor.
            GameClear();

            // ターン開始前の処理にする
            GameProcess.SetProcess(GameProcess.Process.TurnEnd);

            return;
        }

        UpdateFloorInfo();
    }

    /// <summary>
    /// 階層移動
    /// </summary>
    public static void ChangeFloor()
    {
        // Only raises the flag. The floor itself advances in UpdateFloor, which clears the flag
        // again, as Init does.
        mFloorChange = true;
    }

    /// <summary>
    /// ダンジョン階層情報の取得
    /// </summary>
    /// <returns></returns>
    public static DungeonFloorInfo DungeonFloorInfo()
    {
        // Reads mFloor, so it returns the new floor's info only after UpdateFloor has incremented
        // it.
        return mDungeonData.GetDungeonFloorInfo(mFloor);
    }

    /// <summary>
    /// ダッシュ状態の更新
    /// </summary>
    /// <param name="dash">true:ダッシュ中</param>
    public static void UpdateDash(bool dash)
    {
        // プレイヤーのダッシュ状態の更新
        mIsDash = dash;

        // 決定ボタン背景画像の切り替え
        CommonManager.mArrowButtonManager.UpdateButtonImageCenter();
    }

    /// <summary>
    /// ダッシュ移動状態の更新
    /// </summary>
    /// <param name="dashMove">true:ダッシュ移動中</param>
    public static void UpdateDashMove(bool dashMove)
    {
        mIsDashMove = dashMove;
    }

    /// <summary>
    /// 現在、最終階層かどうか
    /// </summary>
    /// <returns>true:最終階層</returns>
    public static bool IsLastFloor()
    {
        if (mDungeonData != null)
        {
            // Uses the same bound as UpdateFloor. With a maximum of 5, floor 4 reports true, and
            // advancing from it triggers the goal clear.
            return mFloor >= (mDungeonData.GetFloorMax() - 1);
        }
        else
        {
            Debug.LogError("ダンジョンデータ不正");
            return false;
        }
    }

    // ゲームクリア
    public static void GameClear()
    {
        mGameFlg = GameFlg.Clear;

        CommonManager.mTimeManager.TimerStop();
    }

    // ゲームオーバー
    public static void GameOver()
    {
        mGameFlg = GameFlg.GameOver;

        CommonManager.mTimeManager.TimerStop();
    }

    /// <summary>
    /// ターン更新
    /// </summary>
    public static void UpdateTurn()
    {
        // Counts turns but stops at 9999, so the value never exceeds four digits.
        if (mPlayTurn < 9999)
        {
            mPlayTurn++;
        }
    }

    /// <summary>
    /// ヘルプモード更新
    /// </summary>
    public static void UpdateHelpMode(bool flg)
    {
        mHelpMode = flg;
    }
}
