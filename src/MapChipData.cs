/*
 * Builds floor square sprites by autotiling and holds one field type's wall, stairs and water
 * settings. GetFloorSprite first stores the square's own terrain in mTerrain, then fills each
 * 16×16 corner of a new 32×32 texture. For each corner, GetAroundInfo classifies the side,
 * vertical and diagonal neighbours in that direction as wall (Terrain.No), water or neither.
 * ConvertToArrayNo then finds the FloorPartsTextures entry with that class, and its matching
 * corner texture is copied in.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;
using Terrain = Common.Terrain;

[System.Serializable]
public class MapChipData
{
    [SerializeField] private FieldType mFieldType;
    [SerializeField] private bool mIsWater;
    [Header("壁の画像")]
    [SerializeField] private Sprite mSpriteWall;
    [Header("階段の画像")]
    [SerializeField] private Sprite mSpriteStairs;
    [Header("床の画像")]
    [SerializeField] private List<FloorPartsTextures> mFloorParts;

    /// <summary>
    /// Overwritten at the start of each GetFloorSprite call and read by GetAroundInfo, so the
    /// classification always refers to the square currently being drawn.
    /// </summary>
    private Terrain mTerrain;

    /// <summary>
    /// Returns the index of the first entry with this class. With no match it logs an error and
    /// returns 0, so the first entry's corners are drawn.
    /// </summary>
    private int ConvertToArrayNo(AroundWallInfo aroundWall)
    {
        for (int i = 0; i < mFloorParts.Count; i++)
        {
            if (mFloorParts[i].GetAroundInfo() == aroundWall)
            {
                return i;
            }
        }
        Debug.LogError("壁画像のデータがありません");
        return 0;
    }

    // 対象の方向に壁があるかどうか調べる
    // 方向はベクトルで渡す
    // 上,左上 → aboveLeft
    // 下,左下 → bellowLeft
    // 上,右上 → aboveRight
    // 下,右下 → bellowRight
    private AroundWallInfo GetAroundInfo(Vector2Int posSquare, Vector2Int dir)
    {
        // Neighbours come from the parts of the offset: from (5, 5) with dir (-1, 1), the side one
        // is (4, 5), the vertical one (5, 6) and the diagonal (4, 6). If either coordinate of the
        // diagonal is 0 or less, or 40 or more, all checks are skipped and F_None is returned.
        Vector2Int pos = posSquare + dir;
        if (pos.y > 0 && pos.y < 40 && pos.x > 0 && pos.x < 40)
        {

            Terrain toLeftOrRight = DungeonSquareManager.GetTerrain(new Vector2Int(pos.x, posSquare.y));
            Terrain toAboveOrBellow = DungeonSquareManager.GetTerrain(new Vector2Int(posSquare.x, pos.y));
            // Only Terrain.No counts as wall and Terrain.Water as water; any other neighbour
            // terrain is treated as open.
            Terrain diagonallyRightOrLeft = DungeonSquareManager.GetTerrain(pos);

            // 自分が通路、ドアのとき
            if (mTerrain == Terrain.Floor || mTerrain == Terrain.Doorway || mTerrain == Terrain.Way)
            {

                // 上下に壁
                if (toAboveOrBellow == Terrain.No)
                {
                    // Vertical wall first: with a horizontal wall too it is all wall, otherwise it
                    // outranks the diagonal one, and water is checked only inside each wall case.
                    if (toLeftOrRight == Terrain.No) { return AroundWallInfo.F_All_Wall; }

                    // 左右が水
                    if (toLeftOrRight == Terrain.Water) { return AroundWallInfo.F_Ver_Wall_Hor_Water; }

                    return AroundWallInfo.F_Ver_Wall;
                }

                // 左右に壁
                if (toLeftOrRight == Terrain.No)
                {
                    // 上下が水
                    if (toAboveOrBellow == Terrain.Water) { return AroundWallInfo.F_Hor_Wall_Ver_Water; }

                    // A side wall alone; this block is reached only when the vertical neighbour is
                    // not a wall.
                    return AroundWallInfo.F_Hor_Wall;
                }

                // 斜めに壁
                if (diagonallyRightOrLeft == Terrain.No)
                {
                    // 上下が水
                    if (toAboveOrBellow == Terrain.Water)
                    {
                        // 左右が水
                        if (toLeftOrRight == Terrain.Water) { return AroundWallInfo.F_Nan_Wall_VH_Water; }
                        else { return AroundWallInfo.F_Nan_Wall_Ver_Water; }
                    }
                    // 左右が水
                    else if (toLeftOrRight == Terrain.Water) { return AroundWallInfo.F_Nan_Wall_Hor_Water; }
                    // A diagonal wall with neither straight neighbour a wall or water.
                    return AroundWallInfo.F_Nan_Wall;

                }

                //上下、左右、斜がすべて壁以外
                //上 水
                if (toAboveOrBellow == Terrain.Water)
                {
                    //左右 水
                    if (toLeftOrRight == Terrain.Water) { return AroundWallInfo.F_All_Water; }

                    // From here no neighbour is a wall, so water alone decides: vertical before
                    // side before diagonal.
                    return AroundWallInfo.F_Ver_Water;
                }
                //左右 水
                if (toLeftOrRight == Terrain.Water) { return AroundWallInfo.F_Hor_Water; }
                //斜 水
                if (diagonallyRightOrLeft == Terrain.Water) { return AroundWallInfo.F_Nan_Water; }


                //水の情報が無ければ、そのまま描画（通路タイル）
                return AroundWallInfo.F_None;

            }// 自分が通路ならば終わり

            //自分が水
            else if (mTerrain == Terrain.Water)
            {
                //上下に壁
                if (toAboveOrBellow == Terrain.No)
                {
                    //左右に壁
                    if (toLeftOrRight == Terrain.No) { return AroundWallInfo.W_All_Wall; }

                    // A water square checks only walls, in the same vertical, side, diagonal
                    // order; water neighbours end in W_None.
                    return AroundWallInfo.W_Ver_Wall;
                }

                //左右に壁
                if (toLeftOrRight == Terrain.No) { return AroundWallInfo.W_Hor_Wall; }

                //斜めに壁
                if (diagonallyRightOrLeft == Terrain.No) { return AroundWallInfo.W_Nan_Wall; }

                //壁の情報が無ければ、そのまま描画（水タイル）
                return AroundWallInfo.W_None;
            }
            // The square's own terrain is neither floor-like nor water: this is logged, then it
            // falls through to F_None.
            Debug.LogError("GetAroundInfo() " + mTerrain.ToString());
        }

        return AroundWallInfo.F_None;
    }


    private Texture2D GetFloorPartsUpLeft(Vector2Int posSquare)
    {
        // Each corner is classified toward its own diagonal, so one square's four corners may come
        // from four different entries.
        AroundWallInfo wallInfo = GetAroundInfo(posSquare, Common.DirUpLeft());
        return mFloorParts[ConvertToArrayNo(wallInfo)].GetUpLeft();
    }
    private Texture2D GetFloorPartsUpRight(Vector2Int posSquare)
    {
        AroundWallInfo wallInfo = GetAroundInfo(posSquare, Common.DirUpRight());
        return mFloorParts[ConvertToArrayNo(wallInfo)].GetUpRight();
    }
    private Texture2D GetFloorPartsDownLeft(Vector2Int posSquare)
    {
        AroundWallInfo wallInfo = GetAroundInfo(posSquare, Common.DirDownLeft());
        return mFloorParts[ConvertToArrayNo(wallInfo)].GetDownLeft();
    }
    private Texture2D GetFloorPartsDownRight(Vector2Int posSquare)
    {
        AroundWallInfo wallInfo = GetAroundInfo(posSquare, Common.DirDownRight());
        return mFloorParts[ConvertToArrayNo(wallInfo)].GetDownRight();
    }

    public bool IsWaterTerrain() { return mIsWater; }
    public FieldType GetFieldType() { return mFieldType; }
    public Sprite GetWall() { return mSpriteWall; }
    public Sprite GetStairs() { return mSpriteStairs; }
    public Sprite GetFloorSprite(Vector2Int posSquare)
    {
        mTerrain = DungeonSquareManager.GetTerrain(posSquare);
        // Texture rows count from the bottom, so y 16 holds the upper corners. Each source texture
        // must give exactly 16×16 pixels, because SetPixels32 with a block size expects
        // width×height colours.
        Texture2D texture = new Texture2D(32, 32);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.SetPixels32(0, 16, 16, 16, GetFloorPartsUpLeft(posSquare).GetPixels32());
        texture.SetPixels32(16, 16, 16, 16, GetFloorPartsUpRight(posSquare).GetPixels32());
        texture.SetPixels32(0, 0, 16, 16, GetFloorPartsDownLeft(posSquare).GetPixels32());
        texture.SetPixels32(16, 0, 16, 16, GetFloorPartsDownRight(posSquare).GetPixels32());
        // Uploads the copied pixels; without Apply the sprite would not show them.
        texture.Apply();
        // A centred pivot and one pixel per unit make the sprite 32 units wide; a new texture and
        // sprite are made on every call.
        return Sprite.Create(
                                texture,
                                new UnityEngine.Rect(0f, 0f, texture.width, texture.height),
                                new Vector2(0.5f, 0.5f),
                                1.0f
                              );
    }
}

/// <summary>
/// One autotile entry: a neighbour class and the four 16×16 corner textures drawn for it.
/// </summary>
[System.Serializable]
public class FloorPartsTextures
{

    [SerializeField] AroundWallInfo mAroundInfo;
    [SerializeField] Texture2D mUpLeft;
    [SerializeField] Texture2D mUpRight;
    [SerializeField] Texture2D mDownLeft;
    [SerializeField] Texture2D mDownRight;

    public AroundWallInfo GetAroundInfo() { return mAroundInfo; }
    public Texture2D GetUpLeft() { return mUpLeft; }
    public Texture2D GetUpRight() { return mUpRight; }
    public Texture2D GetDownLeft() { return mDownLeft; }
    public Texture2D GetDownRight() { return mDownRight; }

}
