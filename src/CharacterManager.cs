/*
 * Coordinates the turn for the player and the enemies. It keeps one running action in
 * mActionCharacter, a queue of stocked actions, and a list of characters walking or waiting this
 * turn. UpdateAction is called repeatedly. It runs the current action until RunAction reports it
 * is done, then takes the next stocked action or asks EnemyManager to decide. With no action set,
 * it steps every mover until none reports mIsAction, and with nothing left it switches GameProcess
 * to TurnEnd. Init must run first, because it finds the Player and creates the lists the other
 * methods use.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public static class CharacterManager
{
	/// <summary>
	/// Set by ResetStockAction. While it is true, DecideCharacterAction does not ask enemies for
	/// further actions; TurnEnd and Reset clear it.
	/// </summary>
	private static bool mIsTurnEnd;

	/// <summary>
	/// Characters whose walk or wait resolves this turn. UpdateAction steps each of them and clears
	/// the list once none reports mIsAction.
	/// </summary>
	public static List<Character> mMoveCharacteres { get; private set; }
	/// <summary>
	/// The one action being run. When it is null, UpdateAction processes the move list, or ends the
	/// turn if that list is empty.
	/// </summary>
	public static CharacterActionInfo mActionCharacter { get; private set; }
	/// <summary>
	/// SetNextAction takes entries from the front, so stocked actions run in the order they were
	/// added.
	/// </summary>
	private static List<CharacterActionInfo> mStockActions = new List<CharacterActionInfo>();// 複数指定なし攻撃用ストック(敵が複数の場合など)

	public static Player mPlayer { get; private set; }
	public static bool mIsPlayerMove { get; private set; }

	/// <summary>
	/// AddHistoryPlayerPos keeps at most three entries, oldest first, and never two equal entries
	/// in a row.
	/// </summary>
	public static List<Vector2Int> mHistoryPlayerPos { get; private set; }// 敵移動方向決め用プレイヤー履歴

	#region characterr     

	/// <summary>
	/// Reset and ResetTutorial call this after the player is deployed and before enemies are placed
	/// again.
	/// </summary>
	private static void CharacterClear()
	{
		mHistoryPlayerPos.Clear();

		EnemyManager.EnemyClear();
	}

	/// <summary>
	/// Moves the front stocked action into mActionCharacter. With an empty queue, mActionCharacter
	/// is left as it is.
	/// </summary>
	private static void SetNextAction()
	{
		if (mStockActions.Count > 0)
		{
			mActionCharacter = mStockActions[0];

			mStockActions.RemoveAt(0);
		}
	}

	public static void Init()
	{
		// GameObject.Find returns null when no object has this name, and the GetComponent call
		// would then throw.
		mPlayer = GameObject.Find("Player").GetComponent<Player>();

		mMoveCharacteres = new List<Character>();

		mActionCharacter = new CharacterActionInfo();

		// Init ends with no action pending, so the first UpdateAction call goes to the move list.
		mActionCharacter = null;

		mIsTurnEnd = false;

		mHistoryPlayerPos = new List<Vector2Int>();
	}

	/// <summary>
	/// Replaces the current action with a player throw. It picks the first target on a straight
	/// line, plays the throw motion and sound, then flies the item using the icon for
	/// DirectionManager.mItem's type.
	/// </summary>
	public static void AddCharacterActionThrowItem(ItemThrowData throwData, string itemName)
	{
		CharacterActionInfo info = new CharacterActionInfo();

		ActionInfo action = new ActionInfo();

		info.SetUser(mPlayer);

		action.AddAction(new ActionProcessDesideTarget(Common.EffectRange.StraightLineFirst, 10));

		action.AddAction(new ActionProcessMotion(Common.AnimationType.Throw, false, false,
				Common.ActionMoveType.None, Common.ActionMoveType.None, Common.SE_Id.Throw, 0f, 0f));

		action.AddAction(new ActionProcessItemThrow(itemName, DataBaseManager.mIconDatabase.GetItemIcon(DirectionManager.mItem.mItemType), throwData));

		info.AddActionInfo(action);

		mActionCharacter = info;
	}

	/// <summary>
	/// This method and the two below call into mActionCharacter, so an action must already be set.
	/// </summary>
	public static void AddActionProcess(ActionProcess actionProcess)
	{
		mActionCharacter.AddActionInfoRunningAction(actionProcess);
	}

	/// <summary>
	/// Conditions.AddCondition uses this to put status-effect processes into the action that is
	/// running.
	/// </summary>
	public static void InsertActionProcess(ActionProcess actionProcess)
	{
		mActionCharacter.InsertNextActionInfoRunnningAction(actionProcess);
	}

	public static void CanselActionProcess()
	{
		mActionCharacter.CanselAction();
	}

	/// <summary>
	/// Drops every queued action and sets mIsTurnEnd. The current action still finishes, but
	/// afterwards no new enemy decisions are made this turn.
	/// </summary>
	public static void ResetStockAction()
	{
		mStockActions.Clear();

		mIsTurnEnd = true;
	}

	#region GetCharacter

	/// <summary>
	/// 位置からキャラクターを取得 
	/// </summary>
	/// <param name="squarePos"></param>
	/// <returns></returns>
	public static Character GetCharacter(Vector2Int squarePos)
	{
		// An enemy wins over the player when both match the square. The player is matched on
		// mAfterPosSquare, its destination square; the display variant below compares
		// mPosSquareDisplay instead.
		Character character = EnemyManager.GetEnemy(squarePos);

		if (character != null)
		{
			return character;
		}

		if (mPlayer.mAfterPosSquare == squarePos)
		{
			return mPlayer;
		}

		return null;
	}

	/// <summary>
	/// 位置からキャラクターを取得 
	/// </summary>
	/// <param name="squarePos"></param>
	/// <returns></returns>
	public static Character GetCharacterUsingDisplayPos(Vector2Int squarePosDisplay)
	{
		Character character = EnemyManager.GetEnemyUsingDisplayPos(squarePosDisplay);

		if (character != null)
		{
			return character;
		}

		if (mPlayer.mPosSquareDisplay == squarePosDisplay)
		{
			return mPlayer;
		}

		return null;
	}

	#endregion GetCharacter

	public static Vector3 GetCharacterDeployPos(Vector2Int squarePos)
	{
		var origin = DungeonSquareManager.GetSquareOriginalPos(squarePos);

		// Characters stand 32 units above the square's origin in y.
		return new Vector3(origin.x, origin.y + 32f, origin.z);
	}

	/// <summary>
	/// Every floor square that holds neither an enemy nor the player. Returns an empty list when
	/// all of them are occupied.
	/// </summary>
	public static List<Vector2Int> GetCanDeployPos()
	{
		var floorList = DungeonSquareManager.GetFloorPosList();

		List<Vector2Int> canDeployPosList = new List<Vector2Int>();

		foreach (var floor in floorList)
		{
			if (GetCharacter(floor) == null)
			{
				canDeployPosList.Add(floor);
			}
		}

		return canDeployPosList;
	}

	// 現在位置の部屋以外で出現可能な位置をランダムに取得する
	public static Vector2Int GetOtherRoomPos(Vector2Int pos)
	{
		// When other rooms have floors, a free one is picked uniformly at random. When they have
		// none, the error is logged and pos is returned unchanged.
		var otherRoomFloorList = DungeonSquareManager.GetOtherRoomFloorPosList(pos);

		if (otherRoomFloorList.Count > 0)
		{
			List<Vector2Int> canDeployPosList = new List<Vector2Int>();

			foreach (var floor in otherRoomFloorList)
			{
				if (GetCharacter(floor) == null)
				{
					canDeployPosList.Add(floor);
				}
			}

			// Throws an index error if every floor in the other rooms is occupied, because
			// the list of free floors is then empty.
			return canDeployPosList[Common.GetRandomInt(0, canDeployPosList.Count)];
		}

		Debug.LogError("現在位置以外に出現可能な位置がない : " + pos);

		return pos;
	}

	// プレイヤーの部屋以外に出現可能な位置を取得する
	public static List<Vector2Int> GetCanDeployPosNotPlayerRoom()
	{
		var floorList = DungeonSquareManager.GetFloorPosList();

		List<Vector2Int> canDeployPosList = new List<Vector2Int>();

		// A null room (for example, the player standing in a passage) makes every free floor
		// qualify, including nearby ones.
		var playerRoomInfo = DungeonSquareManager.GetRoomRect(mPlayer.mAfterPosSquare);

		if (playerRoomInfo != null)
		{
			foreach (var floor in floorList)
			{
				if (GetCharacter(floor) == null && playerRoomInfo.IsInRect(floor) == false)
				{
					canDeployPosList.Add(floor);
				}
			}
		}
		else
		{
			foreach (var floor in floorList)
			{
				if (GetCharacter(floor) == null)
				{
					canDeployPosList.Add(floor);
				}
			}
		}

		return canDeployPosList;
	}

	/// <summary>
	/// Attack toward the adjacent square is allowed only when the character there carries
	/// tartgetTag and no square from Common.GetSideDirection(direction) is a wall.
	/// </summary>
	public static bool IsCanAttack(Vector2Int posSquare, Vector2Int direction, string tartgetTag)
	{
		Character attackTarget = GetCharacter(posSquare + direction);

		if (attackTarget != null)
		{
			if (attackTarget.tag == tartgetTag)
			{
				foreach (var sideDir in Common.GetSideDirection(direction))
				{
					if (DungeonSquareManager.GetTerrain(posSquare + sideDir) == Common.Terrain.Wall)
					{
						return false;
					}
				}

				return true;
			}
		}

		return false;
	}

	public static List<Vector2Int> GetCanMoveDirection(Vector2Int squarePos, Common.MoveType moveType)
	{
		// Uses IsCanMoveNotPlayer, so a square holding the player also counts as blocked.
		List<Vector2Int> directionList = Common.GetAllDirection();

		List<Vector2Int> canMoveDirection = new List<Vector2Int>();

		foreach (var direction in directionList)
		{
			if (IsCanMoveNotPlayer(squarePos, direction, moveType))
			{
				canMoveDirection.Add(direction);
			}
		}

		return canMoveDirection;
	}

	/// <summary>
	/// Normal movement passes Floor, Way, Doorway and Stairs; Swim also passes Water. Any other
	/// move type always returns false.
	/// </summary>
	public static bool IsCanMoveTerrain(Common.Terrain terrain, Common.MoveType moveType)
	{
		if (moveType == Common.MoveType.Normal)
		{
			if (terrain == Common.Terrain.Floor || terrain == Common.Terrain.Way || terrain == Common.Terrain.Doorway
				|| terrain == Common.Terrain.Stairs)
			{
				return true;
			}
		}

		if (moveType == Common.MoveType.Swim)
		{
			if (terrain == Common.Terrain.Floor || terrain == Common.Terrain.Way || terrain == Common.Terrain.Doorway
				|| terrain == Common.Terrain.Stairs || terrain == Common.Terrain.Water)
			{
				return true;
			}
		}

		return false;
	}

	public static void UpdateAnimationSpeed()
	{
		mPlayer.UpdateAnimationSpeed();

		EnemyManager.UpdateAnimationSpeed();
	}

	/// <summary>
	/// The target square must be passable and free of enemies. For a diagonal step, any side square
	/// that is a wall blocks it. Enemies block only if they stand on every side square, so one
	/// enemy beside the path is allowed.
	/// </summary>
	public static bool IsCanMovePlayer(Vector2Int direction)
	{
		Vector2Int posSquare = mPlayer.GetPosSquare();

		Vector2Int posCheck = posSquare + direction;

		if (IsCanMoveTerrain(DungeonSquareManager.GetTerrain(posCheck), mPlayer.mMoveType) == false || EnemyManager.GetEnemy(posCheck) != null)
		{
			return false;
		}

		if (direction.x != 0 && direction.y != 0)
		{
			List<Vector2Int> sideDirection = Common.GetSideDirection(direction);

			int enemyCont = 0;

			for (int i = 0; i < sideDirection.Count; i++)
			{
				posCheck = posSquare + sideDirection[i];

				if (DungeonSquareManager.GetTerrain(posCheck) == Common.Terrain.Wall)
				{
					return false;
				}

				if (EnemyManager.GetEnemy(posCheck) != null)
				{
					enemyCont++;
				}
			}

			if (enemyCont == sideDirection.Count)
			{
				return false;
			}
		}

		return true;
	}

	public static bool IsCanMoveNotPlayer(Vector2Int pos, Vector2Int direction, Common.MoveType moveType)
	{
		Vector2Int posCheck = pos + direction;

		// Unlike the player check, the target square must hold no character at all, player
		// included. The side squares below still count only enemies.
		if (IsCanMoveTerrain(DungeonSquareManager.GetTerrain(posCheck), moveType) == false || GetCharacter(posCheck) != null)
		{
			return false;
		}

		if (direction.x != 0 && direction.y != 0)
		{
			List<Vector2Int> sideDirection = Common.GetSideDirection(direction);

			int enemyCont = 0;

			for (int i = 0; i < sideDirection.Count; i++)
			{
				posCheck = pos + sideDirection[i];

				if (DungeonSquareManager.GetTerrain(posCheck) == Common.Terrain.Wall)
				{
					return false;
				}

				if (EnemyManager.GetEnemy(posCheck) != null)
				{
					enemyCont++;
				}
			}

			if (enemyCont == sideDirection.Count)
			{
				return false;
			}
		}

		return true;
	}

	// 行動が決まっているキャラクター
	public static void AddWaitCharacter(Character character)
	{
		if (character.tag == "PlayerTag")
		{
			mIsPlayerMove = true;
		}

		mMoveCharacteres.Add(character);

		character.DecideCharacterActionWait();
	}

	// 移動するキャラクター
	public static void AddMoveCharacter(Character character, Vector2Int direction)
	{
		if (character.tag == "PlayerTag")
		{
			mIsPlayerMove = true;
		}

		// 足止め判定
		if (character.mConditions.IsActive(Common.ConditionType.FootHold))
		{
			character.SetDirection(direction);

			AddWaitCharacter(character);

			if (character.tag == "PlayerTag")
			{
				LogManager.AddNewText("足止め状態なので動けない！");
			}

			return;
		}

		// 混乱状態
		if (character.mConditions.IsActive(Common.ConditionType.Confusion))
		{
			// A confused character gets a random legal direction. The (0,0) result means no
			// direction was free, so the character waits instead.
			direction = GetRandomMoveDir(character.GetPosSquare(), character.mMoveType, character.tag == "PlayerTag");

			if (direction.x == 0 && direction.y == 0)
			{
				AddWaitCharacter(character);

				return;
			}
		}

		mMoveCharacteres.Add(character);

		character.DecideCharacterActionMove(direction);
	}

	/// <summary>
	/// Takes a fresh action of this type from the database, binds the user, and starts it at once.
	/// It also ends dashing and clears arrow input.
	/// </summary>
	public static void SetActionCharacter(Character character, Common.CharacterActionType characterActionType, Vector2Int direction)
	{
		mActionCharacter = DataBaseManager.mCharacterActionDatabase.GetCharacterAction(characterActionType);

		mActionCharacter.SetUser(character);

		character.DecideCharacterActionAction(direction);

		GameData.UpdateDashMove(false);

		InputManager.DeleteInputArrowButton();
	}

	public static void AddStockAction(Character character, Common.CharacterActionType characterActionType, Vector2Int direction)
	{
		// The entry just added is the last one, so the next line binds its user through Count - 1.
		mStockActions.Add(DataBaseManager.mCharacterActionDatabase.GetCharacterAction(characterActionType));

		mStockActions[mStockActions.Count - 1].SetUser(character);

		GameData.UpdateDashMove(false);

		InputManager.DeleteInputArrowButton();
	}

	/// <summary>
	/// Decides whether a dash goes on by checking stop reasons in order. These are: standing on a
	/// doorway or stairs; the swimming cases; a blocked square or visible trap ahead; an enemy in
	/// any checked direction; an item or the stairs in a checked direction other than straight
	/// ahead; diagonal wall or enemy rules; a branching passage; and FootHold or Confusion.
	/// </summary>
	public static bool IsContinueDash()
	{
		Vector2Int posSquare = mPlayer.GetPosSquare();

		Common.Terrain terrain = DungeonSquareManager.GetTerrain(posSquare);

		if (terrain == Common.Terrain.Doorway || terrain == Common.Terrain.Stairs)
		{
			return false;
		}

		if (mPlayer.mMoveType == Common.MoveType.Swim)// 水上移動する場合
		{
			Vector2Int direction = mPlayer.GetDirection();

			if (terrain == Common.Terrain.Floor || terrain == Common.Terrain.Way)
			{
				// 1マス前に水がある場合は終了
				if (DungeonSquareManager.GetTerrain(posSquare + direction) == Common.Terrain.Water)
				{
					return false;
				}

				// 縦横移動の場合は斜め方向に水マスがある可能性があるため確認する
				if (direction.x == 0 || direction.y == 0)
				{
					var dirHVList = Common.GetDirectionLeftAndRight(direction);

					for (int i = 0; i < dirHVList.Count; i++)
					{
						// 斜め方向のマスに水がある場合で
						if (DungeonSquareManager.GetTerrain(posSquare + dirHVList[i]) == Common.Terrain.Water)
						{
							var sideDirList = Common.GetSideDirectionVH(dirHVList[i]);

							// 片側のみ陸地指定されている場合は止める
							if (sideDirList.Count == 2)
							{
								// The dash stops only when both side squares from
								// GetSideDirectionVH are walls.
								if (DungeonSquareManager.GetTerrain(posSquare + sideDirList[0]) == Common.Terrain.Wall
									&& DungeonSquareManager.GetTerrain(posSquare + sideDirList[1]) == Common.Terrain.Wall)
								{
									return false;
								}
							}
						}
					}
				}
			}

			// 陸から水上に移動中に斜め方向に水があった場合は止める
			if (DungeonSquareManager.GetTerrain(posSquare - mPlayer.GetDirection()) == Common.Terrain.Water)
			{
				if (terrain != Common.Terrain.Water)
				{
					return false;
				}
			}
		}

		Vector2Int posCheck = posSquare + mPlayer.GetDirection();

		if (IsCanMoveTerrain(DungeonSquareManager.GetTerrain(posCheck), mPlayer.mMoveType) == false || TrapManager.IsDisplayTrap(posCheck))
		{
			return false;
		}

		Vector2Int dashDirection = mPlayer.GetDirection();

		var enemyPosList = EnemyManager.GetEnemyPosList();

		var itemObejctPosList = ItemObjectManager.GetItemPosList();

		// The three directions from GetThreeDirection plus right and left of the dash. Only the
		// straight-ahead direction ignores items and the stairs.
		var checkDirectionList = Common.GetThreeDirection(dashDirection);

		checkDirectionList.Add(Common.GetRightDirection(dashDirection));

		checkDirectionList.Add(Common.GetLeftDirection(dashDirection));

		foreach (var checkDir in checkDirectionList)
		{
			var checkPos = posSquare + checkDir;

			if (enemyPosList.Contains(checkPos))
			{
				return false;
			}

			if (checkDir != dashDirection)
			{
				if (itemObejctPosList.Contains(checkPos) || checkPos == DungeonSquareManager.mStairsPos)
				{
					return false;
				}
			}
		}

		if (dashDirection.x != 0 && dashDirection.y != 0)
		{
			var sideDirectionList = Common.GetSideDirection(dashDirection);

			int enemyCont = 0;

			foreach (var sideDirection in sideDirectionList)
			{
				Vector2Int pos = posSquare + sideDirection;

				if (DungeonSquareManager.GetTerrain(pos) == Common.Terrain.Wall)
				{
					return false;
				}

				if (EnemyManager.GetEnemy(pos) != null)
				{
					enemyCont++;
				}
			}

			if (enemyCont == sideDirectionList.Count)
			{
				return false;
			}
		}

		// 通路は真後ろに戻れないので、そこに到着時は止める
		if (terrain == Common.Terrain.Way)
		{
			// Passage directions are looked up with the reverse of the dash excluded. Two or more
			// left means the passage branches here.
			var wayDirList = DungeonSquareManager.GetTerrainDirList(posSquare, Common.Terrain.Way, -dashDirection);

			if (wayDirList.Count >= 2)// 分岐している場合は止める
			{
				return false;
			}
		}
		if (mPlayer.mConditions.IsActive(Common.ConditionType.FootHold) || mPlayer.mConditions.IsActive(Common.ConditionType.Confusion))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Collects the legal directions and picks one uniformly. The player branch ignores pos and
	/// moveType and uses IsCanMovePlayer. Returns (0,0) when nothing is free, which
	/// AddMoveCharacter treats as waiting.
	/// </summary>
	public static Vector2Int GetRandomMoveDir(Vector2Int pos, Common.MoveType moveType, bool isPlayer)
	{
		var dirList = Common.GetAllDirection();

		List<Vector2Int> canMoveDir = new List<Vector2Int>();

		if (isPlayer)
		{
			foreach (var dir in dirList)
			{
				if (IsCanMovePlayer(dir))
				{
					canMoveDir.Add(dir);
				}
			}
		}
		else
		{
			foreach (var dir in dirList)
			{
				if (IsCanMoveNotPlayer(pos, dir, moveType))
				{
					canMoveDir.Add(dir);
				}
			}
		}

		if (canMoveDir.Count > 0)
		{
			// GetRandomInt excludes its upper bound, so the index is valid.
			return canMoveDir[Common.GetRandomInt(0, canMoveDir.Count)];
		}

		return new Vector2Int(0, 0);
	}

	public static void Reset(bool initGame)
	{
		// A boss floor is the last floor of a dungeon whose clear condition is DefeatTheBoss.
		// There the player starts on fixed square (19,17); otherwise the player starts on a random
		// floor square.
		bool isBossFloor = GameData.IsLastFloor() && GameData.mDungeonData.GetClearCondition() == Common.ClearCondition.DefeatTheBoss;

		Vector2Int playerDeployPos;

		if (isBossFloor)
		{
			playerDeployPos = new Vector2Int(19, 17);
		}
		else
		{
			var floorList = DungeonSquareManager.GetFloorPosList();

			playerDeployPos = floorList[Common.GetRandomInt(0, floorList.Count)];
		}

		// The player is deployed and initialised before the old enemies are cleared and the new
		// ones are placed.
		mPlayer.Deploy(GetCharacterDeployPos(playerDeployPos), playerDeployPos);

		mPlayer.Init(initGame);

		CharacterClear();

		EnemyManager.DeployEnemyInit(isBossFloor);

		mIsTurnEnd = false;

		mIsPlayerMove = false;

		mPlayer.ResetInfo();

		EnemyManager.ResetEnemyInfo();

		EnemyManager.UpdateTarget();
	}

	/// <summary>
	/// Like Reset, but with a fixed start square and tutorial enemies, and without the
	/// ResetEnemyInfo and UpdateTarget calls.
	/// </summary>
	public static void ResetTutorial(bool initGame)
	{
		Vector2Int playerDeployPos = new Vector2Int(8, 19);

		mPlayer.Deploy(GetCharacterDeployPos(playerDeployPos), playerDeployPos);

		mPlayer.Init(initGame);

		CharacterClear();

		EnemyManager.DeployTutorialEnemyInit();

		mIsTurnEnd = false;

		mIsPlayerMove = false;

		mPlayer.ResetInfo();
	}

	/// <summary>
	/// Called repeatedly until the turn ends. For example, with two movers where the first is done
	/// and the second still has mIsAction set, waitCont is 1 and the list stays. On a later call
	/// both are idle, so waitCont equals 2, the list is cleared, and the next stocked action or
	/// enemy decision follows.
	/// </summary>
	public static void UpdateAction()
	{
		if (mActionCharacter != null)
		{

			if (mActionCharacter.RunAction())
			{
				mActionCharacter = null;

				if (mStockActions.Count > 0)
				{
					SetNextAction();
				}
				else
				{
					DecideCharacterAction();
				}
			}
		}
		else if (mMoveCharacteres.Count > 0)
		{
			int waitCont = 0;

			for (int i = 0; i < mMoveCharacteres.Count; i++)
			{
				mMoveCharacteres[i].UpdateMove();

				if (mMoveCharacteres[i].mIsAction == false)
				{
					waitCont++;
				}
			}

			if (waitCont == mMoveCharacteres.Count)
			{
				mMoveCharacteres.Clear();

				if (mStockActions.Count > 0)
				{
					SetNextAction();
				}
				else
				{
					DecideCharacterAction();
				}
			}
		}
		else
		{
			// With no action and no movers left, the turn is over.
			GameProcess.SetProcess(GameProcess.Process.TurnEnd);
		}
	}

	public static void DecideCharacterAction()
	{
		if (mIsTurnEnd)
		{
			return;
		}

		// 各キャラクターの移動方向を決定する
		EnemyManager.DecideAction();
	}

	/// <summary>
	/// Clears both turn flags and resets per-turn info on the player and the enemies before calling
	/// GameData.UpdateTurn.
	/// </summary>
	public static void TurnEnd()
	{
		mIsTurnEnd = false;

		mIsPlayerMove = false;

		mPlayer.ResetInfo();

		EnemyManager.ResetEnemyInfo();

		GameData.UpdateTurn();
	}

	// プレイヤーの位置履歴追加
	public static void AddHistoryPlayerPos()
	{
		mPlayer.UpdateLastPos();

		if (mHistoryPlayerPos.Count == 0)
		{
			mHistoryPlayerPos.Add(mPlayer.mLastPos);

			return;
		}

		if (mHistoryPlayerPos[mHistoryPlayerPos.Count - 1] != mPlayer.mLastPos)
		{
			// 最新3歩に残す
			if (mHistoryPlayerPos.Count >= 3)
			{
				mHistoryPlayerPos.RemoveAt(0);
			}

			mHistoryPlayerPos.Add(mPlayer.mLastPos);
		}
	}

	#endregion character
}
