/*
 * Throws an item. The first Run logs the throw, rolls for a hit and queues the follow-up
 * processes: damage plus a wait, the item's throw actions, or a drop to the ground. Later Runs
 * wait about 0.23 seconds, then start the thrown-item effect and advance it each frame until
 * SpEffectManager stops running. Damage is fixed in the constructor from DirectionManager.mItem,
 * so that item must be set before this process is created.
 */
using UnityEngine;

public class ActionProcessItemThrow : ActionProcess
{
    private ItemThrowData mItemThrowData;
    private int mDamage;
    private Sprite mSpriteItem;
    private string mItemName;
    private float mWaitTime;

    public ActionProcessItemThrow(string itemName, Sprite sprite, ItemThrowData itemThrowData)
    {
        mItemName = itemName;
        mSpriteItem = sprite;
        mItemThrowData = itemThrowData;

        SetThrowDamage();
    }

    private void FirstProcess()
    {
        LogManager.AddNewText(mItemName + "を投げた。");

        SpEffectManager.SetThrowItemInfo(mSpriteItem);

        // A hit needs at least one target. A roll of 0 to 5 out of 0 to 99 misses, so about 6 in
        // 100 throws at a target still miss.
        if (RunningActionInfo.mTargetCharacters.Count > 0
            && Common.GetRandomInt(0, 100) >= 6)
        {
            RunningActionInfo.AttackHit();
            // Positive damage means a plain damage hit. Otherwise the throw actions registered for
            // the item's throw type are queued instead.
            if (mDamage > 0)
            {
                CharacterManager.AddActionProcess(new ActionProcessDamage(Common.DamageType.None, mDamage, 0, 0, 0));
                CharacterManager.AddActionProcess(new ActionProcessWaitTime(0.4f));
            }
            else
            {
                System.Collections.Generic.List<Action> actions
                    = DataBaseManager.mItemThrowDatabase.GetItemThrowActions(mItemThrowData.GetThrowActionType());
                if (actions != null)
                {
                    for (int i = 0; i < actions.Count; i++)
                    {
                        CharacterManager.AddActionProcess(actions[i].GetActionProcess());
                    }
                }
            }
        }
        else
        {
            CharacterManager.AddActionProcess(new ActionProcessGenerateItem(mItemName));
        }

        // Starts the delay that Run counts up before the effect begins.
        mWaitTime = 0.0f;
    }

    private void SetThrowDamage()
    {
        mDamage = 0;

        if (DirectionManager.mItem == null)
        {
            Debug.LogError("投げるアイテムが null");
            // Falls back to 1 damage, so the hit takes the plain-damage path.
            mDamage = 1;
            return;
        }

        // Damage is set only for plain throws or sealed items; otherwise it stays 0 and the throw
        // actions apply. Types not listed get only the level bonus. E.g. a weapon with attack 5
        // and defense 0, thrown by a level 7 player, deals 10+5+0+3 = 18.
        if (mItemThrowData.GetThrowActionType() == ItemThrowActionType.Throw
            || DirectionManager.mItem.mIsSealed)
        {
            switch (DirectionManager.mItem.mItemType)
            {
                case Common.ItemType.Herb:
                case Common.ItemType.Food:
                case Common.ItemType.Mushroom:
                    mDamage = 6;
                    break;
                case Common.ItemType.Book:
                case Common.ItemType.Card:
                case Common.ItemType.Accessory:
                    mDamage = 12;
                    break;
                case Common.ItemType.Weapon:
                case Common.ItemType.Shield:
                    mDamage = 10;
                    EquipmentData data = DirectionManager.mItem.GetEquipmentData();
                    if (data != null)
                    {
                        mDamage += data.mAttack + data.mDefense;
                    }
                    break;
            }

            mDamage += CharacterManager.mPlayer.mLv / 2;
        }
    }

    public override void Run(ref bool finifed)
    {
        if (mIsInit == false)
        {
            FirstProcess();
            mIsInit = true;
        }

        if (mWaitTime < 0.23f)
        {
            mWaitTime += Time.deltaTime;
            return;
        }

        // The first frame after the wait starts the effect. Later frames update it, and the
        // process finishes on the frame the effect stops.
        if (SpEffectManager.mIsRunning == false)
        {
            SpEffectManager.DisplayThrowItemEffect();
        }
        else
        {
            SpEffectManager.UpdateThrowItem();
            if (SpEffectManager.mIsRunning == false)
            {
                finifed = true;
            }
        }
    }
}
