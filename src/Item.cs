using UnityEngine;

/// <summary>
/// 所持品・床落ちアイテム1つ分の情報。名前や効果などの定義はItemDatabaseのItemDataにある。
/// </summary>
public class Item
{
    public Common.ItemId mItemId { get; private set; }
    public Common.ItemType mItemType { get; private set; }
    // 識別済みかどうか
    public bool mProving { get; private set; }
    // 封印されているかどうか
    public bool mIsSealed { get; private set; }
    /// <summary>
    /// Items are used up in one go, so there is no use count; -1 is the "no count" value that
    /// ItemData.GetItemNameColorCode takes by default.
    /// </summary>
    public int mUseTime { get; private set; }
    // 選択中かどうか
    public bool mIsSelect { get; private set; }
    // 装備中かどうか
    bool mIsEquip;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="itemId">アイテムID</param>
    /// <param name="isSealed">true:封印されている</param>
    /// <param name="proving">true:識別済み</param>
    public Item(Common.ItemId itemId, bool isSealed, bool proving)
    {
        mItemId = itemId;
        mItemType = ConvertItemType(itemId);
        mIsSealed = isSealed;
        mProving = proving;
        mUseTime = -1;
        mIsSelect = false;
        mIsEquip = false;
    }

    /// <summary>
    /// The item type is read from the id's name: W_ weapon, S_ shield, A_ accessory, otherwise
    /// the type name it starts with (HerbRevival is a Herb, CardPain a Card). ItemDatabase can
    /// only be searched with the type, so every item id must be named this way.
    /// </summary>
    public static Common.ItemType ConvertItemType(Common.ItemId itemId)
    {
        string name = itemId.ToString();
        if (name.StartsWith("W_")) { return Common.ItemType.Weapon; }
        if (name.StartsWith("S_")) { return Common.ItemType.Shield; }
        if (name.StartsWith("A_")) { return Common.ItemType.Accessory; }
        foreach (Common.ItemType itemType in System.Enum.GetValues(typeof(Common.ItemType)))
        {
            if (itemType != Common.ItemType.None && name.StartsWith(itemType.ToString()))
            {
                return itemType;
            }
        }
        Debug.LogError("アイテムの種類が不明：" + name);
        return Common.ItemType.None;
    }

    public bool IsEquiped()
    {
        return mIsEquip;
    }

    /// <summary>
    /// 装備する。プレイヤーの装備情報と武器・盾の画像も更新する
    /// </summary>
    public void Equip()
    {
        mIsEquip = true;
        PlayerEquipInfo.Equip(this);
        if (mItemType == Common.ItemType.Weapon)
        {
            PlayerEquipmentObjectManager.EquipWeapon();
        }
        else if (mItemType == Common.ItemType.Shield)
        {
            PlayerEquipmentObjectManager.EquipSheild();
        }
    }

    /// <summary>
    /// 装備を外す
    /// </summary>
    public void RemoveEquipment()
    {
        mIsEquip = false;
        PlayerEquipInfo.RemoveEquipment(mItemType);
        if (mItemType == Common.ItemType.Weapon)
        {
            PlayerEquipmentObjectManager.RemoveWeapon();
        }
        else if (mItemType == Common.ItemType.Shield)
        {
            PlayerEquipmentObjectManager.RemoveShield();
        }
    }

    // 識別する
    public void Proved()
    {
        mProving = true;
    }

    /// <summary>
    /// A sealed shield loses its resistances and a sealed accessory its skill, so equipped items
    /// refresh the player's equipment status.
    /// </summary>
    public void SetSealedFlg(bool isSealed)
    {
        mIsSealed = isSealed;
        if (mIsEquip)
        {
            PlayerEquipInfo.UpdateStatus();
        }
    }

    public void UpdateSelect(bool select)
    {
        mIsSelect = select;
    }

    /// <summary>
    /// Weapons, shields and accessories get their data built from the item and skill databases;
    /// other items have none and get null.
    /// </summary>
    public EquipmentData GetEquipmentData()
    {
        if (mItemType != Common.ItemType.Weapon && mItemType != Common.ItemType.Shield && mItemType != Common.ItemType.Accessory)
        {
            return null;
        }
        return new EquipmentData(DataBaseManager.mItemDatabase.GetItemData(mItemType, mItemId), mProving);
    }
}
