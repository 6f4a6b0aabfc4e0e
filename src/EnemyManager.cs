/*
 * Keeps every enemy on the current floor in one static list and drives them through each turn.
 * SetAppearInfo loads the floor's normal and rare appearance tables, and DeployEnemyInit or
 * DeployTutorialEnemyInit then fills the list. During play, ResetEnemyInfo removes dead enemies
 * and may spawn a new one on a turn counter; UpdateTarget sets what each enemy is chasing, and
 * DecideAction picks moves or actions. DecideAction first rebuilds mNoProcessedEnemyIndex: the
 * indices of living enemies with an action cost of at least 2 and no action in progress, sorted by
 * distance to the player. The move and action deciders walk that list. The lookups by square, room
 * or display position read the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using Constant;
using static Common;

/// <summary>
/// 敵マネージャークラス
/// </summary>
public static class EnemyManager
{
	/// <summary>通常の敵の出現テーブル</summary>
    private static AppearEnemyInfo mNormalAppearList = new AppearEnemyInfo();
	/// <summary>レアな敵の出現テーブル</summary>
    private static AppearEnemyInfo mRareAppearList = new AppearEnemyInfo();

	/// <summary>敵リスト</summary>
	public static List<Enemy>	mEnemys { get; private set; } = new List<Enemy>();
	/// <summary>移動確定済みフラグ</summary>
	private static bool			mIsDecideMove;
	/// <summary>未行動敵のインデックス番号</summary>
	public static List<int> mNoProcessedEnemyIndex { get; private set; } = new List<int>();

    /// <summary>新しい敵が配置されるまでの最短ターン数</summary>
	private static int mAppearTurnMin;
	/// <summary>新しい敵が配置されるまでのターン数</summary>
    private static int mAppearTurn;
	/// <summary>新しい敵が配置された回数</summary>
    private static int mAppearAddTime;
	/// <summary>新しい敵が配置されるまでの現在のターン数</summary>
    private static int mTurnCount;


    /// <summary>
    /// 出現する敵データベースの取得
    /// </summary>
    /// <returns></returns>
    private static EnemyData GetAppearEnemyInfo()
	{
		// 抽選
		int random = Common.GetRandomInt(1, mNormalAppearList.GetAppearProbability() + mRareAppearList.GetAppearProbability() + 1);

		// The draw runs from 1 up to the sum of both tables' probabilities. A draw at or below the
		// normal weight uses the normal table, and anything else uses the rare table. With weights
		// 80 and 20, a draw of 80 is normal and 81 is rare. A normal-range draw also falls through
		// to the rare table when the normal table lists no enemies.
		EnemyData enemyData = null;
		// 通常テーブル
		if ( random <= mNormalAppearList.GetAppearProbability() && mNormalAppearList.GetEnemyDataCount() > 0)
		{
			// The draw is used directly as an index into the table's id list, so each listed id
			// has the same chance before being resolved through the enemy database.
			int randomNum = Common.GetRandomInt(0, mNormalAppearList.GetAppearEnemyInfo().Count);
			enemyData = DataBaseManager.mEnemyDataBase.GetEnemyData(mNormalAppearList.GetAppearEnemyInfo()[randomNum]);
		}
		// レアテーブル
		else if (mRareAppearList.GetEnemyDataCount() > 0)
		{
			// Reached for rare-range draws and for any draw when the normal table is empty.
			int randomNum = Common.GetRandomInt(0, mRareAppearList.GetAppearEnemyInfo().Count);
			enemyData = DataBaseManager.mEnemyDataBase.GetEnemyData(mRareAppearList.GetAppearEnemyInfo()[randomNum]);
		}

		// Null only when neither branch ran; callers treat null as nothing to spawn.
		return enemyData;
	}

	/// <summary>
	/// 未行動敵のリストをリセット
	/// </summary>
	private static void ResetNoProcessedEnemyIndex()
	{
		// Distances are measured to the player's destination square, so the order reflects where
		// the player will stand after this turn's move.
		Vector3 playerPos = DungeonSquareManager.GetSquareOriginalPos(CharacterManager.mPlayer.mAfterPosSquare);

		List<EnemyDist> enemyDist = new List<EnemyDist>();
		for ( int i = 0; i < mEnemys.Count; i++)
		{
			// 行動順キャンセル済みの敵はここで行動決定。
			if (mEnemys[i].mActionCost >= 2 && mEnemys[i].mActionProcess == CharacterActionProcess.None && mEnemys[i].mLifeFlg == CharacterLifeFlg.Alive)
			{
				// Insertion sort by distance. The scan stops at the first entry that is strictly
				// farther, so ties keep list order. Distances 3, 1, 3 for indices 0, 1, 2 give the
				// order 1, 0, 2.
				EnemyDist dist = new EnemyDist();
				dist.mIndex	= i;
				dist.mDist	= Common.GetDistatnce(playerPos, DungeonSquareManager.GetSquareOriginalPos(mEnemys[i].GetPosSquare()));
				int insertIndex = 0;
				for (; insertIndex < enemyDist.Count; insertIndex++)
				{
					if (dist.mDist < enemyDist[insertIndex].mDist) break;
				}
				enemyDist.Insert(insertIndex, dist);
			}
		}

		// Rebuilt from scratch on every call. The indices point into mEnemys and hold only until
		// ResetEnemyInfo removes entries from it.
		mNoProcessedEnemyIndex.Clear();
		for ( int i = 0; i < enemyDist.Count; i++)
		{
			mNoProcessedEnemyIndex.Add(enemyDist[i].mIndex);
		}
	}


    /// <summary>
    /// 敵を配置
    /// </summary>
    private static void DeployEnemy()
    {
        List<Vector2Int> deployablePos = CharacterManager.GetCanDeployPosNotPlayerRoom();

		// If no enemy data, pooled object or free square is available, nothing spawns and the
		// interval is not redrawn. ResetEnemyInfo has already zeroed mTurnCount, so the next
		// attempt comes after another mAppearTurn turns.
		EnemyData appearEnemyData = GetAppearEnemyInfo();
		if ( appearEnemyData != null )
		{
			GameObject enemyObject = CommonManager.mObjectManager.GetEnemyObject();
			if ( enemyObject != null && deployablePos.Count > 0  )
			{
				Vector2Int deployPos = deployablePos[Common.GetRandomInt(0, deployablePos.Count)];

				mEnemys.Add(enemyObject.GetComponent<Enemy>());
				mEnemys[mEnemys.Count - 1].Deploy(CharacterManager.GetCharacterDeployPos(deployPos), deployPos);
				mEnemys[mEnemys.Count - 1].Init(appearEnemyData, CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>());

				// Each spawn raises the minimum interval by 4 and redraws mAppearTurn from that
				// minimum to at most ten above it. Starting from 20, the first spawn moves the
				// window to 24–34 and the second to 28–38. mAppearAddTime caps spawns at 20 in
				// ResetEnemyInfo.
				mAppearAddTime++;
				mAppearTurnMin += 4;
				mAppearTurn = Common.GetRandomInt(mAppearTurnMin, mAppearTurnMin + 10);
			}
		}
    }


    /// <summary>
    /// 敵の出現テーブルをセットする
    /// </summary>
    public static void SetAppearInfo()
    {
		// Until this runs, both fields hold the empty tables created at class load or the previous
		// floor's tables. The null-conditional keeps this log line from throwing when the normal
		// table is null.
		Debug.Log("通常の敵の出現率 : " + GameData.DungeonFloorInfo().GetNormalAppearInfo()?.GetAppearProbability());
		mNormalAppearList = GameData.DungeonFloorInfo().GetNormalAppearInfo();
        mRareAppearList = GameData.DungeonFloorInfo().GetRareAppearInfo();

        if (mNormalAppearList == null)
		{
			Debug.Log("通常の敵の出現テーブルがNULL");
		}
		if ( mRareAppearList == null)
		{
			Debug.Log("レアな敵の出現テーブルがNULL");
		}
    }


    /// <summary>
    /// 敵全削除
    /// </summary>
    public static void EnemyClear()
	{
		// Pooled enemy objects are deactivated before the references are dropped. The spawn
		// counters are left alone; the deploy-init methods reset them.
		CommonManager.mObjectManager.SetAllEnemyActiveFalse();
		mEnemys.Clear();
	}


    /// <summary>
    /// 敵をデプロイする
    /// </summary>
    /// <param name="isBossFloor">ボスフロア</param>
    public static void DeployEnemyInit(bool isBossFloor)
    {
        // Resets the spawn schedule so the first mid-floor spawn comes 20 to 30 turns into the
        // floor.
        mAppearTurnMin	= 20;
		mAppearTurn		= Common.GetRandomInt(mAppearTurnMin, mAppearTurnMin + 10);
        mAppearAddTime	= 0;
        mTurnCount		= 0;

        // In the normal branch, each used square is removed from this list, so no two starting
        // enemies share a square.
        List<Vector2Int> deployablePos = CharacterManager.GetCanDeployPos();
        if (isBossFloor)
        {
            // The boss branch writes to mEnemys[0] and mEnemys[1] directly, so the list must
            // already be empty (EnemyClear). The boss stands on the fixed square (19, 21) and
            // ignores deployablePos.
            EnemyData enemyData = DataBaseManager.mEnemyDataBase.GetEnemyData(GameData.mBossId);
            Vector2Int pos = new Vector2Int(19, 21);
            GameObject enemyObject = CommonManager.mObjectManager.GetEnemyObject();
            mEnemys.Add(enemyObject.GetComponent<Enemy>());
            mEnemys[0].Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
			mEnemys[0].Init(enemyData, CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>());

			// This boss gets a companion M_Unit_Buttle one square lower, at (19, 20).
			if ( GameData.mBossId == EnemyId.M_Unit_Core )
			{
				pos.y -= 1;
				GameObject enemyObject2 = CommonManager.mObjectManager.GetEnemyObject();
				mEnemys.Add(enemyObject2.GetComponent<Enemy>());
				mEnemys[1].Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
				mEnemys[1].Init(DataBaseManager.mEnemyDataBase.GetEnemyData(EnemyId.M_Unit_Buttle), CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>());
			}

        }
        else
        {
            // The number of spawn attempts is drawn here. An attempt is skipped when it gets no
            // data, no pooled object or no free square, so fewer enemies can appear.
            int deployCnt = Common.GetRandomInt(7, 10);
            for (int i = 0; i < deployCnt; i++)
            {
                EnemyData appearEnemyData = GetAppearEnemyInfo();
                if (appearEnemyData != null)
                {
                    GameObject enemyObject = CommonManager.mObjectManager.GetEnemyObject();
					if (enemyObject != null && 0 < deployablePos.Count)
                    {
                        int index				= Common.GetRandomInt(0, deployablePos.Count);
                        Vector2Int deployPos	= deployablePos[index];
                        mEnemys.Add(enemyObject.GetComponent<Enemy>());
						int enemyIndex = mEnemys.Count - 1;
                        mEnemys[enemyIndex].Deploy(CharacterManager.GetCharacterDeployPos(deployPos), deployPos);
                        mEnemys[enemyIndex].Init(appearEnemyData, CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>());
                        // Taking the square out prevents a later iteration from stacking a second
                        // enemy on it.
                        deployablePos.RemoveAt(index);
                    }
                }

            }
        }
    }

	/// <summary>
	/// 初期配置
	/// </summary>
	public static void DeployTutorialEnemyInit()
	{
		// Resets the same spawn counters as DeployEnemyInit. Floor 1 gets one onion at (11, 19),
		// floor 2 gets one at (19, 19), and other floors get no starting enemy.
		mAppearTurnMin = 20;
		mAppearTurn = Common.GetRandomInt(mAppearTurnMin, mAppearTurnMin + 10);
		mAppearAddTime = 0;
		mTurnCount = 0;

		if (GameData.mFloor == 1)
		{
			Vector2Int			pos = new Vector2Int(11, 19);
			EnemyData			enemyData = DataBaseManager.mEnemyDataBase.GetEnemyData(EnemyId.P_TutorialOnion);
			GameObject			enemyObject = CommonManager.mObjectManager.GetEnemyObject();
			mEnemys.Add(enemyObject.GetComponent<Enemy>());
			mEnemys[0].Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
			mEnemys[0].Init(enemyData, CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>(), true);
		}
		else if (GameData.mFloor == 2)
		{
			Vector2Int pos = new Vector2Int(19, 19);
			EnemyData enemyData = DataBaseManager.mEnemyDataBase.GetEnemyData(EnemyId.P_TutorialOnion);
			GameObject enemyObject = CommonManager.mObjectManager.GetEnemyObject();
			mEnemys.Add(enemyObject.GetComponent<Enemy>());
			mEnemys[0].Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
			mEnemys[0].Init(enemyData, CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>(), true);
		}
	}

	/// <summary>
	/// 敵のポジションのリストを取得
	/// </summary>
	/// <returns>敵のポジションリスト</returns>
	public static List<Vector2Int> GetEnemyPosList()
	{
		// Collects destination squares (mAfterPosSquare) for every enemy whose life flag is not
		// Death; returns an empty list when there are none.
		List<Vector2Int> posList = new List<Vector2Int>();
		if ( mEnemys.Count > 0)
		{
			foreach (Enemy enemy in mEnemys)
			{
				if (enemy.mLifeFlg != CharacterLifeFlg.Death)
				{
					posList.Add(enemy.mAfterPosSquare);
				}
			}
		}
		return posList;
	}


    /// <summary>
    /// 敵が存在するか
    /// </summary>
    /// <param name="enemyId">存在するかチェックしたいID</param>
    /// <returns>true...存在する</returns>
    public static bool IsExistEnemy(EnemyId enemyId)
    {
        // Counts enemies in any life state, including dead ones not yet removed by ResetEnemyInfo.
        for (int i = 0; i < mEnemys.Count; i++)
        {
            if (mEnemys[i].mEnemyId == enemyId) return true;
        }

        return false;
    }


    /// <summary>
    /// ボスの位置を取得
    /// </summary>
    /// <returns>ボスの位置座標。見つからなかったら(-1, -1)</returns>
    public static Vector2Int GetBoosPos()
    {
        // Matches the first enemy carrying the floor's boss id, alive or not, and returns its
        // current square rather than its destination.
        if ( mEnemys.Count > 0)
        {
            foreach (Enemy enemy in mEnemys)
            {
                if ( enemy.mEnemyId == GameData.mBossId)
                {
                    return enemy.GetPosSquare();
                }
            }
        }

        return new Vector2Int(-1, -1);   // 見つからなかったら(-1, -1)
    }


    /// <summary>
    /// 敵を取得
    /// </summary>
    /// <param name="squarePos">座標</param>
    /// <returns>見つからなかったら null</returns>
    public static Character GetEnemy(Vector2Int squarePos)
    {
        // Matches on destination square and skips dead enemies. GetEnemyClass below does the same
        // without the life check.
        if (mEnemys.Count > 0)
        {
            foreach (Enemy enemy in mEnemys)
            {
                if (enemy.mAfterPosSquare == squarePos && enemy.mLifeFlg != CharacterLifeFlg.Death)
                {
                    return enemy;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// 敵を取得
    /// </summary>
    /// <param name="squarePos">座標</param>
    /// <returns>見つからなかったら null</returns>
    public static Enemy GetEnemyClass(Vector2Int squarePos)
    {
        // Has no life-state filter, so a dead enemy still on its square is returned; the old
        // UpdateTarget overload looks enemies up through this.
        if (mEnemys.Count > 0)
        {
            foreach (Enemy enemy in mEnemys)
            {
                if (enemy.mAfterPosSquare == squarePos)
                {
                    return enemy;
                }
            }
        }

        return null;
    }


	/// <summary>
	/// 敵を取得
	/// 指定部屋内の敵をすべて取得
	/// </summary>
	/// <param name="room">部屋情報</param>
	/// <returns>敵のリスト</returns>
	public static List<Character> GetEnemys(Rect room)
	{
        // Uses each living enemy's current square, unlike the destination-square lookups above.
        List<Character> enemys = new List<Character>();

		for (int i = 0; i < mEnemys.Count; i++)
		{
			if (mEnemys[i].mLifeFlg != CharacterLifeFlg.Death && room.IsInRect(mEnemys[i].GetPosSquare()))
			{
				enemys.Add(mEnemys[i]);
			}
		}

		return enemys;
	}


    /// <summary>
    /// 敵を取得
    /// </summary>
    /// <param name="squarePosDisplay">座標</param>
    /// <returns>見つからなかったら null</returns>
    public static Character GetEnemyUsingDisplayPos(Vector2Int squarePosDisplay)
    {
        // Matches on the square an enemy is drawn at, which can differ from its destination square
        // mid-move.
        foreach (Enemy enemy in mEnemys)
        {
            if (enemy.mPosSquareDisplay == squarePosDisplay && enemy.mLifeFlg != CharacterLifeFlg.Death)
            {
                return enemy;
            }
        }

        return null;
    }

    /// <summary>
    /// 持ち物ドロップ
    /// </summary>
    /// <param name="posSquareDiplay">ドロップする座標</param>
    public static void DropItem(Vector2Int posSquareDiplay)
    {
        // Only the first enemy on that display square drops its item, whatever its life state.
        for (int i = 0; i < mEnemys.Count; i++)
        {
            if (mEnemys[i].mPosSquareDisplay == posSquareDiplay)
            {
                mEnemys[i].DropItem();
                return;
            }
        }
    }


    /// <summary>
    /// 敵のターン開始時の処理リセット
    /// </summary>
    public static void ResetEnemyInfo()
    {
        // 死んだ敵を削除
        for (int i = 0; i < mEnemys.Count; i++)
        {
            // Enemies that are no longer alive stay in the list while still flashing and are
            // removed at a later turn start. The i-- stops RemoveAt's shift from skipping the next
            // enemy.
            if (mEnemys[i].mLifeFlg != CharacterLifeFlg.Alive && 
                mEnemys[i].mIsFlash == false )
            {
                mEnemys[i].SetActiveFalse();
                mEnemys.RemoveAt(i);
                i--;
                continue;
            }
        }

		// 敵を配置
		if (GameData.IsLastFloor() == false)
		{
			// Turns are counted on every floor but the last. When the count hits mAppearTurn with
			// fewer than 20 spawns, the count restarts whether or not a spawn happens. With 10 or
			// more enemies present, that turn is skipped and the same interval is reused. After 20
			// spawns the count runs past mAppearTurn and never matches again.
			mTurnCount++;
			if (mTurnCount == mAppearTurn)
			{
				if (mAppearAddTime < 20)
				{
                    mTurnCount = 0;

					if (mEnemys.Count < 10)
					{
						DeployEnemy();
					}
				}
			}
		}

        // Runs after removal so only remaining enemies are reset. Clearing mIsDecideMove makes the
        // next DecideMoveEnemys pick directions again.
        foreach (Enemy enemy in mEnemys)
        {
            enemy.ResetEnemyInfo();
            enemy.UpdateTrackCount();
        }

        mIsDecideMove = false;
    }

	public static void UpdateAnimationSpeed()
	{
		// Forwards the speed change to every enemy, dead or alive.
		for (int i = 0; i < mEnemys.Count; i++)
		{
			mEnemys[i].UpdateAnimationSpeed();
		}
	}


    /// <summary>
    /// マップのアイコン情報の更新
    /// </summary>
    public static void UpdateMapIcon()
    {
        for (int i = 0; i < mEnemys.Count; i++)
        {
            mEnemys[i].UpdateMapIcon();
        }
    }

    /// <summary>
    /// ターゲットをクリア
    /// </summary>
    public static void ClearTarget()
    {
        // Clears every enemy's target, including dead ones still in the list.
        for (int i = 0; i < mEnemys.Count; i++)
        {
            mEnemys[i].SetTarget(EnemyTatget.None);
        }
    }


    /// <summary>
    /// ターゲット情報の更新
    /// 索敵
    /// </summary>
    public static void UpdateTarget()
    {
        // Checks run in this order: same room as the player, adjacent to the player, corridor
        // sighting, doorway, and otherwise no target. The first two end the check for that enemy.
        Rect room = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);
        foreach (Enemy enemy in mEnemys)
        {
			Vector2Int enemyPos = enemy.GetPosSquare();

			// プレイヤーがいる部屋内なら
			if ( room != null )
			{
				if (room.IsInRect(enemyPos))
				{
					enemy.DiscoverPlayer();
					continue;
				}
			}

			// プレイヤーが隣にいるなら
			if (Common.IsAdjacent(enemyPos, CharacterManager.mPlayer.mAfterPosSquare))
			{
				enemy.DiscoverPlayer();
				continue;
			}

			Vector2Int enemyDir = enemy.GetDirection();

			Terrain terrain = DungeonSquareManager.GetTerrain(enemyPos);

			// 現在位置が通路
			if (terrain == Terrain.Way)
			{
				// Looks at the two squares straight ahead. An enemy at (5, 5) facing (1, 0) spots
				// a player at (6, 5) or (7, 5).
				Vector2Int searchPos = enemyPos;
				for (int i = 0; i < 2; i++)
				{
					searchPos += enemyDir;
					if (searchPos == CharacterManager.mPlayer.mAfterPosSquare)
					{
						enemy.DiscoverPlayer();
					}
				}
			}
			// 現在位置が出入口
			else if (terrain >= Terrain.EastioDoor)
			{
				// Any terrain value ordered at or after EastioDoor counts as an entrance, so this
				// test depends on the door kinds sitting at the end of the Terrain enum.
				if (enemy.mTargetInfo == EnemyTatget.None && DungeonSquareManager.GetTerrain(CharacterManager.mPlayer.mLastPos) == Terrain.Doorway)
				{
					enemy.SetTarget(EnemyTatget.LastPlayerPos);
				}
                enemy.SetTarget(EnemyTatget.Doorway);
			}
			else
			{
				// Enemies on other terrain outside the player's room drop their target.
				enemy.SetTarget(EnemyTatget.None);
			}
		}
    }


	/// <summary>
	/// 旧型 ターゲットの更新
	/// </summary>
	public static void UpdateTarget(Vector2Int posSquare)
	{
        // Applies the same rules to the single enemy at the given destination square.
        Enemy enemy = GetEnemyClass(posSquare);
        if (enemy != null)
        {
			Vector2Int playerPos = CharacterManager.mPlayer.mAfterPosSquare;

			// プレイヤーがいる部屋内なら
			Rect room = DungeonSquareManager.GetRoomRect(playerPos);
			if (room != null)
			{
				if (room.IsInRect(enemy.GetPosSquare()))
				{
					enemy.DiscoverPlayer();
					return;
				}
			}

			// プレイヤーが隣にいるなら
			if ( Common.IsAdjacent(enemy.GetPosSquare(), playerPos) )
			{
                enemy.DiscoverPlayer();
				return;
			}

            Terrain terrain = DungeonSquareManager.GetTerrain(enemy.GetPosSquare());

            // 現在位置が通路
            if (terrain == Terrain.Way)
            {
				Vector2Int searchPos = enemy.GetPosSquare();
				for ( int i = 0; i < 2; i++ )
				{
					searchPos += enemy.GetDirection();
					if ( searchPos == CharacterManager.mPlayer.mAfterPosSquare)
					{
						enemy.DiscoverPlayer();
					}
				}
            }
            // 現在位置が出入口
            else if ( terrain >= Terrain.EastioDoor)
            {
				if (enemy.mTargetInfo == EnemyTatget.None && DungeonSquareManager.GetTerrain(CharacterManager.mPlayer.mLastPos) == Terrain.Doorway)
				{
					enemy.SetTarget(EnemyTatget.LastPlayerPos);
				}

                enemy.SetTarget(EnemyTatget.Doorway);
            }
            else
            {
                enemy.SetTarget(EnemyTatget.None);
            }
        }
    }

    /// <summary>
    /// Runs only when the player stands in a room. Each sleeping enemy in that room wakes on a
    /// 50-in-100 draw per call.
    /// </summary>
    public static void UpdateEnemySleep()
    {
        Rect room = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);
        if ( room != null)
        {
            for (int i = 0; i < mEnemys.Count; i++)
            {
                if ( mEnemys[i].mConditions.IsActive(ConditionType.EnemySleep))
                {
                    if (room.IsInRect(mEnemys[i].GetPosSquare()))
                    {
                        if (Common.GetRandomInt(0, 100) < 50)
                        {
                            mEnemys[i].mConditions.RemoveSpCondition(mEnemys[i], ConditionType.EnemySleep);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 行動選択
    /// </summary>
    public static void DecideAction()
    {
		// The queue is rebuilt on every call, so an enemy whose mActionProcess is no longer None
		// drops out the next time. Player movement routes to the move decider; any other player
		// action routes to the action decider.
		ResetNoProcessedEnemyIndex();

		// 未行動敵が存在する場合
		if (mNoProcessedEnemyIndex.Count > 0)
        {
            // プレイヤーが移動した
            if (CharacterManager.mIsPlayerMove)
            {
                DecideMoveEnemys();
            }
            // プレイヤーがいずれかの行動を実行
            else
            {
                DecideActionEnemys();
            }
        }
    }

    /// <summary>
    /// 移動選択
    /// </summary>
    public static void DecideMoveEnemys()
    {
        // 移動が確定していない
        if (mIsDecideMove == false)
        {
            // First call after ResetEnemyInfo: queued enemies for which IsCanAction is false get a
            // move direction. The flag then sends later calls to the action branch.
            for (int i = 0; i < mNoProcessedEnemyIndex.Count; i++)
            {
                int index = mNoProcessedEnemyIndex[i];
                if (mEnemys[index].IsCanAction() == false)
				{
					mEnemys[index].DecideMoveDir();
                }
            }

            mIsDecideMove = true;
        }
        // かつ行動の実行はしない
        // 直前の敵移動が終わってからか、移動確定直後(update処理重複防止)
        else
        {
            // 行動確定
            for (int i = 0; i < mNoProcessedEnemyIndex.Count; i++)
            {
                int index = mNoProcessedEnemyIndex[i];
                // Stops at the first enemy whose DecideAction returns true. Only once no queued
                // enemy returns true are they all handed to CharacterManager as waiting
                // characters.
                if (mEnemys[index].DecideAction())
                {
                    return;
                }
            }

            // 全員行動終了
            for (int i = 0; i < mNoProcessedEnemyIndex.Count; i++)
            {
                int index = mNoProcessedEnemyIndex[i];
                CharacterManager.AddWaitCharacter(mEnemys[index]);
            }
        }
    }


    /// <summary>
    /// 行動選択
    /// </summary>
    public static void DecideActionEnemys()
    {
        // 行動確定
        for (int i = 0; i < mNoProcessedEnemyIndex.Count; i++)
        {
            int index = mNoProcessedEnemyIndex[i];
            // Same early stop as in DecideMoveEnemys. If no enemy takes an action, every queued
            // enemy just picks a move direction.
            if (mEnemys[index].DecideAction())
            {
                return;
            }
        }

        // 移動方向だけ決めておく
        for (int i = 0; i < mNoProcessedEnemyIndex.Count; i++)
        {
            int index = mNoProcessedEnemyIndex[i];

            mEnemys[index].DecideMoveDir();
        }
    }


	/// <summary>
	/// ポップアクションの敵配置
	/// </summary>
	/// <param name="enemyId"></param>
	public static void ActionDeploy(EnemyId enemyId)
	{
		// Shares the ten-enemy cap with turn spawning. A negative target coordinate means there is
		// no square to place on.
		if (EnemyManager.mEnemys.Count < 10)
		{
			EnemyData enemyData = DataBaseManager.mEnemyDataBase.GetEnemyData(enemyId);
			Vector2Int pos = RunningActionInfo.GetTargetPos();
			// 配置先が無い時はオブジェクトを取り出さない（取り出すと初期化されないまま有効になる）
			GameObject enemyObject = (0 <= pos.x && 0 <= pos.y) ? CommonManager.mObjectManager.GetEnemyObject() : null;

			if (enemyObject != null && enemyData != null && 0 <= pos.x && 0 <= pos.y)
			{
				mEnemys.Add(enemyObject.GetComponent<Enemy>());
				mEnemys[mEnemys.Count - 1].Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
				mEnemys[mEnemys.Count - 1].Init(enemyData, CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>());

				// The newly added enemy's coloured name is logged, and the method returns before
				// the failure message.
				LogManager.AddNewText(mEnemys[EnemyManager.mEnemys.Count - 1].GetNameColorCode() + "が現れた！");
				return;
			}
		}

		// 配置できなかった場合
		LogManager.AddNewText("誰も来なかった…。");
	}
}

/// <summary>
/// Pairs an index into mEnemys with that enemy's distance to the player; used only for sorting the
/// action queue.
/// </summary>
internal class EnemyDist
{
	public int mIndex;
	public float mDist;
}
