/*
 * Maintains the pool of item IDs that can be placed during a dungeon run, keeping one list per
 * item type. GameItemApper seeds the pool from the dungeon's initial list for the current floor
 * and then appends each floor's additions. Both steps read GameData.mDungeonData and
 * GameData.mFloor, so those must be set first. A random item is chosen in two steps: the dungeon
 * data picks an item type, then the pool picks an ID from that type's list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 「出現するアイテム」の管理
/// </summary>
public class GameItemApper
{
    // データを初期化する
    public void Init()
    {
        mApperItems.Clear();
        mApperItems.AddItemData(GameData.mDungeonData.GetInitItemApper(GameData.mFloor));
    }

    // 出現アイテム更新
    public void UpdateApperItems()
    {
        // Appends rather than replaces, so the pool only grows over a run. An ID added on several
        // floors appears several times in its list and occupies more indices.
        mApperItems.AddItemData(GameData.mDungeonData.GetItemApper(GameData.mFloor));
    }

    /// <summary>
    /// ランダムなアイテムタイプのアイテムを取得し、そのアイテムIDを返す
    /// </summary>
    /// <returns></returns>
    public Common.ItemId GetRandomDeployItemId()
    {
        // アイテムのタイプをランダムに取得
        Common.ItemType itemType = GameData.mDungeonData.GetRandomItemType();

        // アイテムIDを取得して返す
        return mApperItems.GetRandomItemId(itemType);
    }

    // データ
    private ApperItems mApperItems = new ApperItems();
}

/// <summary>
/// 出現するアイテムのまとめ
/// </summary>
public class ApperItems
{
    public List<Common.ItemId> mHerb = new List<Common.ItemId>();
    public List<Common.ItemId> mBook = new List<Common.ItemId>();
    public List<Common.ItemId> mCard = new List<Common.ItemId>();
    public List<Common.ItemId> mMushroom = new List<Common.ItemId>();
    public List<Common.ItemId> mFood = new List<Common.ItemId>();
    public List<Common.ItemId> mWeapon = new List<Common.ItemId>();
    public List<Common.ItemId> mShield = new List<Common.ItemId>();
    public List<Common.ItemId> mAccessory = new List<Common.ItemId>();

    public void Clear()
    {
        mHerb.Clear();
        mBook.Clear();
        mCard.Clear();
        mMushroom.Clear();
        mFood.Clear();
        mWeapon.Clear();
        mShield.Clear();
        mAccessory.Clear();
    }

    /// <summary>
    /// A null set is ignored, so a floor with no additions leaves the pool unchanged.
    /// </summary>
    public void AddItemData(ApperItems addItems)
    {
        if (addItems != null)
        {
            mHerb.AddRange(addItems.mHerb);
            mBook.AddRange(addItems.mBook);
            mCard.AddRange(addItems.mCard);
            mMushroom.AddRange(addItems.mMushroom);
            mFood.AddRange(addItems.mFood);
            mWeapon.AddRange(addItems.mWeapon);
            mShield.AddRange(addItems.mShield);
            mAccessory.AddRange(addItems.mAccessory);
        }
    }

    /// <summary>
    /// Any type without its own case, including Accessory, falls through to the accessory list
    /// after the switch.
    /// </summary>
    public Common.ItemId GetRandomItemId(Common.ItemType itemType)
    {
        switch (itemType)
        {
            case Common.ItemType.Herb:      return mHerb[Common.GetRandomInt(0, mHerb.Count)];
            case Common.ItemType.Book:      return mBook[Common.GetRandomInt(0, mBook.Count)];
            case Common.ItemType.Card:      return mCard[Common.GetRandomInt(0, mCard.Count)];
            case Common.ItemType.Mushroom:  return mMushroom[Common.GetRandomInt(0, mMushroom.Count)];
            case Common.ItemType.Food:      return mFood[Common.GetRandomInt(0, mFood.Count)];
            case Common.ItemType.Weapon:    return mWeapon[Common.GetRandomInt(0, mWeapon.Count)];
            case Common.ItemType.Shield:    return mShield[Common.GetRandomInt(0, mShield.Count)];
        }
        return mAccessory[Common.GetRandomInt(0, mAccessory.Count)];
    }
}
