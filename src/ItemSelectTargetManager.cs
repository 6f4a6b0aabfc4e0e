/*
 * Holds a two-step item use: SetUseItem records the item and its box slot and clears any earlier
 * target, SetTargetItemNo records the chosen target slot, and Reset clears all three, with -1
 * meaning no slot.
 */
using UnityEngine;

public static class ItemSelectTargetManager
{

    public static ItemData mUseItem { get; private set; }
    public static int mUseItemBoxNo { get; private set; }
    public static int mTargetItemBoxNo { get; private set; }

    // アイテムの使用対象を選ぶ際に使うアイテム情報をセットする
    public static void SetUseItem(ItemData useItem, int itemBoxNo)
    {
        mUseItem = useItem;
        mUseItemBoxNo = itemBoxNo;
        mTargetItemBoxNo = -1;
    }

    // アイテムの使用対象を選ぶ際のアイテム使用対象をセットする
    public static void SetTargetItemNo(int no)
    {
        mTargetItemBoxNo = no;
    }

    // アイテムの使用対象を選ぶ際の使用アイテム情報、対象情報を解除する
    public static void Reset()
    {
        mUseItem = null;
        mUseItemBoxNo = -1;
        mTargetItemBoxNo = -1;
    }
}
