/*
 * Handles the player character: HP, stamina, level and experience shown on UI gauges and text,
 * per-frame animation upkeep, stepwise movement, and end-of-turn upkeep. UpdateMove moves the
 * player over mMoveTimeMax frames, then on arrival checks for stairs, picks up an item and
 * triggers traps. AfterActionProcess runs after each action: it regenerates HP unless damage was
 * taken this turn, spends stamina, or costs HP once stamina is gone. UpdateExp turns gained
 * experience into level-ups from the player database and queues a single LevelUp action with
 * CharacterManager.
 */
using UnityEngine;
using static Common;
using Constant;
using UnityEngine.UI;

public class Player : Character
{
    [SerializeField] private MapIcon mMapIconPlayer;
    [SerializeField] private Image mHpGauge;
    [SerializeField] private Image mStaminaGauge;
    [SerializeField] private Image mExpGauge;
    [SerializeField] private Text mTextHp;
    [SerializeField] private Text mTextStamina;
    [SerializeField] private Text mTextLv;

    /// <summary>
    /// Set when a LevelUp action is queued and cleared when the LevelUp animation finishes in
    /// LateUpdate, so several level-ups in a row queue just one action.
    /// </summary>
    private bool mLevelUpFlg;
    /// <summary>
    /// Set by UpdateDamageFlg and cleared by ResetInfo; while set, AfterActionProcess skips natural
    /// HP regeneration.
    /// </summary>
    private bool mIsDamageTurn;

    /// <summary>
    /// RecoverStamina clears this so the turn the player regains stamina does not also spend one;
    /// AfterActionProcess sets it back to true.
    /// </summary>
    private bool mIsReduceStamina;

    /// <summary>	最大スタミナ	</summary>
    public int mStaminaMax { get; private set; }
    /// <summary>	スタミナ	</summary>
    public int mStamina { get; private set; }
    /// <summary>レベル</summary>
    public int mLv { get; private set; }
    /// <summary>会話可能か</summary>
    public bool mIsCanTalk { get; private set; }

    /// <summary>キャラクター画像の向き</summary>
    public PlayerImageDirection mImageDirection { get; private set; }
    /// <summary>クリティカル</summary>
    public int mCritical { get; private set; }

    /// <summary>前回の座標</summary>
    public Vector2Int mLastPos { get; private set; }

    private void LateUpdate()
    {		
		// シーン遷移開始しているなら、一番上書きされたくない
		if (SceneInfo.mIsChangeScene)
		{
			return;
		}

        if (mAnimationType != AnimationType.Wait && !mIsKeepAnimation)
        {
            // A normalized time of 1 or more means the layer-0 state has played through once. A
            // move animation keeps running during continuous move input, dashing, or an action
            // step past Wait.
            if (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                // 移動時、行動ウェイトが入っていないなら

                if (mAnimationType == AnimationType.Move)
                {  
					if (!InputManager.mIsContinueMove && mActionProcess <= CharacterActionProcess.Wait && !GameData.mIsDashMove)
					{
	                    ChangeAnimation(AnimationType.Wait);
					}
				}
				else
				{
					// 上向きになるので治す
					if (mAnimationType == AnimationType.LevelUp)
					{
                       mLevelUpFlg = false;
                    }

					ChangeAnimation(AnimationType.Wait);
				}

                // For WaitOnlyAnimation, the action ends when the animation ends.
                if (mActionMoveType == ActionMoveType.WaitOnlyAnimation)
                {
                    mIsAction = false;
                    mActionMoveType = ActionMoveType.None;
                }
            }
        }

        PlayerEquipmentObjectManager.LateUpdateProcess();

        if (mIsFlash)
        {
            UpdateFlashing();
        }

        mConditions.UpdateConditionIcon();
    }

    private void UpdateExpDisplay()
    {
        // Thresholds are cumulative, so the gauge shows progress within the current level. If they
        // are 10 and 25 and mExp is 16, the fill is 6 / 15 = 0.4.
        int currentLvNeededExp = DataBaseManager.mPlayerDatabase.GetNextNeededExp(mLv - 1);
        int nextLvNeededExp = DataBaseManager.mPlayerDatabase.GetNextNeededExp(mLv);
        mExpGauge.fillAmount = (float)(mExp - currentLvNeededExp) / (nextLvNeededExp - currentLvNeededExp);
    }

    private void UpdateLvDisplay()
    {
        mTextLv.text = "Lv." + mLv.ToString();
    }

    public override void UpdateMove()
    {
        if (mIsActionInit == false)
        {
            // 移動開始
            MoveStart();
            // 移動に関する情報のセット
            SetMoveInfo();
            // Setup runs once per move. A dash ends the move right away, so the player arrives
            // within the same call.
            mIsActionInit = true;

            // ダッシュなら移動終了の処理挟んで瞬時に移動させる(エフェクトだけは出したいので、一瞬だけActive)
            if (GameData.mIsDash)
            {
                MoveEnd();
            }
        }

        if (mIsAction)
        {
            // mMoveTime must land exactly on mMoveTimeMax for MoveEnd to run.
            mMoveTime++;

            // 移動ウェイト中じゃないなら移動
            if (mActionWait == false)
            {
                SetPosition(GetOriginalPos() + mMoveDistOneFrame);
            }

            // 移動終了
            if (mMoveTime == mMoveTimeMax)
            {
                // 移動終了
                MoveEnd();
            }
        }

        // 移動アニメーション終了後
        if (mIsAction == false && mActionWait == false)
        {
            // 階段あるか
            if (DungeonSquareManager.GetTerrain(mPosSquare) == Terrain.Stairs)
            {
                // These arrival checks run on any call where no move or wait is in progress.
                WindowManager.OpenStairsWindow();
            }

            // 回収できるアイテムがあるか
            ItemObject itemObject = ItemObjectManager.GetItemObject(mPosSquare);
            if (itemObject != null)
            {
                // The item leaves the floor only when it fits in the item box. A dash stops at an
                // item square either way.
                if (ItemBox.AddItem(itemObject.GetItem(), true))
                {
                    ItemObjectManager.DeleteItem(mPosSquare);
                }

                // 歩行移動のため、ダッシュ終了・入力を受け付けない
                if (GameData.mIsDashMove)
                {
					InputManager.SetContinueMove(false);
                    InputManager.InputClear();
                    GameData.UpdateDashMove(false);
                }
            }

			// 罠の判定
			TrapManager.SteppedOnTrap(mPosSquare);
        }
    }

    public void UpdateDisplay(bool display)
    {
        // 自身の表示・非表示だけじゃなく、武器防具の表示も考慮しなきゃならない
        // 装備の状態も加味しなきゃならないから、
        //  装備をする・表示非表示してもいいようにプレイヤーから設定してもらうことに
        Debug.LogError("プレイヤーのが実行");
        base.UpdateDisplay(display);
    }

    public void Init(bool initGame)
    {
        // A new game resets to level 1 with starting stamina and stats. Otherwise the current
        // stats are kept and only the map icon is refreshed.
        if (initGame)
        {
            mLv = 1;
            mExp = 0;
            mStaminaMax = PlayerValue.STAMINA_INIT;
            mStamina = mStaminaMax;
            PlayerLvData playerLvData = DataBaseManager.mPlayerDatabase.GetPlayerLvData(mLv);
            CharacterInit(playerLvData.GetAddHp(), 
                playerLvData.GetAddAttack(), 
                DataBaseManager.mPlayerDatabase.GetPlayerDefense(),
                mMapIconPlayer,
                GameData.mUserName,
                MoveSpeed.Norml);
            mResistance.SetValue(0, 0);
            mLevelUpFlg = false;
            mIsCanTalk = false;
        }
        else
        {
            UpdateMapIcon();
        }

        mImageDirection = PlayerImageDirection.Right;
        UpdateHpDisplay();
        UpdateStaminaDisplay();
        UpdateExpDisplay();
        UpdateLvDisplay();
        mConditions.ClearCondition();
        mIsKeepAnimation     = false;
        mIsReduceStamina    = true;

        // Starting mLastPos at the current square keeps enemy doorway tracking from using a square
        // from the previous floor.
        mLastPos = mPosSquare;

		PlayerEquipmentObjectManager.UpdateDisplay(true);

		LogManager.UpdateLogColor();
    }

    public void ResetInfo()
    {
        mIsDamageTurn = false;
        base.ResetInfo();
    }

    public void UpdateDamageFlg()
    {
        mIsDamageTurn = true;
    }

    public void AfterActionProcess()
    {
        // スタミナ尽きてない
        if (mStamina > 0)
        {
            if (mHp < mHpMax && !mIsDamageTurn)
            {
                // Regenerates 1 HP, or 3 while asleep, plus 1 on odd turns with heal-up equipment.
                // Asleep with heal-up on turn 7 gives 4.
                int health = mConditions.IsActive(ConditionType.Sleep) ? 3 : 1;
                int normalBonusHealth = PlayerEquipInfo.mIsHealUp && (GameData.mPlayTurn % 2) == 1 ? 1 : 0;
                int totalHealth = health + normalBonusHealth;
                RecoverHp(totalHealth, false);
            }

            if (mIsReduceStamina)
            {
                ConsumeStamina(1);

                // 減ることによるログは、最後の「スタミナが尽きてる」だけでいい気がする

                if (mStamina == PlayerValue.STAMINA_FEW)
                {
                    LogManager.AddNewText(GetNameColorCode() + "は疲れてきた…。");
                }

                if (mStamina == 0)
                {
                    LogManager.AddNewText(GetNameColorCode() + "は今にも倒れそうだ！");
                }
            }
        }
        // スタミナ尽きてる
        else
        {
            // At zero stamina each turn costs 1 HP. The collapse message appears when HP is 1 just
            // before that loss.
            if (mHp == 1)
            {
                LogManager.AddNewText(GetNameColorCode() + "は力尽き倒れた…。");
            }

            // 減らすだけでいい気がする
            DecreaseHp(1);
        }

        mIsReduceStamina = true;

        // 自動経験値取得があるなら
        if (mLifeFlg != Common.CharacterLifeFlg.Death && PlayerEquipInfo.mIsAutoExp)
        {
            // Auto experience gives 1 point per turn while the player is not dead and can trigger
            // a level-up.
            UpdateExp(1);
        }
    }


    public void UpdateExp(int exp, string name = null)
    {
        bool isLevelUp = false;

		// 初撃破時、ウィンドウでサプライズを仕掛ける
		if ( GameData.mDungeonId == DungeonId.Tutorial && mExp == 0)
		{
			// Fires only while mExp is still 0, so only the first kill in the tutorial shows this
			// window.
			WindowManager.mTutorialWindowManager.SetText(TutorialId.DefeatedEnemy);
		}

		if (name != null)
        {
            LogManager.AddNewText(name + "を倒した。" + (exp > 0 ? exp + "の経験値を獲得。" : ""));
        }

        while (exp > 0)
        {
            // Spends gained experience one level at a time. With thresholds 10, 25, 45, mExp 4 and
            // a gain of 30, the player reaches level 2 (mExp 10), then level 3 (mExp 25), and the
            // remaining 9 gives mExp 34. At the database's level cap, all remaining experience is
            // banked without a level-up.
            int neededExp = GetExpNextLevel();
            // 次のレベルまで必要な経験値分獲得したらレベルアップ
            if (mLv < DataBaseManager.mPlayerDatabase.GetListCount() && exp >= neededExp)
            {
                isLevelUp = true;
                mLv++;
                mExp += neededExp;
                exp -= neededExp;
                PlayerLvData playerLvData = DataBaseManager.mPlayerDatabase.GetPlayerLvData(mLv);
                mHpMax += playerLvData.GetAddHp();
                mOriginalAttack += playerLvData.GetAddAttack();
                mAttack += playerLvData.GetAddAttack();
            }
            // 次のレベルまではまだ必要なら
            else
            {
                mExp += exp;
                exp = 0;
            }
        }

        if (isLevelUp)
        {
			// キャラクターマネージャにアクション情報を登録
			if (!mLevelUpFlg)
			{
	            // Queued only once until the LevelUp animation clears mLevelUpFlg.
	            CharacterManager.AddStockAction(this, CharacterActionType.LevelUp, GetDirection());
				mLevelUpFlg = true;
			}
			UpdateLvDisplay();
			UpdateHpDisplay();
        }

        UpdateExpDisplay();
    }

    public void LevelUp()
    {
        if (mLv < DataBaseManager.mPlayerDatabase.GetListCount())
        {
            // Grants exactly the experience still needed, so this raises the level by one.
            UpdateExp(GetExpNextLevel());
        }
        else
        {
            LogManager.AddNewText(GetNameColorCode() + "はこれ以上レベルが上がらない。");
        }
    }

    public void DeathProcess()
    {
        // Clears queued actions so PlayerDeath is the only one pending. A death item revives the
        // player; otherwise the game ends.
        CharacterManager.ResetStockAction();

        CharacterManager.AddStockAction(this, CharacterActionType.PlayerDeath, GetDirection());

        // 身代わり君判定
        if (ItemBox.UseDeathItem())
        {
            mLifeFlg = CharacterLifeFlg.Alive;
        }
        else
        {
            mLifeFlg = CharacterLifeFlg.Death;

            GameData.GameOver();
        }
    }

    public int GetExpNextLevel()
    {
        // The cumulative threshold for the next level minus current experience.
        return DataBaseManager.mPlayerDatabase.GetNextNeededExp(mLv) - mExp;
    }

    public void UpdateHpDisplay()
    {
        mTextHp.text = mHp + " / " + mHpMax;
        mHpGauge.fillAmount = (float)mHp / mHpMax;
        LogManager.UpdateLogColor();
    }

    public void UpdateStaminaDisplay()
    {
        mTextStamina.text = mStamina + " / " + mStaminaMax;
        mStaminaGauge.fillAmount = (float)mStamina / mStaminaMax;
        LogManager.UpdateLogColor();
    }

    public void SetCritical(int critical)
    {
        mCritical = critical;
    }

    public void SetImageDirection()
    {
        // 右向きなら
        if (GetDirection().x > 0)
        {
            mImageDirection = PlayerImageDirection.Right;
        }
        // 左向きなら
        else if (GetDirection().x < 0)
        {
            mImageDirection = PlayerImageDirection.Left;
        }
    }


    /// <summary>
    /// 満腹度回復
    /// </summary>
    /// <param name="value">回復量</param>
    public int RecoverStamina(int value)
    {
        // Returns the amount actually restored. With a max of 100, stamina 95 and a value of 10,
        // stamina becomes 100 and 5 is returned.
        int missingStamina	= mStaminaMax - mStamina;
        int resotorableNum	= value;
        mStamina			+= value;
        if (mStamina			> mStaminaMax)
        {
            mStamina			= mStaminaMax;
        }

        UpdateStaminaDisplay();

        // オーバーHealしてたら
        if (resotorableNum > missingStamina)
        {
            resotorableNum = missingStamina;
        }

        // Skips the stamina spend in the next AfterActionProcess.
        mIsReduceStamina = false;

        return resotorableNum;
    }


    /// <summary>
    /// 満腹度消費
    /// </summary>
    /// <param name="value">消費量</param>
    public void ConsumeStamina(int value, bool outputLog = false)
    {
        // Clamps at 0; passing true for outputLog logs the requested amount, not the amount
        // actually lost.
        mStamina -= value;
        if (mStamina < 0)
        {
            mStamina = 0;
        }
        UpdateStaminaDisplay();
        if ( outputLog )
		{
            LogManager.AddNewText(GetNameColorCode() + "の気力が" + value + "減った。");
        }
    }

    public void UpdateLastPos()
    {
        // EnemyManager.UpdateTarget reads mLastPos to check whether the player just left a
        // doorway.
        mLastPos = mPosSquare;
    }

    public void ChangeMoveType(MoveType moveType)
    {
        mMoveType = moveType;
    }


    /// <summary>
    /// Returns mOriginalAttack, which UpdateExp raises on each level-up alongside mAttack.
    /// </summary>
    public int GetOriginalAttack()
    {
        return mOriginalAttack;
    }

    public int GetOriginalDefense()
    {
        return mOriginalDefense;
    }
}
