/*
 * Holds the grid-based state that player and enemy characters share: square position, facing,
 * stats, conditions, action cost, animation, and the per-frame movement and flash effects that
 * drive the sprite. ResetInfo refills the action cost. The DecideCharacterAction methods record
 * the planned square in mAfterPosSquare. SetDirection and SetMoveInfo prepare the per-frame step,
 * and MoveEnd commits the planned square and calls ActionEnd. Much of the behaviour branches on
 * the GameObject tag, "PlayerTag" or "EnemyTag". Many steps call into CharacterManager,
 * EnemyManager and the map, so that targets, map icons and draw order follow each position change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class Character : ObjectBase
{
    // 移動方向intで上下左右
    Vector2Int mDirection;
    /// <summary>
    /// Absolute horizontal scale, read as an int in CharacterInit; UpdateSpriteDir multiplies it by
    /// the x direction, so a scale of 2 facing left gives localScale.x of -2.
    /// </summary>
    private int mScale;

    // 移動速度
    MoveSpeed mMoveSpeed;

    // 移動タイプ
    public MoveType mMoveType { get; protected set; }

    // 位置座標
    protected Vector2Int mPosSquare;         // マスの位置座標
    /// <summary>
    /// Set together with mPosSquare in MoveEnd, SetAndUpdatePos and Deploy; DecreaseHp drops a dead
    /// enemy's item at this square.
    /// </summary>
    public Vector2Int mPosSquareDisplay { get; private set; }     // 表示する位置座標

    // 移動
    protected Vector3 mMoveDistOneFrame;
    protected ActionMoveType mActionMoveType;
    protected int mMoveTimeMax;  // 移動完了にかかる時間
    /// <summary>
    /// Reset to 0 by MoveStart, SetMoveInfo, SetActionMove and when an action move finishes.
    /// </summary>
    protected int mMoveTime;     // 移動開始より経過した時間
    protected AnimationType mAnimationType;      // 現在のアニメーション
    public bool mIsAction { get; protected set; }

    // アニメーション状態を継続するか
    protected bool mIsKeepAnimation;

    // 行動待ち状態かどうか
    protected bool mActionWait;

    // アニメーション
    public Animator mAnimator { get; private set; }

    // フラッシュ
    protected int mFlashingTime;    // 点滅時間
    public bool mIsFlash { get; private set; }

    // 必要ステータス
    protected int mHpMax;
    public int mAttack { get; protected set; }
    /// <summary>
    /// Base attack; UpdateStatus copies it back into mAttack before adding equipment, and
    /// mOriginalDefense does the same for defense.
    /// </summary>
    protected int mOriginalAttack;
    public int mDefense { get; protected set; }
    protected int mOriginalDefense;
    protected int mHp;

    // 得られる経験値
    protected int mExp;

    // それぞれの職業クラス
    public CharacterRace mRace { get; protected set; }         
    public CharacterLifeFlg mLifeFlg { get; protected set; }

    // 敵のAIタイプ
    protected EnemyAI mAiType { get; private set; }

    // もっている名前
    public string mName { get; private set; }

    // 盗めるアイテム
    public Item mDropItem { get; private set; }

    // 持っている状態異常情報
    public Conditions mConditions { get; private set; }

    // 持っている属性付与情報
    public Resistance mResistance { get; private set; }

    // マップアイコン
    protected MapIcon mMapIcon;

    // SpriteRenderer
    protected SpriteRenderer mSpriteRender;

    // 行動開始時にしか受け取らない情報
    protected bool mIsActionInit;
    public CharacterActionProcess mActionProcess { get; private set; }     // キャラクターの行動一連の処理
    public Vector2Int mAfterPosSquare { get; private set; }    // 行動後の位置
    protected Vector2Int mTargetPos;        // 目標地点
    public EnemyTatget mTargetInfo { get; protected set; }       // ターゲット
    /// <summary>
    /// RecoverCost adds to this each turn, and ActionEnd sets it back to 0 once it reaches 2.
    /// </summary>
    public int mActionCost { get; private set; }            // 行動で消費した行動力（２で１行動を終える）

    // 行動資料に渡すID関連
    public EnemyId mEnemyId { get; protected set; }     // 敵ID

    /// <summary>
    /// Only a nonzero x direction changes the flip, so moving straight up or down keeps the
    /// previous left or right facing; condition icons and, for the player, equipment sort order
    /// follow the new facing.
    /// </summary>
    private void UpdateSpriteDir()
    { 
        // 向いてる方向に反映させる
        Vector3 localScale = transform.localScale;
        if (mDirection.x != 0)
        {
            localScale.x = mDirection.x * mScale;
            if (tag == "PlayerTag")
            {
                PlayerEquipmentObjectManager.UpdateOrderInLayer(mDirection, GetComponent<SpriteRenderer>().sortingOrder);
            }
            mConditions.UpdateConditionIconDir(localScale.x);
        }
        transform.localScale = localScale;
    }

    /// <summary>
    /// A normal character gains 2, a full action, per ResetInfo; Slow speed or the Slow condition
    /// gives 1, so two turns pass before ActionEnd resets the cost; the Wait condition gives 0.
    /// </summary>
    private void RecoverCost()
    {
        // 行動力を、スピードや状態異常効果で回復する
        int recover = 2;
        if (mConditions.IsActive(ConditionType.Wait))
        {
            recover = 0;   // 移動力回復なし
        }
        else if (mMoveSpeed == MoveSpeed.Slow || mConditions.IsActive(ConditionType.Slow))
        {
            recover /= 2;
        }
        mActionCost += recover;
    }

    /// <summary>
    /// The player's shadow child and an enemy's instantiated shadow prefab have different object
    /// names, so the lookup depends on the tag.
    /// </summary>
    private GameObject GetShadowObject()
    {
        if (tag == "PlayerTag")
        {
            return gameObject.transform.Find("CharacterShadow").gameObject;
        }
        return gameObject.transform.Find("CharacterShadowPrefab(Clone)").gameObject;
    }

    /// <summary>
    /// Any change to the player's planned square makes EnemyManager refresh enemy targeting against
    /// where the player will end up.
    /// </summary>
    private void SetAfterPosSquare(Vector2Int pos)
    {
        mAfterPosSquare = pos;
        if (tag == "PlayerTag")
        {
            EnemyManager.UpdateTarget();
        }
    }

    private void SetTargetPosDoorway()
    {
        // Continues only when both coordinates are negative, as with the (-1, -1) that
        // SetTarget(None) writes; any other target square is kept unchanged.
        if (mTargetPos.x >= 0 || mTargetPos.y >= 0)
        {
            return;
        }


        // 目標地点が設定されていなかったら設定
        List<Vector2Int> doorwayList = DungeonSquareManager.GetNowRoomDoorwayPosList(mPosSquare);
        int playerSamePosIndex = 0;
        if (doorwayList.Count > 0)
        {
            // 自分が出入口にいるならリストから削除
            if (DungeonSquareManager.GetTerrain(mPosSquare) == Terrain.Doorway)
            {
                // On a doorway, the character's own doorway is removed from the choices; if it was
                // the only one, the target becomes the character's own square.
                for (int i = 0; i < doorwayList.Count; i++)
                {
                    // 自分がいる位置なのか
                    if (mPosSquare == doorwayList[i])
                    {
                        playerSamePosIndex = i;
                        break;
                    }
                }
                doorwayList.RemoveAt(playerSamePosIndex);
            }

            if (doorwayList.Count > 0)
            {
                // GetRandomInt excludes its upper bound, Count.
                mTargetPos = doorwayList[GetRandomInt(0, doorwayList.Count)];
            }
            else
            {
                mTargetPos = mPosSquare;
            }
        }
        else
        {
            Debug.LogError("出入口の無い部屋がある");
            // A room with no doorway falls back to no target, which also writes (-1, -1) into
            // mTargetPos.
            SetTarget(EnemyTatget.None);
        }
    }

    private void FinishFlash()
    {
        mIsFlash = false;
        mFlashingTime = 0;
        SetColorAlpha(1);
    }

    /************ プロテクテッド関数 ************/

    // 移動開始時に
    protected void MoveStart()
    {
        // 移動アニメーション再生
        if (!mActionWait)
        {
            // While waiting, the move animation is skipped even though mIsAction is still set.
            ChangeAnimation(AnimationType.Move);
        }
        mMoveTime = 0;
        mIsAction = true;
    }

    // 行動を起こした時
    protected void SetMoveInfo()
    {
        // SetDirection calls this too, so every facing change recomputes the move time and, unless
        // waiting, the per-frame step.
        mMoveTime = 0;
        mMoveTimeMax = OptionData.GetCharacterMoveTime();
        if (!mActionWait)
        {
            // 移動中のみの情報
            Vector3 startPos = DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
            // The step is the world distance to the next square divided by the move time; for
            // example, squares 64 units apart with 8 frames gives 8 units per frame.
            Vector3 endPos = DungeonSquareManager.GetSquareOriginalPos(mPosSquare + mDirection);
            mMoveDistOneFrame = new Vector3(
                (endPos.x - startPos.x) / (float)mMoveTimeMax, 
                (endPos.y - startPos.y) / (float)mMoveTimeMax, 
                0
                );
        }
    }

    // 移動終了時に
    protected void MoveEnd()
    {
        // アニメーション待機に戻す
        if (!InputManager.mIsContinueMove && !GameData.mIsDashMove)
        {
            // The animation goes back to Wait only when no continuous or dash move follows; a
            // sleeping player, or an enemy under EnemySleep, keeps its current animation.
            if(tag == "PlayerTag" && mConditions.IsActive(ConditionType.Sleep))
            {
                // プレイヤーは寝てたらそのまま
            }
            else if (tag == "EnemyTag" && mConditions.IsActive(ConditionType.EnemySleep))
            {
                // 敵は眠った敵ならそのまま
            }
            else
            {
                ChangeAnimation(AnimationType.Wait);
            }
        }
        // Runs before the square is committed: marks the process End, settles the action cost and,
        // for the player, runs after-action handling.
        ActionEnd(isCost: true);

        // Commits the planned square and snaps the sprite to that square's deploy position, so any
        // leftover per-frame offset is dropped; the sort order and map icon then follow the new
        // row.
        SetPosSquare(mAfterPosSquare);
        SetPosition(CharacterManager.GetCharacterDeployPos(mPosSquare));
        mPosSquareDisplay = mPosSquare;
        mIsAction = false;
        UpdateOrder();
        UpdateMapIcon();

        // 滝取り
        if (mMoveType == MoveType.Walk)
        {
            // 移動した後に滝に取られた？
            if (DungeonSquareManager.GetTerrain(mPosSquare) == Terrain.Water)
            {
                // 水しぶきを発生させる
                CharacterManager.AddStockAction(this, CharacterActionType.WaterFall_Beach, mDirection);
            }
        }

        // Walkers that end on water queue a splash action just above. For the player, reaching a
        // doorway other than mLastPos triggers EnemyManager.UpdateEnemySleep, and that comparison
        // happens before AddHistoryPlayerPos records the new square.
        if (tag == "PlayerTag")
        {
            if (DungeonSquareManager.GetTerrain(mPosSquare) == Terrain.Doorway && mPosSquare != CharacterManager.mPlayer.mLastPos)
            {
                // 入口ならプレイヤー起因で敵にターゲットを設定する
                EnemyManager.UpdateEnemySleep();
            }
            // プレイヤー位置の履歴に記録
            CharacterManager.AddHistoryPlayerPos();
        }
    }

    /// <summary>
    /// Order matters: mConditions and mScale must exist before SetDirection, because
    /// UpdateSpriteDir uses both, and mMapIcon is assigned before its Init and the final
    /// UpdateMapIcon. HP starts full and action cost starts at 0.
    /// </summary>
    protected void CharacterInit(
        int hpMax, 
        int attack, 
        int defense, 
        MapIcon mapIcon, 
        string name,
        MoveSpeed moveSpeed)
    {
        mHpMax = hpMax;
        mHp = mHpMax;
        mOriginalAttack = attack;
        mOriginalDefense = defense;
        mName = name;
        mMoveSpeed = moveSpeed;
        if (GetComponent<Animator>() != null)
        {
            mAnimator = GetComponent<Animator>();
        }
        mConditions = new Conditions(transform.GetChild(0).GetComponent<SpriteRenderer>());
        // The cast truncates, so a scale of 2.5 gives 2.
        mScale = Math.Abs((int)GetComponent<Transform>().localScale.x);
        SetDirection(DirRight());
        // The planned square equals the current one, so no move is pending.
        SetAfterPosSquare(mPosSquare);
        mIsAction = false;
        mLifeFlg = CharacterLifeFlg.Alive;
        mIsFlash = false;
        mSpriteRender = GetComponent<SpriteRenderer>();
        UpdateOrder();
        UpdateStatus();
        UpdateAnimationSpeed();
        mResistance = new Resistance();
        mIsActionInit = false;
        mActionCost = 0;
        mConditions.ClearCondition();
        mMapIcon = mapIcon;
        mMapIcon.Init(mPosSquare);
        UpdateMapIcon();
    }

    protected void SetShadowActive(bool activeFlg)
    {
        GameObject shadow = GetShadowObject();
        if (shadow != null)
        {
            shadow.SetActive(activeFlg);
        }
    }

    // 表示順（基本キャラクターの位置が上にあるほど手前に。影は常に下）
    protected void UpdateOrder()
    {
        GameObject shadow = GetShadowObject();

        //          40～ 0
        // OrderLayer10 ～ 127 （117）
        // 117 / 40 = 2.925  →3でオーバーしないでOK

        int order = 10 + (40 - mPosSquare.y) * 3;
        // Rows with smaller y draw in front: y = 5 gives 10 + 35 * 3 = 115, y = 40 gives 10, and
        // the shadow always sits one below its character.
        GetComponent<SpriteRenderer>().sortingOrder = order;
        if (tag == "PlayerTag")
        {
            PlayerEquipmentObjectManager.UpdateOrderInLayer(mDirection, order);
        }
        if (shadow != null)
        {
            shadow.GetComponent<SpriteRenderer>().sortingOrder = order - 1;
        }
    }

    protected void SetColorAlpha(float alpha)
    {
        // Only alpha varies; the tint is always reset to white.
        mSpriteRender.color = new Color(1, 1, 1, alpha);
    }

    protected void UpdateFlashing()
    {
        // Advances only on frames where the Flash timer event fires. Damage starts the count at 0
        // with the sprite hidden; counts 1 and 3 hide it, 2 shows it, and the fourth event ends
        // the flash at full opacity.
        if (TimerEventData.GetEvent(TimerEventId.Flash))
        {
            mFlashingTime++;
            if (mFlashingTime > 3)
            {
                // 規定のフレーム数が過ぎたら終了
                FinishFlash();
            }
            else
            {
                // 画像を点滅させる
                if (mFlashingTime % 2 == 0)
                {
                    SetColorAlpha(1);
                }
                else
                {
                    SetColorAlpha(0);
                }
            }
        }
    }

    /************ パブリック関数 ************/

    public void SetPosSquare(Vector2Int posSquare)
    {
        // Changes only the logical square; screen position, sort order and map icon are left as
        // they are.
        mPosSquare = posSquare;
    }

    // 位置を更新して、見た目の座標を修正する（画面外に行かせたい、ダッシュで移動するときに使う）
    public void SetAndUpdatePos(Vector2Int posSquare)
    {
        // Targets are dropped first: the player clears enemy targeting globally, while an enemy
        // clears only its own target. The planned, logical and displayed squares are then all set
        // at once, with no movement step.
        if (tag == "PlayerTag")
        {
            //ターゲットを解除する
            EnemyManager.ClearTarget();
        }
        else
        {
            // ターゲットを解除する
            SetTarget(EnemyTatget.None);
        }

        // プレイヤーの座標も変わる場合があるのでそれぞれで呼ぶ
        SetAfterPosSquare(posSquare);
        SetPosSquare(mAfterPosSquare);
        mPosSquareDisplay = posSquare;
        SetPosition(CharacterManager.GetCharacterDeployPos(mPosSquare));
        UpdateOrder();
        // Every enemy icon is refreshed afterwards. Unlike MoveEnd, which checks Walk only, any
        // move type except Swim queues the water splash here.
        UpdateMapIcon();

        // 全敵のマップアイコンを更新
        EnemyManager.UpdateMapIcon();

        // 滝取り
        if (mMoveType != MoveType.Swim)
        {
            // 移動した後に滝に取られた？
            if (DungeonSquareManager.GetTerrain(mPosSquare) == Terrain.Water)
            {
                // 水しぶきを発生させる
                CharacterManager.AddStockAction(this, CharacterActionType.WaterFall_Beach, mDirection);
            }
        }
    }

    // アニメーションの再生速度を更新する
    public void UpdateAnimationSpeed()
    {
        // The animator's AnimationSpeed parameter follows the game speed option.
        mAnimator.SetFloat("AnimationSpeed", OptionData.GetGameSpeed());
    }

    // マップのアイコンの位置を更新する
    public void UpdateMapIcon()
    {
        // The player's update refreshes which map squares are displayed. An enemy icon shows if
        // character search is active or if the enemy's planned square is displayed, and is hidden
        // otherwise.
        mMapIcon.UpdatePos(mPosSquare);

        // 表示に関わる処理
        if (tag == "PlayerTag")
        {
            MapManager.UpdateMapSquareDisplay();
        }
        else
        {
            // 敵キャラクター

            // 範囲探索中は全マス表示
            if(PlayerEquipInfo.mIsSearchCharacter)
            {
                mMapIcon.Displqy();
                return;
            }

            // プレイヤーが見えていたらアイコンを表示する処理
            if (MapManager.IsDisplayPos(mAfterPosSquare))
            {
                mMapIcon.Displqy();
            }
            else
            {
                mMapIcon.Hide();
            }
        }
    }

    // ステータスを装備により増減させて更新する
    public void UpdateStatus()
    {
        // Starting from the base values each time keeps repeated calls from stacking bonuses; the
        // player's critical is reset to 0 first, so an unequipped weapon leaves none.
        mAttack = mOriginalAttack;
        mDefense = mOriginalDefense;

        if(tag == "PlayerTag")
        {
            CharacterManager.mPlayer.SetCritical(0);

            // プレイヤーの装備があれば増やす
            if (PlayerEquipInfo.mWeapon != null)
            {
                EquipmentData weapon = PlayerEquipInfo.mWeapon.GetEquipmentData();
                mAttack += weapon.mAttack;
                CharacterManager.mPlayer.SetCritical(weapon.mCritical);
            }

            if (PlayerEquipInfo.mShield != null)
            {
                EquipmentData shield = PlayerEquipInfo.mShield.GetEquipmentData();
                mDefense += shield.mDefense;
            }
        }
    }

    public void SetDirection(Vector2Int direction)
    {
        mDirection = direction;
        SetMoveInfo();
        UpdateSpriteDir();
        if (tag == "PlayerTag")
        {
            // プレイヤーの画像による切り替え処理
            CharacterManager.mPlayer.SetImageDirection();
        }
    }

    public void Deploy(Vector3 pos,Vector2Int posSquare)
    {
        // Places the character on a square with no pending move and clears any stolen drop item.
        SetPosition(pos);
        SetPosSquare(posSquare);
        SetAfterPosSquare(mPosSquare);
        mPosSquareDisplay = posSquare;
        mDropItem = null;
    }

    // ターゲットを設定する
    public void SetTarget(EnemyTatget target)
    {
        // The target square is resolved at call time: Player uses the player's planned square,
        // LastPlayerPos uses mLastPos, and Doorway picks a square only if mTargetPos is still
        // unset.
        mTargetInfo = target;
        if (mTargetInfo == EnemyTatget.None)
        {
            mTargetPos = new Vector2Int(-1, -1);
        }
        else if (mTargetInfo == EnemyTatget.Player)
        {
            mTargetPos = CharacterManager.mPlayer.mAfterPosSquare;
        }
        else if (mTargetInfo == EnemyTatget.Doorway)
        {
            SetTargetPosDoorway();
        }
        else if (mTargetInfo == EnemyTatget.LastPlayerPos)
        {
            mTargetPos = CharacterManager.mPlayer.mLastPos;
        }
    }

    // 向きを返す
    public Vector2Int GetDirection()
    {
        return mDirection;
    }

    // マス空間での位置を取得する
    public Vector2Int GetPosSquare()
    {
        return mPosSquare;
    }

    // 足元の位置を取得する
    public Vector3 GetFootPos()
    {
        Vector3 res = GetOriginalPos();
        // The feet are taken as 32 world units below the original position.
        return new Vector3(res.x, res.y - 32, res.z);
    }

    public string GetNameColorCode()
    {
        if(tag == "EnemyTag")
        {
            // Wraps the name in a rich-text color tag for log messages, with one color for enemies
            // and another for every other tag.
            return "<color=#FFADAD>" + mName + "</color>";
        }
        else
        {
            return "<color=#86F3FF>" + mName + "</color>";
        }
    }

    public int GetHpMax()
    {
        return mHpMax;
    }

    public int GetHp()
    {
        return mHp;
    }

    public void AddHp(int value)
    {
        // Max and current HP rise by the same amount; the player's HP display is refreshed
        // whichever character this is.
        mHpMax += value;
        mHp += value;
        // HPを更新する
        CharacterManager.mPlayer.UpdateHpDisplay();
        LogManager.AddNewText(GetNameColorCode() + "の最大HPが" + value + "増えた。");
    }

    public void DecreaseHpMax(int value)
    {
        // Max HP never goes below 1 and current HP is clamped to it; for example, max 10, HP 8 and
        // value 15 leave max 1 and HP 1.
        mHpMax -= value;
        if (mHpMax <= 0)
        {
            mHpMax = 1;
        }

        if (mHp > mHpMax)
        {
            mHp = mHpMax;
        }

        // HPを更新する
        CharacterManager.mPlayer.UpdateHpDisplay();
        LogManager.AddNewText(GetNameColorCode() + "の最大HPが" + value + "減少した。");
    }

    // 移動を更新する
    public virtual void UpdateMove()
    { 
    }

    public void UpdateDisplay(bool display)
    {
        //表示非表示を切り替える
        // マップアイコンはCharacterが更新させる

        // フラッシュ終了
        FinishFlash();

        // Any running flash is ended first, so the alpha set here is what stays on screen.
        if (display)
        {
            SetColorAlpha(1);
            SetShadowActive(true);
        }
        else
        {
            SetColorAlpha(0);
            SetShadowActive(false);
        }

        // プレイヤー専用装備オブジェクトにも更新
        if(tag == "PlayerTag")
        {
            PlayerEquipmentObjectManager.UpdateDisplay(display);
        }
    }

    public void SetAIType(EnemyAI enemyAI)
    {
        mAiType = enemyAI;
    }

    public void SetDropItem(Item item)
    {
        if(tag == "PlayerTag")
        {
            Debug.LogError("プレイヤーにドロップアイテムは設定できない");
            return;
        }

        // The first drop item is kept; later calls log an error and change nothing.
        if(mDropItem != null)
        {
            Debug.LogError("既にドロップアイテムを持っているので盗めない");
            return;
        }

        mDropItem = item;
    }

    // キャラクターのアクション移動
    public void SetActionMove(ActionMoveType actionMoveType)
    {
        mActionMoveType = actionMoveType;
        // Passing None leaves mIsAction as it was.
        if (mActionMoveType != ActionMoveType.None)
        {
            mIsAction = true;
        }
        mMoveTime = 0;
    }

    // キャラクターのアクション移動更新
    public void UpdateActionMove(Vector3 moveOneFrame)
    {
        if (!mIsAction)
        {
            return;
        }

        if (mActionMoveType == ActionMoveType.DirLittle
         || mActionMoveType == ActionMoveType.DirLittleR)
        {
            // With a move time of 8, DirLittle moves forward on counts 0 to 3 and stops at 4.
            // RoundTripHalfSquare moves forward 4 frames and back 4, stopping at 8 on its starting
            // point.
            if (mMoveTime < OptionData.GetCharacterMoveTime() / 2)
            {
                // 初動だけ進行、そのあと戻す
                SetPosition(GetOriginalPos() + moveOneFrame);
            }
            mMoveTime++;
            if (mMoveTime == OptionData.GetCharacterMoveTime() / 2)
            {
                // アクションモードを解除
                mIsAction = false;
            }
        }
        else if (mActionMoveType == ActionMoveType.RoundTripHalfSquare)
        {
            if (mMoveTime < OptionData.GetCharacterMoveTime() / 2)
            {
                SetPosition(GetOriginalPos() + moveOneFrame);
            }
            else
            {
                SetPosition(GetOriginalPos() - moveOneFrame);
            }
            mMoveTime++;

            if (mMoveTime == OptionData.GetCharacterMoveTime())
            {
                mIsAction = false;
            }
        }

        // Once an action move ends, the counter resets for the next one and the sort order is
        // recomputed.
        if (!mIsAction)
        {
            mMoveTime = 0;

            //レイヤーを更新
            UpdateOrder();
        }
    }

    public void UpdateActionBlowOff(Vector3 moveOneFrame)
    {
        // Has no timing of its own; each call applies one step.
        SetPosition(GetOriginalPos() + moveOneFrame);
    }

    // アニメーションを変更する
    public void ChangeAnimation(AnimationType animationType, bool isKeep = false)
    {
        // A missing animator or None changes nothing, and mAnimationType keeps its old value.
        if (mAnimator != null)
        {
            if (animationType != AnimationType.None)
            {
                // アニメーションを切り替え
                mIsKeepAnimation = isKeep;

                if (tag == "PlayerTag")
                {
                    // プレイヤーの特殊アニメーション以外から帰ってきた時は、武器アニメーションを表示させる
                    if (animationType == AnimationType.Wait)
                    {
                        PlayerEquipmentObjectManager.UpdateDisplay(true);
                    }

                    // Every flag is cleared first so at most one is true afterwards.
                    mAnimator.SetBool("Move", false);
                    mAnimator.SetBool("Attack", false);
                    mAnimator.SetBool("LevelUp", false);
                    mAnimator.SetBool("Eat", false);
                    mAnimator.SetBool("Death", false);
                    mAnimator.SetBool("Book", false);
                    mAnimator.SetBool("Throw", false);
                    mAnimator.SetBool("UseCane", false);
                    mAnimator.SetBool("Strangthen", false);
                    mAnimator.SetBool("Skill_RotateSlash", false);
                    mAnimator.SetBool("Skill_Accessory", false);
                    mAnimator.SetBool("Skill_PowerSlash", false);
                    mAnimator.SetBool("Skill_PowerSlash_2", false);
                    mAnimator.SetBool("Reset", false);
                    mAnimator.SetBool("GameClear", false);
                    mAnimator.SetBool("Sleep", false);
                }
                else if (tag == "EnemyTag")
                {
                    mAnimator.SetBool("Move", false);
                    mAnimator.SetBool("Attack", false);
                    mAnimator.SetBool("EnemyAction1", false);
                    mAnimator.SetBool("EnemyAction2", false);
                    mAnimator.SetBool("Sleep", false);
                }
                else
                {
                    Debug.LogError("tagName 不正");
                }


                //  プレイヤーはWaitにするとき以外、switchにいれない
                if (animationType != AnimationType.Wait)
                {
                    // The enum name is used directly as the animator parameter name. Wait sets no
                    // flag, because clearing every flag is what returns the animator to waiting.
                    mAnimator.SetBool(animationType.ToString(), true);
                }
                else
                {
                    if (tag == "PlayerTag")
                    {
                        // プレイヤーの武器持ちアニメーションでなくなる時はコマンドログを出力
                        if (mAnimationType != AnimationType.Wait)
                        {
                            // For the player, returning to Wait from any other animation outputs
                            // the stacked command log.
                            LogManager.OutputStackLog();
                        }
                    }
                }
                mAnimationType = animationType;
            }
        }
    }

    public AnimationType GetAnimationType()
    {
        return mAnimationType;
    }

    public void ActionEnd(bool isCost)
    {
        mActionProcess = CharacterActionProcess.End;
        if (isCost)
        {
            // コストの処理
            if (mActionCost >= 2)
            {
                mActionCost = 0;
            }

            // プレイヤーの行動後処理を呼ぶ
            if (tag == "PlayerTag" && GameData.mGameFlg == GameData.GameFlg.Game)
            {
                CharacterManager.mPlayer.AfterActionProcess();
            }
        }
    }

    public void ResetInfo()
    {
        // Per-turn reset: refills cost, clears the wait and action-init flags, advances condition
        // turn counts and clears the process state.
        RecoverCost();
        mIsActionInit = false;
        mActionWait = false;
        mConditions.UpdateTurnCount(GetNameColorCode());
        mActionProcess = CharacterActionProcess.None;
    }

    // 得られる経験値を返す
    public int GetExp()
    {
        return mExp;
    }

    // キャラクターがダメージを受け取る(ダメージ量を返す)
    public int Damage(int value)
    {
        // プレイヤーのダメージならtrue
        bool playerDamageFlg = (tag == "PlayerTag");

        int damage = value;

        // Hp1 only changes the log message; the amount passed in is not altered here.
        if(RunningActionInfo.mDamageType == DamageType.Hp1)
        {
            LogManager.AddNewText(GetNameColorCode() + "のHPが1になった！！");
        }
        else if (mConditions.IsActive(ConditionType.Invincible))
        {
            // 無敵チェック
            damage = 0;
            LogManager.AddNewText(GetNameColorCode() + "はダメージを受けない！");
        }
        else if (RunningActionInfo.mIsCritical)
        {
            // クリティカルヒット
            LogManager.AddNewText("急所に当たった！" + GetNameColorCode() + "に" + damage + "ダメージ！");
        }
        else
        {
            LogManager.AddNewText(GetNameColorCode() + "に" + damage + "ダメージ！");
        }

        // サウンドを再生する
        SE_Id seId = SE_Id.Damage;

        // 無敵の時は、ダメージ0音が鳴る
        if (damage == 0)
        {
            // Only the player gets a separate zero-damage sound; an enemy keeps the normal damage
            // sound.
            seId = playerDamageFlg ? SE_Id.InvincibleStatusPlayer : SE_Id.Damage;
        }

        SoundManager.PlaySE(seId);
        // Runs even with 0 damage, so the player's HP display and damage flag still update.
        DecreaseHp(damage);

        if (damage > 0)
        {
            // The flash starts hidden here, and UpdateFlashing drives the rest.
            mIsFlash = true;
            mFlashingTime = 0;
            SetColorAlpha(0);
        }

        // Player: advances damage-based condition counts, and fire damage burns a random item.
        // Enemy: a hit on one under EnemySleep wakes it and updates targeting around its square.
        if (playerDamageFlg)
        {
            // プレイヤーにダメージ
            mConditions.UpdateDamageTurnCount(mName);

            // 火事になるダメージなら、アイテムを燃やして見る
            if(RunningActionInfo.mDamageType == DamageType.Fire)
            {
                ItemBox.RandomItemBurn();
            }
        }
        else
        {
            // 眠っている敵を殴ったなら
            if(mConditions.IsActive(ConditionType.EnemySleep))
            {
                // 眠り解除
                mConditions.RemoveSpCondition(this, ConditionType.EnemySleep);

                // 殴ったらターゲットする
                EnemyManager.UpdateTarget(mPosSquare);
            }
        }

        return damage;
    }

    // ダメージを受ける
    public void DecreaseHp(int value)
    {
        mHp -= value;
        if (mHp <= 0)
        {
            // HP is floored at 0.
            mHp = 0;
            mLifeFlg = CharacterLifeFlg.Death;

            // A dead enemy gives experience only when the player made the hit and it wasn't an
            // explosion. It drops its item at its displayed square, and the boss triggers game
            // clear plus a queued GameClear action for the player.
            if(tag == "EnemyTag")
            {
                // プレイヤーの獲得。ただし、プレイヤー爆発は経験値ない
                if(RunningActionInfo.mUser.tag == "PlayerTag" && RunningActionInfo.mDamageType != DamageType.Explosion)
                {
                    CharacterManager.mPlayer.UpdateExp(mExp, GetNameColorCode());
                }
                // 死んだらアイテムドロップを見る
                EnemyManager.DropItem(mPosSquareDisplay);

                // Bossが倒れたらゲームクリア
                if (mEnemyId == GameData.mBossId)
                {
                    GameData.GameClear();
                    CharacterManager.AddStockAction(
                        CharacterManager.mPlayer,
                        CharacterActionType.GameClear, 
                        CharacterManager.mPlayer.mDirection);
                }
            }
        }

        if (tag == "PlayerTag")
        {
            // HPを更新する
            CharacterManager.mPlayer.UpdateHpDisplay();

            // ダメージフラグを立てる
            CharacterManager.mPlayer.UpdateDamageFlg();

            // プレイヤーがダメージを受けて死ぬときの処理
            if (mLifeFlg == CharacterLifeFlg.Death)
            {
                // The player's Death is moved to DeathAction before DeathProcess runs.
                mLifeFlg = CharacterLifeFlg.DeathAction;
                CharacterManager.mPlayer.DeathProcess();
            }
        } 
    }

    public int RecoverHp(int value, bool log)
    {
        // Returns the HP actually restored, capped by the HP missing before the heal; for example,
        // max 50, HP 45 and value 10 give HP 50 and a return of 5.
        int lostHp = mHpMax - mHp;
        int recover = value;

        // 回復
        mHp += value;

        if (mHp > mHpMax)
        {
            mHp = mHpMax;
        }

        if(tag == "PlayerTag")
        {
            // HPを更新する
            CharacterManager.mPlayer.UpdateHpDisplay();     

            // A dead player whose HP is now above 0 becomes Alive again.
            if(mLifeFlg == CharacterLifeFlg.Death)
            {
                if(mHp > 0)
                {
                    // 状態戻し
                    mLifeFlg = CharacterLifeFlg.Alive;
                }
            }
        }

        if (recover > lostHp)
        {
            recover = lostHp;
        }

        // When logging, a recovery action process is inserted alongside the message.
        if (log)
        {
            // 行動資料（回復）を挿入する
            CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(ActionId.E_Recover));
            LogManager.AddNewText(GetNameColorCode() + "は" + recover + "回復した!");
        }

        return recover;
    }

    public int RecoverStamina(int value, bool log)
    {
        // The player's own method handles the stamina cap; other characters recover nothing and
        // get 0.
        if(tag == "PlayerTag")
        {
            // プレイヤーの場合は上限などあるので、プレイヤーのメソッドに変更
            int res = CharacterManager.mPlayer.RecoverStamina(value);

            if (log)
            {
                CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(ActionId.E_RecoverStamina));
                LogManager.AddNewText(GetNameColorCode() + "は気力が" + res + "回復した!");
            }
            return res;
        }
        Debug.Log("プレイヤー以外は気力を回復できない");
        return 0;
    }


    // 行動を決定する
    public void DecideCharacterActionWait()
    {
        // Waiting keeps the planned square at the current one, and mActionWait suppresses the move
        // animation and the per-frame step.
        mActionWait = true;
        SetAfterPosSquare(mPosSquare);
        mActionProcess = CharacterActionProcess.Wait;
    }

    // 移動する
    public void DecideCharacterActionMove(Vector2Int direction)
    {
        // 移動なしならdirが（0,0）なので、判定
        if (direction.x == 0 && direction.y == 0)
        {
            // A zero direction means no move; the previous process and planned square stay as they
            // were.
            return;
        }

        SetDirection(direction);
        // The planned square is one step along the direction just set.
        SetAfterPosSquare(mPosSquare + mDirection);
        mActionProcess = CharacterActionProcess.Move;
    }

    public void DecideCharacterActionAction(Vector2Int direction)
    {
        // Faces the target direction without moving.
        SetDirection(direction);
        SetAfterPosSquare(mPosSquare);
        mActionProcess = CharacterActionProcess.Action;
    }
}
