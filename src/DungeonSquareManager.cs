/*
 * Builds and queries the 40x40 square grid of one dungeon floor. Both generators follow the same
 * order: InitSquares resets the pooled squares and static lists, then rooms, ponds, paths and
 * stairs are written as terrain through SetTerrain, and FinishSquares turns leftover squares into
 * walls and assigns sprites. On normal floors, SplitAreas cuts the map with delimiter lines, each
 * area gets one room, and every recorded split is bridged by ConnectRooms. The public queries read
 * the same static arrays, so they only make sense after a floor has been generated. GetRandomInt
 * is used with an exclusive upper bound, as its list-index draws show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダンジョンのマス管理
/// 40x40 のマスを区域に分け、区域ごとに部屋を1つ作って区切り線の上の通路でつなぐ。
/// y は上向き。外周2マスは必ず壁で、範囲外のマスも壁として返す。
/// </summary>
public static class DungeonSquareManager
{
    /// <summary>一辺のマス数（ObjectManagerのマスは1600個まで）</summary>
    const int MAP_SIZE = 40;
    /// <summary>1マスの大きさ（32pxのスプライトを1px = 1単位で置く）</summary>
    const float SQUARE_SIZE = 32f;
    /// <summary>部屋と通路を置ける範囲（MapChipDataは0行目を範囲外として扱うので外周2マスは壁）</summary>
    const int AREA_LOW = 2;
    /// <summary>
    /// AREA_HIGH is 37, so the usable range is 2..37. Squares 0, 1, 38 and 39 on each axis are
    /// never written here, so they stay None and become walls.
    /// </summary>
    const int AREA_HIGH = MAP_SIZE - 3;
    /// <summary>区域の一辺の最小マス数（部屋の3マスと、両側の通路用の1マスずつ）</summary>
    const int AREA_MIN = 6;
    /// <summary>部屋の一辺の最小マス数（出入口を角以外に置くため）</summary>
    const int ROOM_MIN = 3;

    /// <summary>
    /// Indexed [x, y]. Both arrays are filled on the first InitSquares call and reused by every
    /// later floor, so the pooled objects are requested only once.
    /// </summary>
    static DungeonSquare[,] mSquares;
    static DungeonSquareFrame[,] mFrames;

    /// <summary>区域と、その中の部屋（同じインデックス）</summary>
    static List<Rect> mAreas = new List<Rect>();
    /// <summary>
    /// On normal floors, mRooms[i] is the room built inside mAreas[i], and ConnectToLine relies on
    /// that pairing. The boss and tutorial floors add rooms while mAreas stays empty.
    /// </summary>
    static List<Rect> mRooms = new List<Rect>();
    /// <summary>区切り線（分けた区域、縦線か、線の位置）</summary>
    static List<(Rect area, bool vertical, int line)> mSplits = new List<(Rect area, bool vertical, int line)>();

    /// <summary>階段の位置（階段の無いフロアは(-1, -1)）</summary>
    public static Vector2Int mStairsPos { get; private set; }

    //-------------------------------------------------------------------------
    //フロア作成
    //-------------------------------------------------------------------------

    /// <summary>
    /// 通常フロア作成
    /// ボスフロアは固定の大部屋1つ（プレイヤー(19,17)、ボス(19,21)）で階段は無い。
    /// </summary>
    public static void GenerateDungeon()
    {
        // This call must come first, because it clears the terrain and the area, room and split
        // lists left over from the previous floor.
        InitSquares();

        // The boss floor skips splitting, so it has one room, no ponds and no stairs. mStairsPos
        // keeps the (-1, -1) set by InitSquares.
        if (GameData.IsLastFloor() && GameData.mDungeonData.GetClearCondition() == Common.ClearCondition.DefeatTheBoss)
        {
            // The arguments are left, top, right, bottom, so the room covers x 13..25 and y
            // 13..25, 13 squares a side.
            AddRoom(new Rect(13, 25, 25, 13));
        }
        else
        {
            // This asks for 5 to 9 areas. SplitAreas may stop with fewer when no area is large
            // enough to cut.
            SplitAreas(Common.GetRandomInt(5, 10));
            foreach (Rect area in mAreas)
            {
                Rect room = CreateRoom(area);
                AddRoom(room);
                if (DataBaseManager.mMapChipDatabase.IsWaterTerrain())
                {
                    AddPond(room);
                }
            }
            // This has to run after every area has its room, because each split's neighbours are
            // looked up among the final areas and their rooms.
            foreach (var split in mSplits)
            {
                ConnectRooms(split.area, split.vertical, split.line);
            }
            // The list is built after doorways and ponds are placed, so the stairs land only on
            // plain Floor and never on a doorway, path or water square.
            List<Vector2Int> floorList = GetFloorPosList();
            SetStairs(floorList[Common.GetRandomInt(0, floorList.Count)]);
        }

        FinishSquares();
        TrapManager.RegenerateTraps();
    }

    /// <summary>
    /// チュートリアルフロア作成（全フロア共通）
    /// 左の部屋にプレイヤー(8,19)・玉ねぎ(11,19)・罠(10,19)(11,19)、右の部屋に玉ねぎ(19,19)と階段。
    /// </summary>
    public static void GenerateTutorialDungeon()
    {
        InitSquares();

        // The rooms span x 6..12, y 17..21 and x 16..24, y 16..22. The doorways at x 12 and x 16
        // sit on their facing edges, and x 13..15 at y 19 joins them.
        AddRoom(new Rect(6, 21, 12, 17));
        AddRoom(new Rect(16, 22, 24, 16));
        SetTerrain(new Vector2Int(12, 19), Common.Terrain.Doorway);
        SetTerrain(new Vector2Int(16, 19), Common.Terrain.Doorway);
        for (int x = 13; x <= 15; x++)
        {
            SetTerrain(new Vector2Int(x, 19), Common.Terrain.Way);
        }
        // The stairs are placed at a fixed square rather than drawn from the floor list, so the
        // tutorial layout never varies.
        SetStairs(new Vector2Int(23, 19));

        FinishSquares();
        TrapManager.RegenerateTrapsTutorial();
    }

    /// <summary>
    /// マスを用意して地形を消す（マスとフレームは最初の1回だけプールから取り、以降は使い回す）
    /// </summary>
    static void InitSquares()
    {
        if (mSquares == null)
        {
            mSquares = new DungeonSquare[MAP_SIZE, MAP_SIZE];
            mFrames = new DungeonSquareFrame[MAP_SIZE, MAP_SIZE];
            for (int x = 0; x < MAP_SIZE; x++)
            {
                for (int y = 0; y < MAP_SIZE; y++)
                {
                    // Each square and its frame share one world position; for example, (3, 5) is
                    // placed at (96, 160, 0).
                    Vector3 pos = GetSquareOriginalPos(new Vector2Int(x, y));
                    mSquares[x, y] = CommonManager.mObjectManager.GetDungeonSquareObject().GetComponent<DungeonSquare>();
                    mSquares[x, y].SetPosition(pos);
                    mFrames[x, y] = CommonManager.mObjectManager.GetDungeonSquareFrameObject().GetComponent<DungeonSquareFrame>();
                    mFrames[x, y].SetPosition(pos);
                }
            }
        }

        foreach (DungeonSquare square in mSquares)
        {
            // Terrain is reset to None, so any square a generator leaves unwritten becomes a wall
            // in FinishSquares.
            square.SetTerrain(Common.Terrain.None);
        }
        foreach (DungeonSquareFrame frame in mFrames)
        {
            frame.HideFrame();
        }
        mAreas.Clear();
        mRooms.Clear();
        mSplits.Clear();
        // (-1, -1) marks a floor without stairs until SetStairs runs.
        mStairsPos = new Vector2Int(-1, -1);
    }

    /// <summary>
    /// 一番広い区域を区切り線で2つに分けることを、区域数がroomMaxになるか分けられなくなるまで繰り返す
    /// </summary>
    static void SplitAreas(int roomMax)
    {
        // Splitting starts from one area covering the usable range 2..37 on both axes, given as
        // left, top, right, bottom.
        mAreas.Add(new Rect(AREA_LOW, AREA_HIGH, AREA_HIGH, AREA_LOW));
        while (mAreas.Count < roomMax)
        {
            int index = -1;
            int size = 0;
            for (int i = 0; i < mAreas.Count; i++)
            {
                int width = mAreas[i].GetWidth();
                int height = mAreas[i].GetHeight();
                // Only an area whose longer side reaches 13 (AREA_MIN * 2 + 1) can be cut, which
                // leaves 6 squares on each side of a one-square line. Among those, the largest
                // width * height wins, and a tie keeps the earlier index because the comparison is
                // strict.
                if (Common.GetMaxInt(width, height) >= AREA_MIN * 2 + 1 && width * height > size)
                {
                    index = i;
                    size = width * height;
                }
            }
            // No area qualifies, so fewer areas than roomMax are produced.
            if (index < 0)
            {
                break;
            }

            // 横長なら縦線、縦長なら横線で分ける
            Rect area = mAreas[index];
            // A square area counts as wide and is cut by a vertical line.
            bool vertical = area.GetWidth() >= area.GetHeight();
            int line = Common.GetRandomInt(Low(area, vertical) + AREA_MIN, High(area, vertical) - AREA_MIN + 1);
            for (int along = Low(area, !vertical); along <= High(area, !vertical); along++)
            {
                // The line is marked across the area's full extent, from its low to its high edge
                // on the other axis.
                SetTerrain(ToPos(vertical, line, along), Common.Terrain.Delimiter);
            }
            // The area is stored as it was before the cut, so ConnectRooms can later find every
            // final area inside it on either side of the line.
            mSplits.Add((area, vertical, line));
            if (vertical)
            {
                // The left part keeps the index and the right part is appended. The line square
                // itself belongs to neither.
                mAreas[index] = new Rect(area.mLeft, area.mTop, line - 1, area.mBottom);
                mAreas.Add(new Rect(line + 1, area.mTop, area.mRight, area.mBottom));
            }
            else
            {
                // For a horizontal cut, the lower part (bottom..line-1) keeps the index and the
                // upper part (line+1..top) is appended.
                mAreas[index] = new Rect(area.mLeft, line - 1, area.mRight, area.mBottom);
                mAreas.Add(new Rect(area.mLeft, area.mTop, area.mRight, line + 1));
            }
        }
    }

    /// <summary>
    /// 区域の中に、区域の端から1マス以上離して部屋を作る
    /// </summary>
    static Rect CreateRoom(Rect area)
    {
        int width = Common.GetRandomInt(ROOM_MIN, area.GetWidth() - 1);
        int height = Common.GetRandomInt(ROOM_MIN, area.GetHeight() - 1);
        // With area 2..7 and width 4, left is drawn from 3 to 3, so the room spans 3..6. Squares 2
        // and 7 stay free for a path to the line.
        int left = Common.GetRandomInt(area.mLeft + 1, area.mRight - width + 1);
        int bottom = Common.GetRandomInt(area.mBottom + 1, area.mTop - height + 1);
        // Top is bottom + height - 1 because the room's edges are inclusive.
        return new Rect(left, bottom + height - 1, left + width - 1, bottom);
    }

    /// <summary>
    /// 部屋を床で埋める
    /// </summary>
    static void AddRoom(Rect room)
    {
        mRooms.Add(room);
        for (int x = room.mLeft; x <= room.mRight; x++)
        {
            for (int y = room.mBottom; y <= room.mTop; y++)
            {
                // The edges are inclusive, so doorways placed on a room's edge later overwrite
                // that room's Floor squares.
                SetTerrain(new Vector2Int(x, y), Common.Terrain.Floor);
            }
        }
    }

    /// <summary>
    /// 5x5以上の部屋の半分に、外周1マスを床に残して池を作る（出入口のある外周がつながっているので泳げなくても全部の床に行ける）
    /// </summary>
    static void AddPond(Rect room)
    {
        if (room.GetWidth() >= 5 && room.GetHeight() >= 5 && Common.GetRandomInt(0, 2) == 0)
        {
            int width = Common.GetRandomInt(1, room.GetWidth() - 1);
            int height = Common.GetRandomInt(1, room.GetHeight() - 1);
            // Left + width - 1 is at most mRight - 1, and likewise vertically, so the pond never
            // reaches the room's edge squares, where doorways go.
            int left = Common.GetRandomInt(room.mLeft + 1, room.mRight - width + 1);
            int bottom = Common.GetRandomInt(room.mBottom + 1, room.mTop - height + 1);
            for (int x = left; x < left + width; x++)
            {
                for (int y = bottom; y < bottom + height; y++)
                {
                    SetTerrain(new Vector2Int(x, y), Common.Terrain.Water);
                }
            }
        }
    }

    /// <summary>
    /// 区切り線の両側から線に接する部屋を1つずつ選び、出入口から線まで通路を伸ばして、線上の2つの分岐点の間を通路にする
    /// 分けるたびに両側をつなぐので、全部の部屋がつながる
    /// </summary>
    static void ConnectRooms(Rect area, bool vertical, int line)
    {
        // This picks a door and path on the low side (-1) and the high side (+1), and gets back
        // where each path meets the line.
        int along1 = ConnectToLine(area, vertical, line, -1);
        int along2 = ConnectToLine(area, vertical, line, 1);
        // The loop joins the two meeting points along the line; for example, meeting at 12 and 20
        // turns line squares 12..20 into Way.
        for (int along = Common.GetMinInt(along1, along2); along <= Common.GetMaxInt(along1, along2); along++)
        {
            SetTerrain(ToPos(vertical, line, along), Common.Terrain.Way);
        }
    }

    /// <summary>
    /// side -1 は線の左（下）、1 は右（上）の部屋。通路が線に着いた位置を返す
    /// </summary>
    static int ConnectToLine(Rect area, bool vertical, int line, int side)
    {
        List<Rect> rooms = new List<Rect>();
        for (int i = 0; i < mAreas.Count; i++)
        {
            // An area belongs to this split when both its top-left and bottom-right corners lie
            // inside the split's original area.
            bool isInArea = area.IsInRect(new Vector2Int(mAreas[i].mLeft, mAreas[i].mTop)) && area.IsInRect(new Vector2Int(mAreas[i].mRight, mAreas[i].mBottom));
            // For side -1, the area's high edge must sit at line - 1; for side 1, its low edge
            // must sit at line + 1. In both cases the area touches the line directly.
            int edge = side < 0 ? High(mAreas[i], vertical) : Low(mAreas[i], vertical);
            if (isInArea && edge == line + side)
            {
                rooms.Add(mRooms[i]);
            }
        }
        // One of the touching rooms is chosen at random, so which room connects varies between
        // floors.
        Rect room = rooms[Common.GetRandomInt(0, rooms.Count)];

        // 出入口は角以外の部屋の端
        int doorAlong = Common.GetRandomInt(Low(room, !vertical) + 1, High(room, !vertical));
        // This is the room edge facing the line: its high edge for side -1 and its low edge for
        // side 1.
        int doorAcross = side < 0 ? High(room, vertical) : Low(room, vertical);
        SetTerrain(ToPos(vertical, doorAcross, doorAlong), Common.Terrain.Doorway);
        for (int across = doorAcross - side; across != line; across -= side)
        {
            SetTerrain(ToPos(vertical, across, doorAlong), Common.Terrain.Way);
        }
        // Marking the line square as DelBranch also keeps it out of the None/Delimiter check in
        // FinishSquares, so it does not become a wall.
        SetTerrain(ToPos(vertical, line, doorAlong), Common.Terrain.DelBranch);
        return doorAlong;
    }

    static void SetStairs(Vector2Int pos)
    {
        mStairsPos = pos;
        // The Stairs terrain replaces the chosen Floor, so later GetFloorPosList calls leave this
        // square out.
        SetTerrain(pos, Common.Terrain.Stairs);
    }

    /// <summary>
    /// 何も置かれなかったマスと使わなかった区切り線を壁にして、スプライトを付ける
    /// 床のスプライトは周りの地形で決まるので、地形が全部決まってから作る
    /// </summary>
    static void FinishSquares()
    {
        foreach (DungeonSquare square in mSquares)
        {
            // Delimiter squares that ConnectRooms never touched become walls here, sealing areas
            // apart except where paths cross.
            if (square.mTerrain == Common.Terrain.None || square.mTerrain == Common.Terrain.Delimiter)
            {
                square.SetTerrain(Common.Terrain.Wall);
            }
        }
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                Common.Terrain terrain = mSquares[x, y].mTerrain;
                if (terrain == Common.Terrain.Wall)
                {
                    mSquares[x, y].SetSprite(DataBaseManager.mMapChipDatabase.GetSpriteWall());
                }
                else if (terrain == Common.Terrain.Stairs)
                {
                    mSquares[x, y].SetSprite(DataBaseManager.mMapChipDatabase.GetSpriteStairs());
                }
                else
                {
                    // Every terrain that is neither wall nor stairs, including water, doorways and
                    // paths, gets a sprite built from its position.
                    mSquares[x, y].SetSprite(DataBaseManager.mMapChipDatabase.CreateFloorSprite(new Vector2Int(x, y)));
                }
            }
        }
    }

    static void SetTerrain(Vector2Int pos, Common.Terrain terrain)
    {
        // Unlike GetTerrain, this has no bounds check; every caller here passes a position inside
        // the grid.
        mSquares[pos.x, pos.y].SetTerrain(terrain);
    }

    /// <summary>
    /// 区切り線に対して横切る向き（縦線ならx）と沿う向きの座標をマス座標にする
    /// </summary>
    static Vector2Int ToPos(bool vertical, int across, int along)
    {
        return vertical ? new Vector2Int(across, along) : new Vector2Int(along, across);
    }

    /// <summary>
    /// Passing true reads the x edge and false the y edge. Callers pass the vertical flag, so
    /// Low(area, vertical) reads the axis that a vertical line crosses.
    /// </summary>
    static int Low(Rect rect, bool isX)
    {
        return isX ? rect.mLeft : rect.mBottom;
    }

    static int High(Rect rect, bool isX)
    {
        return isX ? rect.mRight : rect.mTop;
    }

    //-------------------------------------------------------------------------
    //公開メソッド
    //-------------------------------------------------------------------------

    /// <summary>
    /// マスのワールド座標
    /// </summary>
    public static Vector3 GetSquareOriginalPos(Vector2Int pos)
    {
        // (3, 5) maps to (96, 160, 0); z is always 0.
        return new Vector3(pos.x * SQUARE_SIZE, pos.y * SQUARE_SIZE, 0f);
    }

    /// <summary>
    /// 縦横に隣り合うマスの距離
    /// </summary>
    public static float GetDistVerticalHorizontal()
    {
        // This measures between (0, 0, 0) and (32, 0, 0), so the result follows any change to
        // SQUARE_SIZE.
        return Common.GetDistatnce(GetSquareOriginalPos(new Vector2Int(0, 0)), GetSquareOriginalPos(new Vector2Int(1, 0)));
    }

    /// <summary>
    /// 斜めに隣り合うマスの距離
    /// </summary>
    public static float GetDistDiagonal()
    {
        return Common.GetDistatnce(GetSquareOriginalPos(new Vector2Int(0, 0)), GetSquareOriginalPos(new Vector2Int(1, 1)));
    }

    /// <summary>
    /// 地形を取得（範囲外は壁）
    /// </summary>
    public static Common.Terrain GetTerrain(Vector2Int pos)
    {
        // Out-of-range positions read as Wall, which lets neighbour checks and the facing ray in
        // DisplayFrame stop at the map edge without bounds checks of their own.
        if (pos.x < 0 || pos.y < 0 || pos.x >= MAP_SIZE || pos.y >= MAP_SIZE)
        {
            return Common.Terrain.Wall;
        }
        return mSquares[pos.x, pos.y].mTerrain;
    }

    /// <summary>
    /// 上下左右で指定の地形があるマスへの方向（excludeDirは除く）
    /// </summary>
    public static List<Vector2Int> GetTerrainDirList(Vector2Int pos, Common.Terrain terrain, Vector2Int excludeDir = default)
    {
        List<Vector2Int> dirList = new List<Vector2Int>();
        foreach (Vector2Int dir in Common.GetDirectionVH())
        {
            // With the default excludeDir of (0, 0), nothing is skipped unless a zero direction
            // appears.
            if (dir != excludeDir && GetTerrain(pos + dir) == terrain)
            {
                dirList.Add(dir);
            }
        }
        return dirList;
    }

    /// <summary>
    /// 床マス（部屋の中の出入口・階段・水以外）の一覧
    /// </summary>
    public static List<Vector2Int> GetFloorPosList()
    {
        List<Vector2Int> floorList = new List<Vector2Int>();
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                // Only squares whose terrain is exactly Floor count; doorways, stairs, water and
                // paths all hold other terrain values.
                if (mSquares[x, y].mTerrain == Common.Terrain.Floor)
                {
                    floorList.Add(new Vector2Int(x, y));
                }
            }
        }
        return floorList;
    }

    /// <summary>
    /// 指定位置の部屋以外の床マス（部屋の外なら全部の床マス）
    /// </summary>
    public static List<Vector2Int> GetOtherRoomFloorPosList(Vector2Int pos)
    {
        Rect room = GetRoomRect(pos);
        List<Vector2Int> floorList = new List<Vector2Int>();
        foreach (Vector2Int floor in GetFloorPosList())
        {
            // A null room, meaning pos is on a path or outside every room, keeps every floor
            // square.
            if (room == null || room.IsInRect(floor) == false)
            {
                floorList.Add(floor);
            }
        }
        return floorList;
    }

    /// <summary>
    /// 指定位置の部屋の出入口（部屋の外なら空）
    /// </summary>
    public static List<Vector2Int> GetNowRoomDoorwayPosList(Vector2Int pos)
    {
        Rect room = GetRoomRect(pos);
        List<Vector2Int> doorwayList = new List<Vector2Int>();
        if (room != null)
        {
            // Scanning the full room rectangle finds the doorways because they lie on its edge
            // squares.
            for (int x = room.mLeft; x <= room.mRight; x++)
            {
                for (int y = room.mBottom; y <= room.mTop; y++)
                {
                    if (mSquares[x, y].mTerrain == Common.Terrain.Doorway)
                    {
                        doorwayList.Add(new Vector2Int(x, y));
                    }
                }
            }
        }
        return doorwayList;
    }

    /// <summary>
    /// 指定位置の部屋（出入口を含む）。通路などの部屋の外ならnull
    /// </summary>
    public static Rect GetRoomRect(Vector2Int pos)
    {
        // The first room containing pos is returned; generated rooms never overlap, so there is at
        // most one.
        foreach (Rect room in mRooms)
        {
            if (room.IsInRect(pos))
            {
                return room;
            }
        }
        return null;
    }

    /// <summary>
    /// 部屋の中の地形か（部屋の地形はRoomSからRoomLXまで。出入口は含まない）
    /// </summary>
    public static bool IsSquareInTheRoom(Vector2Int pos)
    {
        Common.Terrain terrain = GetTerrain(pos);
        // This relies on enum order: every Terrain value declared from RoomS to RoomLX counts as
        // being inside a room.
        return Common.Terrain.RoomS <= terrain && terrain <= Common.Terrain.RoomLX;
    }

    /// <summary>
    /// 方向選択中のフレーム表示
    /// 見えている範囲の床を表示して見えているキャラクターの位置を橙にし、向いている方向は壁か見えているキャラクターの手前まで赤にする
    /// </summary>
    public static void DisplayFrame()
    {
        HideFrame();
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                Vector2Int pos = new Vector2Int(x, y);
                // Only visible non-wall squares get a frame, and a visible character's square is
                // recoloured after being shown.
                if (mSquares[x, y].mTerrain != Common.Terrain.Wall && MapManager.IsDisplayPos(pos))
                {
                    mFrames[x, y].Display();
                    if (CharacterManager.GetCharacter(pos) != null)
                    {
                        mFrames[x, y].ColorChangeCharacter();
                    }
                }
            }
        }

        Vector2Int dir = CharacterManager.mPlayer.GetDirection();
        // The ray starts one square past the player and ends at the first wall, including the
        // out-of-range wall from GetTerrain, so mFrames is never indexed outside the grid.
        for (Vector2Int pos = CharacterManager.mPlayer.GetPosSquare() + dir; GetTerrain(pos) != Common.Terrain.Wall; pos += dir)
        {
            // Only visible characters stop the ray; a square holding an unseen character is framed
            // red like an empty one.
            if (MapManager.IsDisplayPos(pos) && CharacterManager.GetCharacter(pos) != null)
            {
                break;
            }
            // Ray squares are displayed even where IsDisplayPos is false.
            mFrames[pos.x, pos.y].Display();
            mFrames[pos.x, pos.y].ColorChangePlayerDir();
        }
    }

    /// <summary>
    /// 表示中のフレームを隠す
    /// </summary>
    public static void HideFrame()
    {
        foreach (DungeonSquareFrame frame in mFrames)
        {
            // Only frames currently displayed are hidden, rather than calling HideFrame on all
            // 1600.
            if (frame.mIsDisplay)
            {
                frame.HideFrame();
            }
        }
    }
}
