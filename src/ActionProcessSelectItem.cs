/*
 * Applies a select-item effect to the item picked in the item box, then removes the item that was
 * used. If the picked item matches the used item's target kind, its sprite is shown and the effect
 * runs. Otherwise the remaining steps are cancelled and a no-effect message naming the item is
 * logged. In both cases a delete step is queued, which takes the used item out and resets the
 * selection.
 */
using UnityEngine;

public class ActionProcessSelectItem : ActionProcess
{
    private Common.SelectItemEffect mSelectItemEffect;

    public ActionProcessSelectItem(Common.SelectItemEffect selectItemEffect)
    {
        mSelectItemEffect = selectItemEffect;
    }

    /// <summary>
    /// All accepts any item, and WeaponOrSheid accepts only weapons and shields. Any other target
    /// kind fails.
    /// </summary>
    private bool IsTargetItem()
    {
        Common.SelectTarget target = ItemSelectTargetManager.mUseItem.GetSelectTarget();
        if (target == Common.SelectTarget.All) return true;

        if (target == Common.SelectTarget.WeaponOrSheid)
        {
            Common.ItemType itemType = ItemBox.GetItem(ItemSelectTargetManager.mTargetItemBoxNo).mItemType;
            if ((itemType == Common.ItemType.Weapon) || (itemType == Common.ItemType.Shield)) return true;
        }
        return false;
    }

    /// <summary>
    /// ReleaseSealed unseals the selected item and marks it proved. Every other effect only logs an
    /// error.
    /// </summary>
    private void RunProcessEffect()
    {
        if (mSelectItemEffect == Common.SelectItemEffect.ReleaseSealed)
        {
            ItemBox.ReleaseSealedSelectItem(); ItemBox.ProvedSelectItem();
        }
        else Debug.LogError("未定義");
    }

    override public void Run(ref bool finifed)
    {
        Item item = ItemBox.GetItem(ItemSelectTargetManager.mTargetItemBoxNo);
        if (IsTargetItem())
        {
            ItemAnimationManager.SetUseItemSprite(item.mItemType);
            RunProcessEffect();
        }
        else
        {
            CharacterManager.CanselActionProcess();
            LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "には効果が無かった。");
        }
        // This is queued after the cancel call, so the used item is still deleted when it had no
        // effect.
        CharacterManager.AddActionProcess(new ActionProcessDeleteItem());
        finifed = true;
    }
}

public class ActionProcessDeleteItem : ActionProcess
{
    override public void Run(ref bool finifed)
    {
        // Removes the slot of the used item, not of the target item, and then clears the shared
        // selection.
        ItemBox.TakeOutItem(ItemSelectTargetManager.mUseItemBoxNo);
        ItemSelectTargetManager.Reset();
        finifed = true;
    }
}
