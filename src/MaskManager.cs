/*
 * Sizes and places a sprite mask around the player's current room or corridor square, and picks
 * cover-tile sprites by the floor's field type. Each frame, Update compares the player's original
 * position with the last one seen. When the position changed and camera tracking is on, it calls
 * UpdateMask. In a room the mask hangs under this object and covers the whole room. In a corridor
 * it becomes a child of the player sized for one square. The isPlayerChild flag records the
 * corridor case, and MaskTrackOff and MaskTrackOn read it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class TileInfo
{
    [SerializeField]
    private Common.FieldType mFieldType;
    [SerializeField]
    private Sprite mTile;

    public Common.FieldType GetFieldType()
    {
        return mFieldType;
    }
    public Sprite GetTile()
    {
        return mTile;
    }
}

public class MaskManager : MonoBehaviour
{
    private Vector3 beforePlayerPos;
    private bool isPlayerChild = false;

    [SerializeField]
    private SpriteMask mMasek = null;
    [SerializeField]
    private SpriteRenderer mCoverMaskSpriteRenderer = null;
    [SerializeField]
    private SpriteRenderer mBackGround = null;
    [SerializeField]
    private List<TileInfo> mTiles = new List<TileInfo>();
    void Start()
    {
        this.beforePlayerPos = Vector3.zero;
    }

    void Update()
    {
        //プレイヤーが動いた　もしくは　初期状態（初回だけ通る所）
        if (this.beforePlayerPos != CharacterManager.mPlayer.GetOriginalPos())
        {
            if (CameraInfo.mIsTrackPlayer)
            {
                UpdateMask();
            }
            // This runs even when tracking is off, so a move made while tracking is off never
            // reaches UpdateMask later.
            this.beforePlayerPos = CharacterManager.mPlayer.GetOriginalPos();
        }
    }
    void UpdateMaskRange(int squareX, int squareY, float parentScaleX, float parentScaleY)
    {
        // For a room 4 squares wide under a parent of scale 1, x becomes 4*3+5.4 = 17.4. Dividing
        // by the parent's local scale cancels that scale.
        mMasek.transform.localScale = new Vector3((squareX * 3 + 5.4f) / parentScaleX, (squareY * 3 + 5.4f) / parentScaleY, 1f);  //4.6＊3＋除去分
    }

    void UpdateMask()
    {
        Rect room = DungeonSquareManager.GetRoomRect(CharacterManager.mPlayer.mAfterPosSquare);
        if (room != null)   //部屋の中にいるとき
        {
            mMasek.transform.parent = this.gameObject.transform;
            UpdateMaskRange(room.GetWidth(), room.GetHeight(), gameObject.transform.localScale.x, gameObject.transform.localScale.y);
            mMasek.transform.position = (DungeonSquareManager.GetSquareOriginalPos(new Vector2Int(room.mLeft, room.mTop)) + DungeonSquareManager.GetSquareOriginalPos(new Vector2Int(room.mRight, room.mBottom))) / 2;    //２つの座標の中心を求める
            this.isPlayerChild = false;
        }
        else if (this.isPlayerChild == false)   //通路にいてプレイヤーに子オブジェクト化されていない時
        {
            mMasek.transform.parent = CharacterManager.mPlayer.transform;
            mMasek.transform.localPosition = new Vector3(0f, 0f, 0f);   //ローカルだから自由に決められる
            UpdateMaskRange(1, 1, CharacterManager.mPlayer.transform.localScale.x, CharacterManager.mPlayer.transform.localScale.y);
            this.isPlayerChild = true;
        }
    }

    /// <summary>
    /// Detaches a player-held mask back under this object so it stops following. In a room it is
    /// already there, and isPlayerChild stays set so MaskTrackOn can reattach it.
    /// </summary>
    public void MaskTrackOff()
    {
        if (this.isPlayerChild)
        {
            mMasek.transform.parent = this.gameObject.transform;
        }
    }

    public void MaskTrackOn()
    {
        if (this.isPlayerChild)
        {
            mMasek.transform.parent = CharacterManager.mPlayer.transform;
        }
    }
    /// <summary>
    /// If several tiles share the field type, the last one wins. If none match, both sprites keep
    /// their previous values, yet the cover is still enabled.
    /// </summary>
    public void UpdateCoverMask()
    {
        Common.FieldType type = GameData.DungeonFloorInfo().GetFieldType();
        for (int i = 0; i < mTiles.Count; ++i)
        {
            if(type == mTiles[i].GetFieldType())
            {
                Sprite tile = mTiles[i].GetTile();
                mCoverMaskSpriteRenderer.sprite = tile;
                mBackGround.sprite = tile;
            }
        }
        mCoverMaskSpriteRenderer.enabled = true;
    }
    public void MaskOff()
    {
        mCoverMaskSpriteRenderer.enabled = false;
    }
}
