/*
 * Runs one dungeon enemy, from setup through its turn choices to its on-screen motion. Init loads
 * stats, actions, drop item and texture from EnemyData, and may start the enemy asleep. Each turn,
 * IsCanAction rolls the special actions and checks their trigger conditions in IsCanUseAction,
 * storing the winner in mUseActionNo. DecideAction then queues that action or a normal attack with
 * CharacterManager, while DecideMoveDir and DecideMove queue a move or a wait instead. UpdateMove
 * animates the queued step frame by frame, and LateUpdate returns finished animations to Wait,
 * hides the dead and reapplies the texture block.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : Character
{
	/// <summary>
	/// Replaced wholesale in Init by the list from EnemyData; IsCanAction checks it for null before
	/// scanning it.
	/// </summary>
	private List<EnemyActionInfo> mEnemyActions = new List<EnemyActionInfo>();
	
	private MaterialPropertyBlock mMaterialPropertyBlock;
	// プロパティID
	private static int mIdMainTexture = Shader.PropertyToID("_MainTex");

	private Texture mTexture;

	// 行動せずプレイヤーを探していた判定
	private int mTrackCount = 0;

	// 使いたい行動の番号
	private int mUseActionNo = 0;

	//************************************************
	//					更新系
	//************************************************
	private void LateUpdate()
	{
		if(SceneInfo.mIsChangeScene)return;

		// Acts only once a non-Wait animation has played through (normalizedTime of 1 or more), is
		// not held by mIsKeepAnimation, and the enemy is alive.
		if(mAnimationType != Common.AnimationType.Wait && mIsKeepAnimation == false && mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f
			&& mLifeFlg == Common.CharacterLifeFlg.Alive)
		{
			if(mAnimationType == Common.AnimationType.Move)
			{
				// A finished Move animation falls back to Wait only when no continued move input,
				// dash move or later action step is running, so walking is not cut to idle between
				// steps.
				if(InputManager.mIsContinueMove == false)
				{
					if(mActionProcess <= CharacterActionProcess.Wait && GameData.mIsDashMove == false)
					{
						ChangeAnimation(Common.AnimationType.Wait, false);
					}
				}
			}
			else
			{
				ChangeAnimation(Common.AnimationType.Wait, false);
				// Animation-only actions have no move step to end them, so the end of the
				// animation also ends the action.
				if(mActionMoveType == Common.ActionMoveType.WaitOnlyAnimation)
				{
					mIsAction = false;
					mActionMoveType = Common.ActionMoveType.None;
				}
			}
		}
		
		if(mIsFlash)
		{
			UpdateFlashing();
		}
		
		LateUpdateProcess();
		mConditions.UpdateConditionIcon();
	}

	// 行動使用できる条件
	private bool IsCanUseAction(int actionNo)
	{
		// Confused or sealed enemies, and enemies not targeting the player, can use no special
		// action, whatever its trigger list says.
		if(mConditions.IsActive(Common.ConditionType.Confusion) || mConditions.IsActive(Common.ConditionType.Sealed))return false;
		if(mTargetInfo != Common.EnemyTatget.Player) return false;

		// An empty trigger list passes straight to the final true. Most conditions only reject, so
		// all of them must hold. Some branches below return a result at once, so any conditions
		// listed after them are never checked.
		for(int i = 0; i < mEnemyActions[actionNo].mTriggerConditions.Count; i++)
		{
			Common.TriggerCondition triggerCondition = mEnemyActions[actionNo].mTriggerConditions[i];
			if(triggerCondition == Common.TriggerCondition.CanAttackPlayer)
			{
				if(CharacterManager.IsCanAttack(mPosSquare, GetDirectionForPlayer(), "PlayerTag") == false)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.DropItemNone)
			{
				if(mDropItem != null)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.TargetPlayer)
			{
				if(mTargetInfo != Common.EnemyTatget.Player)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.HinderPlayer)
			{
				// Only applies while the player's destination square is a doorway.
				if(DungeonSquareManager.GetTerrain(CharacterManager.mPlayer.mAfterPosSquare) != Common.Terrain.Doorway)
				{
					return false;
				}

				List<Vector2Int> dirList = Common.GetDirectionVH();
				int noneWayCnt = 0;
				for(int j = 0; j < dirList.Count; j++)
				{
					Vector2Int pos = CharacterManager.mPlayer.mAfterPosSquare + dirList[j];
					if(DungeonSquareManager.GetTerrain(pos) == Common.Terrain.Way && CharacterManager.GetCharacter(pos) == null)
					{
						// Counts neighbouring squares in the directions from Common.GetDirectionVH
						// that are Way terrain with nobody on them. The condition holds when at
						// least one exists.
						noneWayCnt++;
					}
				}

				if(noneWayCnt == 0)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.InTheRoom)
			{
				Common.Terrain terrain = DungeonSquareManager.GetTerrain(mPosSquare);
				// Room terrain is the inclusive range RoomS to RoomLX, so any value outside it
				// counts as not in a room.
				if( terrain < Common.Terrain.RoomS || terrain > Common.Terrain.RoomLX)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.StraightLinePlayer)
			{
				Rect roomRect = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);

				// Outside the player's room, the action is allowed only if a normal attack toward
				// the player would also be possible.
				if(roomRect == null || roomRect.IsInRect(mAfterPosSquare) == false)
				{
					if( CharacterManager.IsCanAttack(mPosSquare, GetDirectionForPlayer(), "PlayerTag") == false)
					{
						return false;
					}
				}

				Vector2Int dir = CharacterManager.mPlayer.mAfterPosSquare - mPosSquare;
				// Requires the player on a straight or diagonal line. For example, an offset of
				// (3,3) or (2,0) passes and (2,1) fails.
				if(Common.AbsInt(dir.x) != Common.AbsInt(dir.y) && dir.x != 0 && dir.y != 0)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.StraightLinePlayer_2)
			{
				Rect roomRect = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);

				if(roomRect == null || roomRect.IsInRect(mAfterPosSquare) == false)
				{
					return false;
				}

				Vector2Int dir = CharacterManager.mPlayer.mAfterPosSquare - mPosSquare;
				int absx = Common.AbsInt(dir.x);
				int absy = Common.AbsInt(dir.y);
				if(absx != absy && absx != 0 && absy != 0)
				{
					return false;
				}

				// Also requires more than two squares of distance. For example, an offset of (3,0)
				// passes and (2,2) fails.
				if(Common.GetMaxInt(absx, absy) <= 2)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.ArroundEnemy)
			{
				bool isArroundEnemy = false;
				List<Vector2Int> allDirList = Common.GetAllDirection();
				for(int j = 0; j < allDirList.Count; j++)
				{
					Character enemy = EnemyManager.GetEnemy(mPosSquare + allDirList[j]);
					if(enemy != null)
					{
						isArroundEnemy = true;
						break;
					}
				}

				if(isArroundEnemy == false)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.SamePlayerRoom)
			{
				Rect roomRect = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);

				if(roomRect == null || roomRect.IsInRect(mAfterPosSquare) == false)
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.PlayerNotSleep)
			{
				if(CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.Sleep))
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.PlayerNotDefenseDown)
			{
				if(CharacterManager.mPlayer.mConditions.IsActive(Common.ConditionType.DefenseDown))
				{
					return false;
				}
			}
			else if(triggerCondition == Common.TriggerCondition.PlayerHpMaxMoreInit)
			{
				// Holds only when the player's max HP is above the level-1 AddHp value from the
				// player database.
				if(CharacterManager.mPlayer.GetHpMax() <= DataBaseManager.mPlayerDatabase.GetPlayerLvData(1).GetAddHp())
				{
					return false;
				}				
			}
			else if(triggerCondition == Common.TriggerCondition.AroundDeploy)
			{
				// Succeeds as soon as any neighbouring square in Common.GetAllDirection is free of
				// characters.
				List<Vector2Int> defaultDirList = Common.GetAllDirection();
				for(int b = 0; b < defaultDirList.Count; b++)
				{
					if(CharacterManager.GetCharacter(mPosSquare + defaultDirList[b]) == null)
					{
						return true;
					}
				}
				return false;
			}
			else if(triggerCondition == Common.TriggerCondition.NoEnemyUnitButtle)
			{
				// This and the next two branches return at once, so the action is allowed only
				// while no enemy of that unit ID exists.
				return !EnemyManager.IsExistEnemy(Common.EnemyId.M_Unit_Buttle);
			}
			else if(triggerCondition == Common.TriggerCondition.NoEnemyUnitBeam)
			{
				return !EnemyManager.IsExistEnemy(Common.EnemyId.M_Unit_Beam);
			}
			else if(triggerCondition == Common.TriggerCondition.NoEnemyUnitRepair)
			{
				return !EnemyManager.IsExistEnemy(Common.EnemyId.M_Unit_Repair);
			}
			else if(triggerCondition == Common.TriggerCondition.ArroundEnemyDamage)
			{
				List<Vector2Int> defaultDirList = Common.GetAllDirection();
				for(int b = 0; b < defaultDirList.Count; b++)
				{
					Character enemy = EnemyManager.GetEnemy(mPosSquare + defaultDirList[b]);
					// Looks for a neighbouring enemy below its max HP.
					if(enemy != null && enemy.GetHp() < enemy.GetHpMax())
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				// Any trigger condition without a branch here logs an error and blocks the action.
				Debug.LogError("行動使用判定 未完成");
				return false;
			}
		}

		return true;
	}

	// プレイヤーへのベクトルの方向
	private Vector2Int GetDirectionForPlayer()
	{
		Vector2Int playerVec = CharacterManager.mPlayer.mAfterPosSquare - mPosSquare;

		// Reduces each axis of the offset to the player with Common.ConvertPlusMinusZero, to get a
		// direction for the attack checks.
		return new Vector2Int(Common.ConvertPlusMinusZero(playerVec.x), Common.ConvertPlusMinusZero(playerVec.y));
	}

	/// <summary>
	/// Queues exactly one entry per call with CharacterManager: a move in the first direction that
	/// passes IsCanMoveNotPlayer, or a wait. A sleeping enemy always waits.
	/// </summary>
	private void DecideMove(Vector2Int direction)
	{
		if(mConditions.IsActive(Common.ConditionType.EnemySleep) == false)
		{
			if(mMoveType == Common.MoveType.Swim && DungeonSquareManager.GetTerrain(mPosSquare) == Common.Terrain.Water)
			{
				// A swimmer standing in water walks the player's position history from newest to
				// oldest. It steps onto the first recorded square that is adjacent, unoccupied and
				// reachable.
				for(int i = CharacterManager.mHistoryPlayerPos.Count - 1; i >= 0; i--)
				{
					if(Common.IsAdjacent(mPosSquare, CharacterManager.mHistoryPlayerPos[i]) && CharacterManager.GetCharacter(CharacterManager.mHistoryPlayerPos[i]) == null)
					{
						Vector2Int moveDir = CharacterManager.mHistoryPlayerPos[i] - mPosSquare;

						if(CharacterManager.IsCanMoveNotPlayer(mPosSquare, moveDir, mMoveType))
						{
							CharacterManager.AddMoveCharacter(this, moveDir);
							return;
						}
					}
				}
			}

			// Otherwise the candidates from Common.GetMoveDirList(direction) are tried in list
			// order.
			List<Vector2Int> moveDirList = Common.GetMoveDirList(direction);
			
			for(int i = 0; i < moveDirList.Count; i++)
			{
				if(CharacterManager.IsCanMoveNotPlayer(mPosSquare, moveDirList[i], mMoveType))
				{
					CharacterManager.AddMoveCharacter(this, moveDirList[i]);
					return;
				}
			}
		}

		CharacterManager.AddWaitCharacter(this);
	}

	//************************************************
	//					死亡処理
	//************************************************
	public void LateUpdateProcess()
	{
		// Runs the death cleanup only once the flash has ended, while the sprite still shows
		// (alpha above 0). UpdateDisplay(false) is expected to end that visible state.
		if(mLifeFlg == Common.CharacterLifeFlg.Death && mIsFlash == false && mSpriteRender.color.a > 0.0f)
		{
			mMapIcon.SetActiveFalse();
			mConditions.ClearCondition();
		
			UpdateDisplay(false);
		}
		
		// Applied every frame so the renderer keeps the texture stored in the block by Init.
		mSpriteRender.SetPropertyBlock(mMaterialPropertyBlock);
	}

	//************************************************
	//					初期化
	//************************************************
	public void Init(EnemyData enemyData, MapIcon mapIcon, bool sleep = false)
	{
		mEnemyId = enemyData.GetEnemyId();

		SetAIType(enemyData.GetEnemyAI());
		mMoveType = enemyData.GetMoveType();

		SetTarget(Common.EnemyTatget.None);
		mRace = enemyData.GetRace();

		mEnemyActions = enemyData.GetActionInfo();

		// ドロップアイテム
		Common.ItemId itemId = enemyData.GetDropItemId();
		if(itemId != Common.ItemId.None)
		{
			// The special rare-drop ID is a marker, not an item. It is swapped for a random pick
			// from the list below before the Item is built.
			if(itemId == Common.ItemId.SP_DROP_ITEM_RARE)
			{
				List<Common.ItemId> dropItemIdList = new List<Common.ItemId>()
				{
					Common.ItemId.W_Long,
					Common.ItemId.W_Gladius,
					Common.ItemId.S_Veteran,
					Common.ItemId.S_ResistanceFire,
					Common.ItemId.S_ResistanceExp,
					Common.ItemId.A_SearchCharacter,
					Common.ItemId.A_SearchItem,
					Common.ItemId.A_HealUp,
					Common.ItemId.HerbRevival,
					Common.ItemId.HerbLevelUp,
					Common.ItemId.CardPain,
					Common.ItemId.CardSleep,
					Common.ItemId.FoodBreadBig,
				};

				itemId = dropItemIdList[Common.GetRandomInt(0, dropItemIdList.Count)];
			}

			SetDropItem(new Item(itemId, false, true));
		}

		// 影をつける
		SetShadowActive(true);

		CharacterInit(enemyData.GetHp(), enemyData.GetAttack(), enemyData.GetDefense(), mapIcon, enemyData.GetEnemyName(), enemyData.GetMoveSpeed());
		mResistance.SetValue(enemyData.GetResistanceExplosion(), enemyData.GetResistanceFire());

		mExp = enemyData.GetExp();

		UpdateDisplay(true);

		// 設定する画像
		mMaterialPropertyBlock = new MaterialPropertyBlock();
		// Reads the renderer's current properties into the block first, so only the main texture
		// is overridden.
		mSpriteRender.GetPropertyBlock(mMaterialPropertyBlock);

		mTexture = enemyData.GetTexture();
		mMaterialPropertyBlock.SetTexture(mIdMainTexture, mTexture);

		// 25％で寝る状態
		if((GameData.IsLastFloor() == false && Common.GetRandomInt(0, 100) < 25) || sleep)
		{
			mConditions.AddSpCondition(this, Common.ConditionType.EnemySleep);
		}
	}

	// 行動せずプレイヤーを探していた判定
	public void UpdateTrackCount()
	{
		if(mTargetInfo == Common.EnemyTatget.Player)
		{
			mTrackCount++;
			// Drops the player target on the third call made without DiscoverPlayer resetting the
			// count. For example, the count goes 1, 2, 3 and is then cleared.
			if(mTrackCount >= 3)
			{
				SetTarget(Common.EnemyTatget.None);
				mTrackCount = 0;
			}
		}
	}
	
	public void DiscoverPlayer()
	{
		SetTarget(Common.EnemyTatget.Player);
		mTrackCount = 0;
	}
	
	public void SetActiveFalse()
	{
		gameObject.SetActive(false);
	}

	public void ResetEnemyInfo()
	{
		ResetInfo();
		// Clears the stored special action, so DecideAction falls back to a normal attack unless
		// IsCanAction picks a new one.
		mUseActionNo = -1;
	}

	public void DropItem()
	{
		if(mDropItem != null)
		{
			// アイテム出現
			ItemObjectManager.ItemDrop(mPosSquareDisplay, mDropItem, GetNameColorCode());
		}
	}

	// ***************************************************
	// 				移動判定処理
	// ***************************************************
	public void DecideMoveDir()
	{
		// Every path below queues a move or a wait, except one: reaching a target other than a
		// doorway only clears the target.
		if(mMoveType == Common.MoveType.NoMove)
		{
			CharacterManager.AddWaitCharacter(this);
			return;
		}

		if(mAiType == Common.EnemyAI.NearBoss)
		{
			Vector2Int bossPos = EnemyManager.GetBoosPos();
			// A negative x is taken as no boss on the floor. An enemy already next to the boss
			// also just waits.
			if(bossPos.x >= 0 && Common.IsAdjacent(mPosSquare, bossPos) == false)
			{
				Vector3 targetDir = DungeonSquareManager.GetSquareOriginalPos(bossPos) - DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
				Vector2Int moveDir = Common.GetNearDirection(new Vector2(targetDir.x, targetDir.y));
				DecideMove(moveDir);
			}
			else
			{
				CharacterManager.AddWaitCharacter(this);
			}
			return;
		}
		

		// At its target square, an enemy aiming for a doorway steps into a random adjacent Way
		// square, or onward in its facing direction. Any target is then cleared.
		if(mTargetPos == mPosSquare)
		{
			if(mTargetInfo == Common.EnemyTatget.Doorway)
			{
				// 出入り口付近にいる特殊処理
				List<Vector2Int> wayDirList = DungeonSquareManager.GetTerrainDirList(mPosSquare, Common.Terrain.Way);
				if(wayDirList.Count > 0)
				{
					DecideMove(wayDirList[Common.GetRandomInt(0, wayDirList.Count)]);
				}
				else
				{
					DecideMove(GetDirection());
				}
			}

			SetTarget(Common.EnemyTatget.None);

			return;
		}

		if(mTargetInfo == Common.EnemyTatget.Doorway)
		{
			// 出入り口付近にいる特殊処理
			if(Common.IsAdjacent(mPosSquare, mTargetPos))
			{
				// 入り口付近にいる敵が眠っていたら更新
				Character enemy = EnemyManager.GetEnemy(mTargetPos);
				if(enemy != null && enemy.mConditions.IsActive(Common.ConditionType.EnemySleep))
				{
					// Clearing and then setting the doorway target again makes SetTarget pick it
					// afresh when a sleeping enemy blocks the current one.
					SetTarget(Common.EnemyTatget.None);
					SetTarget(Common.EnemyTatget.Doorway);
				}
			}

			Vector3 targetDir = DungeonSquareManager.GetSquareOriginalPos(mTargetPos) - DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
			Vector2Int moveDir = Common.GetNearDirection(new Vector2(targetDir.x, targetDir.y));
			DecideMove(moveDir);
		}
		else if(mTargetInfo == Common.EnemyTatget.Player || mTargetInfo == Common.EnemyTatget.LastPlayerPos)
		{
			// The direction comes from the difference between the squares' world positions,
			// snapped by Common.GetNearDirection.
			Vector3 targetDir = DungeonSquareManager.GetSquareOriginalPos(mTargetPos) - DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
			Vector2Int moveDir = Common.GetNearDirection(new Vector2(targetDir.x, targetDir.y));

			if(mAiType == Common.EnemyAI.Normal)
			{
				DecideMove(moveDir);
			}
			else if(mAiType == Common.EnemyAI.Escape ||mAiType == Common.EnemyAI.Escape_Action)
			{
				if(DungeonSquareManager.GetTerrain(mPosSquare) == Common.Terrain.Doorway)
				{
					// 出入り口付近にいる特殊処理
					List<Vector2Int> wayDirList = DungeonSquareManager.GetTerrainDirList(mPosSquare, Common.Terrain.Way);
					if(wayDirList.Count > 0)
					{
						DecideMove(wayDirList[Common.GetRandomInt(0, wayDirList.Count)]);
					}
					else
					{
						DecideMove(GetDirection());
					}
				}
				else
				{
					// Fleeing AIs move directly away from the target, except on a doorway, where
					// they take a random passage out.
					DecideMove(-moveDir);
				}
			}
			else
			{
				Debug.LogError("AI不正：" + mAiType);
			}
		}
		else
		{
			// Terrain values below RoomS are treated as corridor. At a fork (two or more Way
			// directions, found with the reverse of the facing direction passed in), a random
			// branch is taken. Otherwise the enemy keeps its heading.
			if(DungeonSquareManager.GetTerrain(mPosSquare) < Common.Terrain.RoomS)
			{
				List<Vector2Int> wayDirList = DungeonSquareManager.GetTerrainDirList(mPosSquare, Common.Terrain.Way, -GetDirection());
				if(wayDirList.Count >= 2)
				{
					int rno = Common.GetRandomInt(0, wayDirList.Count);
					DecideMove(wayDirList[rno]);
				}
				else
				{
					DecideMove(GetDirection());
				}
			}
			else
			{
				DecideMove(GetDirection());
			}
		}
	}

	// ***************************************************
	// 				行動判定処理
	// ***************************************************
	public bool DecideAction()
	{
		// IsCanAction may overwrite mUseActionNo, so it must run before the index is read below.
		if(IsCanAction())
		{
			Vector3 targetDir = DungeonSquareManager.GetSquareOriginalPos(CharacterManager.mPlayer.mAfterPosSquare) - DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
			Vector2Int attackDir = Common.GetNearDirection(new Vector2(targetDir.x, targetDir.y));
			
			// 使いたい行動
			if(mUseActionNo >= 0)
			{
				SetDirection(Common.ConvertVector2IntToDirection(attackDir));
				CharacterManager.SetActionCharacter(this, mEnemyActions[mUseActionNo].mActionType, GetDirection());
				return true;
			}
			
			// Immobile enemies and boss guards never make normal attacks, even when IsCanAction
			// returned true for adjacency.
			if(mMoveType == Common.MoveType.NoMove || mAiType == Common.EnemyAI.NearBoss)return false;

			// 通常攻撃
			if(CharacterManager.IsCanAttack(mPosSquare, attackDir, "PlayerTag"))
			{
				if(mConditions.IsActive(Common.ConditionType.Confusion))
				{
					// A confused enemy still commits to an attack, but in a random direction.
					attackDir = Common.GetRandomDir();
				}
				SetDirection(attackDir);
				CharacterManager.SetActionCharacter(this, Common.CharacterActionType.NormalAttackEnemy, GetDirection());

				return true;
			}
		}

		return false;
	}

	// ***************************************************
	// 					行動
	// ***************************************************
	public override void UpdateMove()
	{
		// The first call of a move sets up the step. In dash mode, MoveEnd runs at once so the
		// enemy does not animate.
		if(mIsActionInit == false)
		{
			MoveStart();
			SetMoveInfo();
			mIsActionInit = true;

			if(GameData.mIsDash)
			{
				MoveEnd();
			}
		}
		
		if(mIsAction)
		{
			mMoveTime++;
			
			if(mActionWait == false)
			{
				SetPosition(GetOriginalPos() + mMoveDistOneFrame);
			}
			
			// Ends only when the counter equals mMoveTimeMax exactly, since it grows by one per
			// call.
			if(mMoveTime == mMoveTimeMax)
			{
				MoveEnd();
			}
		}
	}

	public bool IsCanAction()
	{
		// Escape AIs and sleeping enemies never act. Escape_Action AIs may still use special
		// actions.
		if(mAiType == Common.EnemyAI.Escape || mConditions.IsActive(Common.ConditionType.EnemySleep))
		{
			return false;
		}

		// 特殊行動判定
		if(mEnemyActions != null)
		{
			for(int i = 0; i < mEnemyActions.Count; i++)
			{
				// The action already held in mUseActionNo rolls 0, so it passes the probability
				// check whenever its mProbability is above 0. Other actions are scanned in list
				// order, and each needs a fresh roll below its mProbability. For example, with a
				// probability of 30, a roll of 29 passes and 30 fails.
				int rno = (i == mUseActionNo) ? 0 : Common.GetRandomInt(0, 100);
				
				if(rno < mEnemyActions[i].mProbability && IsCanUseAction(i))
				{
					mUseActionNo = i;
					return true;
				}
			}
		}

		// 通通常攻撃行動として起こる行動
		if(mAiType != Common.EnemyAI.Escape_Action && mTargetInfo == Common.EnemyTatget.Player && Common.IsAdjacent(CharacterManager.mPlayer.mAfterPosSquare, mPosSquare))
		{
			Vector3 targetDir = DungeonSquareManager.GetSquareOriginalPos(CharacterManager.mPlayer.mAfterPosSquare) - DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
			Vector2Int attackDir = Common.GetNearDirection(new Vector2(targetDir.x, targetDir.y));
			if(CharacterManager.IsCanAttack(mPosSquare, attackDir, "PlayerTag"))
			{
				return true;
			}
		}

		return false;
	}
}

/// <summary>
/// Holds one special action for an enemy: the trigger conditions that must hold, a percentage
/// compared against a roll from GetRandomInt(0, 100), and the action type queued when it is chosen.
/// </summary>
public class EnemyActionInfo
{
	public List<Common.TriggerCondition> mTriggerConditions{get; private set;}
	public int mProbability{get; private set;}
	public Common.CharacterActionType mActionType{get; private set;}
	
	public void SetTrrigerConditions(List<Common.TriggerCondition> triggerConditions){mTriggerConditions = triggerConditions;}
	public void SetProbability(int probability){mProbability = probability;}
	public void SetActionType(Common.CharacterActionType actionType){mActionType = actionType;}
}
