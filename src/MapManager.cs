/*
 * Keeps a 40x40 grid of pooled Image squares, built lazily on the first call that needs them, and
 * a parallel mIsDisplay array of squares already seen. UpdateMapSquareDisplay reveals what the
 * player sees, colors those squares by terrain and then refreshes enemy and item icons. ResetMap
 * hides everything and reveals again around the player's current square.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミニマップ管理
/// フロアの40x40マスをマップ用の画像で表示する。プレイヤーが見た範囲だけを表示し、地図を使うと全部表示する。
/// マップの中心がマスの親の基準点で、アイコンも同じ位置関係で置く。
/// </summary>
public static class MapManager
{
    const int MAP_SIZE = 40;

    /// <summary>マップのマス（最初の1回だけ作って使い回す）</summary>
    static Image[,] mMapSquares;
    /// <summary>表示済みのマス</summary>
    static bool[,] mIsDisplay = new bool[MAP_SIZE, MAP_SIZE];
    /// <summary>1マスの大きさ（マップのマスのプレハブの大きさ）</summary>
    static Vector2 mSquareSize;
    /// <summary>背景（マップのマスの親の画像）</summary>
    static Image mBackGround;

    static void CreateMapSquares()
    {
        if (mMapSquares == null)
        {
            mMapSquares = new Image[MAP_SIZE, MAP_SIZE];
            for (int x = 0; x < MAP_SIZE; x++)
            {
                for (int y = 0; y < MAP_SIZE; y++)
                {
                    mMapSquares[x, y] = CommonManager.mObjectManager.GetImageObjectMapSquare();
                }
            }
            // Every square is taken to share the size and parent of square [0, 0].
            mSquareSize = mMapSquares[0, 0].rectTransform.sizeDelta;
            mBackGround = mMapSquares[0, 0].rectTransform.parent.GetComponent<Image>();
            for (int x = 0; x < MAP_SIZE; x++)
            {
                for (int y = 0; y < MAP_SIZE; y++)
                {
                    // mMapSquares is already set, so the CreateMapSquares inside GetMapPos returns
                    // at once; mSquareSize must be read before this loop.
                    mMapSquares[x, y].rectTransform.anchoredPosition = GetMapPos(new Vector2Int(x, y));
                }
            }
        }
    }

    /// <summary>
    /// マスの色（未表示と壁は透明）
    /// </summary>
    static void UpdateSquare(int x, int y)
    {
        Common.Terrain terrain = DungeonSquareManager.GetTerrain(new Vector2Int(x, y));
        // Transparent stays for unseen squares and seen walls.
        Color color = new Color(0f, 0f, 0f, 0f);
        // Stairs are tested first and get white; water is light blue and any other seen non-wall
        // square blue, both translucent.
        if (mIsDisplay[x, y] && terrain == Common.Terrain.Stairs)
        {
            color = new Color(1f, 1f, 1f, 1f);
        }
        else if (mIsDisplay[x, y] && terrain == Common.Terrain.Water)
        {
            color = new Color(0.2f, 0.8f, 1f, 0.6f);
        }
        else if (mIsDisplay[x, y] && terrain != Common.Terrain.Wall)
        {
            color = new Color(0.3f, 0.5f, 1f, 0.6f);
        }
        mMapSquares[x, y].color = color;
    }

    //-------------------------------------------------------------------------
    //公開メソッド
    //-------------------------------------------------------------------------

    /// <summary>
    /// マスのマップ上の位置
    /// </summary>
    public static Vector2 GetMapPos(Vector2Int pos)
    {
        CreateMapSquares();
        // Square 20 maps to the center: with 8x8 squares, (25, 10) goes to (40, -80).
        return new Vector2((pos.x - MAP_SIZE / 2) * mSquareSize.x, (pos.y - MAP_SIZE / 2) * mSquareSize.y);
    }

    /// <summary>
    /// プレイヤーに見えているマスか（部屋の中なら部屋と周りの1マス、部屋の外なら周りの1マス）
    /// </summary>
    public static bool IsDisplayPos(Vector2Int pos)
    {
        Vector2Int playerPos = CharacterManager.mPlayer.mAfterPosSquare;
        // Outside a room the rect is just the player's square; widened by one, a player at (5, 7)
        // sees x 4 to 6 and y 6 to 8.
        Rect room = DungeonSquareManager.GetRoomRect(playerPos) ?? new Rect(playerPos.x, playerPos.y, playerPos.x, playerPos.y);
        return new Rect(room.mLeft - 1, room.mTop + 1, room.mRight + 1, room.mBottom - 1).IsInRect(pos);
    }

    /// <summary>
    /// プレイヤーに見えているマスを表示済みにして、敵とアイテムのアイコンを更新
    /// </summary>
    public static void UpdateMapSquareDisplay()
    {
        CreateMapSquares();
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                // Only newly seen squares are recolored; a seen square stays seen until ResetMap.
                if (mIsDisplay[x, y] == false && IsDisplayPos(new Vector2Int(x, y)))
                {
                    mIsDisplay[x, y] = true;
                    UpdateSquare(x, y);
                }
            }
        }
        // Icons are refreshed on every call, even when no square was newly seen.
        UpdateCharacterMapIcon();
        ItemObjectManager.UpdateMapIconDisplay();
    }

    /// <summary>
    /// フロア全体を表示
    /// </summary>
    public static void OpenMap()
    {
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                // Every square is marked seen, so later display updates change no colors.
                mIsDisplay[x, y] = true;
                UpdateSquare(x, y);
            }
        }
    }

    /// <summary>
    /// 新しいフロアのマップ（プレイヤーの配置後に呼ぶ）
    /// </summary>
    public static void ResetMap()
    {
        CreateMapSquares();
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                // Clearing first makes every square transparent, then UpdateMapSquareDisplay
                // reveals around the player, which is why the player must be placed already.
                mIsDisplay[x, y] = false;
                UpdateSquare(x, y);
            }
        }
        UpdateMapSquareDisplay();
        UpdateBackGroundAlpha();
    }

    /// <summary>
    /// 敵とアイテムのアイコンをプールへ返す
    /// </summary>
    public static void ResetMapIcon()
    {
        CommonManager.mObjectManager.SetAllMapIconEnemyFalse();
        CommonManager.mObjectManager.SetAllMapIconItemFalse();
    }

    public static void UpdateCharacterMapIcon()
    {
        EnemyManager.UpdateMapIcon();
    }

    /// <summary>
    /// 背景の透明度をオプションに合わせる
    /// </summary>
    public static void UpdateBackGroundAlpha()
    {
        CreateMapSquares();
        Color color = mBackGround.color;
        // Only the alpha is replaced by the option value.
        mBackGround.color = new Color(color.r, color.g, color.b, OptionData.GetMapBackGroundAlpha());
    }
}
