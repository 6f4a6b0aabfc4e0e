using UnityEngine;

/// <summary>
/// 床に落ちているアイテム。ObjectManagerのアイテムプレハブ（SpriteRenderer付き）に付く。
/// </summary>
public class ItemObject : MonoBehaviour
{
    Item mItem;
    MapIcon mMapIcon;
    // プレイヤーが見つけたかどうか（一度見えたらマップに表示し続ける）
    bool mIsFound;
    public Vector2Int mPosSquare { get; private set; }

    /// <summary>
    /// Places the item on the square, shows its type icon and sets up its map icon.
    /// </summary>
    public void Init(Item item, Vector2Int posSquare, MapIcon mapIcon)
    {
        mItem = item;
        mPosSquare = posSquare;
        transform.position = DungeonSquareManager.GetSquareOriginalPos(mPosSquare);
        GetComponent<SpriteRenderer>().sprite = DataBaseManager.mIconDatabase.GetItemIcon(mItem.mItemType);
        mIsFound = false;
        mMapIcon = mapIcon;
        mMapIcon.Init(mPosSquare);
        UpdateMapIcon();
    }

    public Item GetItem()
    {
        return mItem;
    }

    /// <summary>
    /// The map shows the item once the player has seen its square, or always with the item-search
    /// accessory.
    /// </summary>
    public void UpdateMapIcon()
    {
        if (MapManager.IsDisplayPos(mPosSquare))
        {
            mIsFound = true;
        }
        if (mIsFound || PlayerEquipInfo.mIsSearchItem)
        {
            mMapIcon.Displqy();
        }
        else
        {
            mMapIcon.Hide();
        }
    }

    // 床から取り除く（オブジェクトはプールに戻る）
    public void Delete()
    {
        mMapIcon.SetActiveFalse();
        gameObject.SetActive(false);
    }
}
