/*
 * Floor item data for a dungeon. ApperRatio picks a random item category from weighted shares, and
 * AddItemData lists item IDs per category for one floor number. GetInitItemApper merges every
 * entry up to a floor, while GetItemApper copies only the entry for exactly that floor. Both build
 * fresh result lists, so callers do not edit the asset's lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ItemApperDataNew")]
public class ItemApperDataNew : ScriptableObject
{
    [Header("アイテム出現割合(合計100にすること)")]
    [SerializeField]
    private ApperRatio mItemApperRatio = new ApperRatio();

    [Header("追加する床落ちアイテム")]
    [SerializeField]
    private List<AddItemData> mItemAdd = new List<AddItemData>();

    // アイテムの種類を返す
    public Common.ItemType GetRandomItemType()
    {
        return mItemApperRatio.GetDeployItemType();
    }

    // その階層の初期所持アイテムを配列で返す
    public ApperItems GetInitItemApper(int floor)
    {
        // The loop stops at the first entry whose floor is above the target, so mItemAdd must be
        // ordered by ascending floor. Example: entries for floors 1, 3 and 5 with floor 4 merge
        // entries 1 and 3; if the order were 1, 5, 3, entry 3 would be skipped.
        ApperItems result = new ApperItems();

        for(int i = 0; i < mItemAdd.Count; i++)
        {
            if(mItemAdd[i].GetFloor() > floor)
            {
                break;
            }

            // AddRange copies the IDs into the result, so the result's lists are distinct from the
            // entry's lists; IDs from several floors accumulate, including duplicates.
            result.mHerb.AddRange(mItemAdd[i].GetHerb());
            result.mBook.AddRange(mItemAdd[i].GetBook());
            result.mCard.AddRange(mItemAdd[i].GetCard());
            result.mMushroom.AddRange(mItemAdd[i].GetMushroom());
            result.mFood.AddRange(mItemAdd[i].GetFood());
            result.mWeapon.AddRange(mItemAdd[i].GetWeapon());
            result.mShield.AddRange(mItemAdd[i].GetShield());
            result.mAccessory.AddRange(mItemAdd[i].GetAccessory());
        }

        return result;
    }

    // その階層に配列で返す
    public ApperItems GetItemApper(int floor)
    {
        // Only an entry whose floor equals the argument counts, and the first one wins; null is
        // returned when no entry has that floor.
        for (int i = 0; i < mItemAdd.Count; i++)
        {
            if (floor == mItemAdd[i].GetFloor())
            {
                return new ApperItems
                {
                    mHerb = new List<Common.ItemId>(mItemAdd[i].GetHerb()),
                    mBook = new List<Common.ItemId>(mItemAdd[i].GetBook()),
                    mCard = new List<Common.ItemId>(mItemAdd[i].GetCard()),
                    mMushroom = new List<Common.ItemId>(mItemAdd[i].GetMushroom()),
                    mFood = new List<Common.ItemId>(mItemAdd[i].GetFood()),
                    mWeapon = new List<Common.ItemId>(mItemAdd[i].GetWeapon()),
                    mShield = new List<Common.ItemId>(mItemAdd[i].GetShield()),
                    mAccessory = new List<Common.ItemId>(mItemAdd[i].GetAccessory()),
                };
            }
        }
        return null;
    }
}

/// <summary>
/// アイテムの出現割合
/// </summary>
[System.Serializable]
public class ApperRatio
{
    [SerializeField]
    private int mHerb = 0;
    [SerializeField]
    private int mBook = 0;
    [SerializeField]
    private int mCard = 0;
    [SerializeField]
    private int mMushroom = 0;
    [SerializeField]
    private int mFood = 0;
    [SerializeField]
    private int mWeapon = 0;
    [SerializeField]
    private int mShield = 0;
    [SerializeField]
    private int mAccessory = 0;

    // 種類に合わせた出現割合を取得
    public int GetRatio(Common.ItemType itemType)
    {
        // Any type not named in these branches, such as Cane, Staff or Medicine, falls to the else
        // branch and gets the accessory weight.
        if(itemType == Common.ItemType.Herb)
        {
            return mHerb;
        }
        else if(itemType == Common.ItemType.Book)
        {
            return mBook;
        }
        else if (itemType == Common.ItemType.Card)
        {
            return mCard;
        }
        else if (itemType == Common.ItemType.Mushroom)
        {
            return mMushroom;
        }
        else if (itemType == Common.ItemType.Food)
        {
            return mFood;
        }
        else if (itemType == Common.ItemType.Weapon)
        {
            return mWeapon;
        }
        else if (itemType == Common.ItemType.Shield)
        {
            return mShield;
        }
        else
        {
            return mAccessory;
        }
    }

    // アイテムの種類を返す
    public Common.ItemType GetDeployItemType()
    {
        // The roll is walked through cumulative weights by subtracting each one. Example: Herb 30,
        // Book 20, Card 10 with a roll of 45: 45 is not below 30, so 15 remains, and 15 is below
        // 20, so Book is returned.
        int itemRatio = Common.GetRandomInt(0, 100);

        if(itemRatio < mHerb)
        {
            return Common.ItemType.Herb;
        }
        itemRatio -= mHerb;
        if (itemRatio < mBook)
        {
            return Common.ItemType.Book;
        }
        itemRatio -= mBook;
        if (itemRatio < mCard)
        {
            return Common.ItemType.Card;
        }
        itemRatio -= mCard;
        if (itemRatio < mMushroom)
        {
            return Common.ItemType.Mushroom;
        }
        itemRatio -= mMushroom;
        if (itemRatio < mFood)
        {
            return Common.ItemType.Food;
        }
        itemRatio -= mFood;
        if (itemRatio < mWeapon)
        {
            return Common.ItemType.Weapon;
        }
        itemRatio -= mWeapon;
        if (itemRatio < mShield)
        {
            return Common.ItemType.Shield;
        }
        // The accessory weight is never compared, so Accessory takes whatever is left after the
        // other weights, including any roll beyond their total when they sum below 100.
        return Common.ItemType.Accessory;
    }
}

[System.Serializable]
public class AddItemData
{
    /// <summary>
    /// Floor number matched by GetItemApper and compared by GetInitItemApper, which expects entries
    /// in ascending floor order.
    /// </summary>
    [SerializeField]
    private int mFloor = 0;

    [SerializeField]
    private List<Common.ItemId> mHerb = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mBook = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mCard = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mMushroom = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mFood = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mWeapon = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mShield = new List<Common.ItemId>();

    [SerializeField]
    private List<Common.ItemId> mAccessory = new List<Common.ItemId>();

    public int GetFloor()
    {
        return mFloor;
    }

    /// <summary>
    /// These getters return the stored lists themselves; the ItemApperDataNew methods copy them
    /// before handing them out.
    /// </summary>
    public List<Common.ItemId> GetHerb()
    {
        return mHerb;
    }

    public List<Common.ItemId> GetBook()
    {
        return mBook;
    }

    public List<Common.ItemId> GetCard()
    {
        return mCard;
    }

    public List<Common.ItemId> GetMushroom()
    {
        return mMushroom;
    }

    public List<Common.ItemId> GetFood()
    {
        return mFood;
    }

    public List<Common.ItemId> GetWeapon()
    {
        return mWeapon;
    }

    public List<Common.ItemId> GetShield()
    {
        return mShield;
    }

    public List<Common.ItemId> GetAccessory()
    {
        return mAccessory;
    }
}
