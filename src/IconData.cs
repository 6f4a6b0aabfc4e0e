/*
 * Serializable pair of an item type and its icon sprite, searched by IconDatabase.GetItemIcon.
 */
using UnityEngine;
using static Common;

[System.Serializable]
public class IconData
{
    [SerializeField] private ItemType mItemType;
    [SerializeField] private Sprite mImgIcon;

    public ItemType GetItemType() { return mItemType; }
    public Sprite GetIcon() { return mImgIcon; }
}
