/*
 * Runs the step where the player picks a direction before throwing an item from the box or using a
 * skill. SetItem or SetSkill starts the step through Init, which sets the selecting flag, shows
 * the frame, opens every arrow direction and limits the action buttons to Ok and Cancel. While
 * that flag is set, GameSceneManager.InputProcess hands input to UpdateSelectingThrow. There,
 * arrows turn the player, Ok ends the step and carries out the throw or skill, and Cancel ends the
 * step without acting.
 */
using UnityEngine;

public static class DirectionManager
{
    /// <summary>
    /// Polled by GameSceneManager.InputProcess each time it reads input; while true, all other
    /// player input is skipped.
    /// </summary>
    public static bool mIsSelectingDirection { get; private set; }

    static int mItemBoxNo;
    /// <summary>
    /// Set only when a throw is confirmed, and kept after it until ClearThrowItemInfo or the next
    /// Init sets it back to null.
    /// </summary>
    public static Item mItem { get; private set; }
    static SkillWindowLine mSkillData;
    /// <summary>
    /// Chooses the Ok branch: true after SetItem, false after SetSkill.
    /// </summary>
    static bool mIsThrow;

    static DirectionManager()
    {
        mIsSelectingDirection = false;
    }

    //-------------------void-----------------------------------------------------------------------

    /// <summary>
    /// 初期化
    /// </summary>
    static void Init()
    {
        // Clears data from the previous selection, so a skill step never sees a stale item and the
        // reverse.
        mItem = null;
        mSkillData = null;
        mIsSelectingDirection = true;
        DungeonSquareManager.DisplayFrame();
        // Lets every direction through the arrow buttons so the player can face any way while
        // aiming.
        CommonManager.mArrowButtonManager.SetInputLimit(Common.GetAllDirection());
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Menu, true);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Skill, true);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Wait, true);
        // Only Ok and Cancel stay usable, which matches the two exits handled in
        // UpdateSelectingThrow.
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Ok, false);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Item, true);
        ActionButtonManager.UpdateButtonLock(Common.ButtonId.Cancel, false);
    }

    /// <summary>
    /// Ends the step on both Ok and Cancel: it lowers the flag, resets the window input limit and
    /// hides the frame.
    /// </summary>
    static void FinishedSelectingDirection()
    {
        mIsSelectingDirection = false;
        WindowManager.ResetInputLimit();
        DungeonSquareManager.HideFrame();
    }


    //-------------------------------------------------------------------------
    //公開メソッド
    //-------------------------------------------------------------------------
    public static void ClearThrowItemInfo()
    {
        mItem = null;
    }

    public static void SetItem(int itemBoxNo)
    {
        // Init must run before the fields are set, because Init resets the item and skill state.
        Init();
        mItemBoxNo = itemBoxNo;
        mIsThrow = true;
    }

    public static void SetSkill(SkillWindowLine skill)
    {
        Init();
        mSkillData = skill;
        mIsThrow = false;
    }

    /// <summary>
    /// 投げる方向を選ぶ間の更新処理
    /// </summary>
    public static void UpdateSelectingThrow()
    {
        // Checks arrow input first, so Ok or Cancel are read only on a call with no arrow input;
        // both are flags that are cleared when read.
        InputArrowButtonInfo arrowInfo = InputManager.GetInputArrowButtonInfo();
        if (arrowInfo != null)
        {
            //プレイヤーの向きを変える
            CharacterManager.mPlayer.SetDirection(arrowInfo.mDirection);
            DungeonSquareManager.DisplayFrame();
        }
        else if (InputManager.GetInputOk())
        {
            // Ends selection before acting, so the flag is already false when the action is
            // queued.
            FinishedSelectingDirection();
            if (mIsThrow)
            {
                // Removes the item from the box, which shifts later slots down by one; an equipped
                // item is unequipped first by TakeOutItem.
                mItem = ItemBox.TakeOutItem(mItemBoxNo);
                ItemData data = DataBaseManager.mItemDatabase.GetItemData(mItem.mItemType, mItem.mItemId);
                //向いている方向を引数として渡す
                CharacterManager.AddCharacterActionThrowItem(data.GetThrowData(mItem.mIsSealed), data.GetItemNameColorCode(mItem.mProving));
                ItemAnimationManager.SetUseItemSprite(mItem.mItemType);
            }
            else
            {
                LogManager.AddNewText(CharacterManager.mPlayer.GetNameColorCode() + "は" + mSkillData.GetSkillName() + "を放った！");
                // Stamina is paid from the skill's cost before the action is set, and the action
                // goes in the player's current facing.
                CharacterManager.mPlayer.ConsumeStamina(mSkillData.mCost, false);
                CharacterManager.SetActionCharacter(CharacterManager.mPlayer, mSkillData.mActionType, CharacterManager.mPlayer.GetDirection());
                ItemAnimationManager.SetUseItemSprite(mSkillData.GetIcon());
            }
            // Both branches move the game to Update so the queued action runs.
            GameProcess.SetProcess(GameProcess.Process.Update);
        }
        else if (InputManager.GetInputCancel())
        {
            FinishedSelectingDirection();
        }
    }
}
