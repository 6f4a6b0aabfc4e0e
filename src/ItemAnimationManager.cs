using UnityEngine;

/// <summary>
/// アイテム使用アニメーションで表示する画像の管理。表示と非表示はプレイヤーのアニメーションが行う。
/// The static constructor needs the "Player" object with a child "UseItem" (SpriteRenderer) the
/// first time this class is used.
/// </summary>
public static class ItemAnimationManager
{
    static SpriteRenderer mUseItemSpriteRenderer;

    static ItemAnimationManager()
    {
        mUseItemSpriteRenderer = GameObject.Find("Player").transform.Find("UseItem").GetComponent<SpriteRenderer>();
    }

    // 使うアイテムの種類のアイコンにする
    public static void SetUseItemSprite(Common.ItemType itemType)
    {
        SetUseItemSprite(DataBaseManager.mIconDatabase.GetItemIcon(itemType));
    }

    // 技などはアイコンを直接渡す
    public static void SetUseItemSprite(Sprite sprite)
    {
        mUseItemSpriteRenderer.sprite = sprite;
    }
}
