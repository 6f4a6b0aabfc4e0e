/*
 * Checks the rules that floor generation, the tutorial layout, screen fades and the on-screen log
 * must keep, by driving the real managers of the booted game. The generation test reseeds Random
 * and regenerates one floor twelve times. For each seed it floods outward from the stairs to prove
 * that every walkable square is reachable, and it checks that room rectangles hold only room
 * squares. The tutorial test steps through floors 1 to 3 with the tutorial generator. The fade and
 * log tests advance time with RunFrames or Run, then read FadeManager's process or the host's
 * screen texts.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the floors, fades and the log rest on (issues 3 and 5), through the real classes
/// inside the start program's booted scene.
/// </summary>
[Collection("Game")]
public class FloorAndLogTests : GameTest
{
    /// <summary>
    /// A square counts as walkable if a character with the Normal move type may enter it. This rule
    /// is used both for spreading the flood fill and for the reachability check.
    /// </summary>
    static bool IsWalkable(Vector2Int pos)
    {
        return CharacterManager.IsCanMoveTerrain(DungeonSquareManager.GetTerrain(pos), Common.MoveType.Normal);
    }

    [Fact]
    public void GeneratedFloorsJoinEverySquareToTheStairsAndPlaceCharactersOnFloor()
    {
        // 岬の古城の1階は水のある地形（池ができる）
        GameHost game = TestGame.StartRun(Common.DungeonId.Beach, 1);
        for (int seed = 0; seed < 12; seed++)
        {
            // A fixed seed per pass makes generation repeatable, so the seed named in a failure
            // message reproduces that floor.
            UnityEngine.Random.InitState(seed);
            DungeonSquareManager.GenerateDungeon();
            // Places the characters on the new map; the player and enemy checks at the end of each
            // pass depend on it.
            CharacterManager.Reset(false);

            // 階段から上下左右に歩いて届くマス
            Vector2Int stairs = DungeonSquareManager.mStairsPos;
            Assert.Equal(Common.Terrain.Stairs, DungeonSquareManager.GetTerrain(stairs));
            var reached = new HashSet<Vector2Int>() { stairs };
            var queue = new Queue<Vector2Int>(reached);
            // Breadth-first fill over the four orthogonal directions. reached.Add returns false
            // for squares already seen, so each square is queued only once.
            while (queue.Count > 0)
            {
                Vector2Int pos = queue.Dequeue();
                foreach (Vector2Int dir in Common.GetDirectionVH())
                {
                    if (IsWalkable(pos + dir) && reached.Add(pos + dir))
                    {
                        queue.Enqueue(pos + dir);
                    }
                }
            }
            for (int x = 0; x < 40; x++)
            {
                for (int y = 0; y < 40; y++)
                {
                    var pos = new Vector2Int(x, y);
                    // Any walkable square the fill did not reach fails, and the message names the
                    // seed and the square.
                    Assert.True(!IsWalkable(pos) || reached.Contains(pos), "seed " + seed + " " + pos);
                    Common.Terrain terrain = DungeonSquareManager.GetTerrain(pos);
                    if (terrain == Common.Terrain.Way)
                    {
                        Assert.Null(DungeonSquareManager.GetRoomRect(pos));
                    }
                    else if (terrain == Common.Terrain.Floor)
                    {
                        // 部屋の四角は全部部屋のマス（壁も通路も無い）
                        Rect room = DungeonSquareManager.GetRoomRect(pos);
                        // The room bounds are inclusive on all four sides. Every square inside
                        // must be a doorway or part of the room.
                        for (int rx = room.mLeft; rx <= room.mRight; rx++)
                        {
                            for (int ry = room.mBottom; ry <= room.mTop; ry++)
                            {
                                Common.Terrain inRoom = DungeonSquareManager.GetTerrain(new Vector2Int(rx, ry));
                                Assert.True(inRoom == Common.Terrain.Doorway || DungeonSquareManager.IsSquareInTheRoom(new Vector2Int(rx, ry)), "seed " + seed + " " + inRoom);
                            }
                        }
                    }
                }
            }
            Assert.Equal(Common.Terrain.Floor, DungeonSquareManager.GetTerrain(CharacterManager.mPlayer.GetPosSquare()));
            // Each generated floor must hold 7 to 9 enemies, all standing on floor squares.
            Assert.InRange(EnemyManager.mEnemys.Count, 7, 9);
            Assert.All(EnemyManager.mEnemys, e => Assert.Equal(Common.Terrain.Floor, DungeonSquareManager.GetTerrain(e.GetPosSquare())));
        }
    }

    [Fact]
    public void TutorialFloorPutsPlayerOnionAndTrapsOnFloorSquares()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Tutorial, 1);
        // 玉ねぎは2階（フロア1）の(11,19)と3階の(19,19)、罠は4階の(10,19)(11,19)
        var onions = new[] { new Vector2Int(11, 19), new Vector2Int(19, 19) };
        // Each pass advances the floor number, then builds that tutorial floor and its characters.
        // The player always starts at (8,19); floors 1 and 2 hold one onion each, and floor 3
        // holds none.
        for (int floor = 1; floor <= 3; floor++)
        {
            GameData.UpdateFloor();
            DungeonSquareManager.GenerateTutorialDungeon();
            CharacterManager.ResetTutorial(false);
            Assert.Equal(new Vector2Int(8, 19), CharacterManager.mPlayer.GetPosSquare());
            Assert.Equal(floor < 3 ? 1 : 0, EnemyManager.mEnemys.Count);
            if (floor < 3)
            {
                Assert.Equal(Common.EnemyId.P_TutorialOnion, EnemyManager.mEnemys[0].mEnemyId);
                Assert.Equal(onions[floor - 1], EnemyManager.mEnemys[0].GetPosSquare());
            }
        }
        // These squares and the traps are checked on the last floor generated by the loop.
        foreach (Vector2Int pos in new[] { new Vector2Int(8, 19), onions[0], onions[1], new Vector2Int(10, 19) })
        {
            Assert.Equal(Common.Terrain.Floor, DungeonSquareManager.GetTerrain(pos));
        }
        Assert.True(TrapManager.GetTrapIndex(new Vector2Int(10, 19)) >= 0);
        Assert.True(TrapManager.GetTrapIndex(onions[0]) >= 0);
        Assert.Equal(Common.Terrain.Stairs, DungeonSquareManager.GetTerrain(DungeonSquareManager.mStairsPos));
    }

    [Fact]
    public void SceneFadeHoldsFadeInUntilClearedAndFloorFadeEnds()
    {
        GameHost game = TestGame.Boot();
        FadeManager fade = CommonManager.mFadeManager;
        // With the last argument true, the fade must still be in FadeIn after 60 frames and end
        // only after ClearFade.
        fade.StartFade(Common.FadeId.All, 0.1f, 0.05f, true);
        game.RunFrames(60);
        Assert.Equal(FadeManager.FadeProcess.FadeIn, fade.mFadeProcess);
        fade.ClearFade();
        game.RunFrames(60);
        Assert.Equal(FadeManager.FadeProcess.Invalid, fade.mFadeProcess);

        // 階層のフェードは覆った状態から始まり、時間が過ぎれば明ける
        fade.SetFadeText("テスト 1F");
        // The floor fade is in FadeIn right after the call and must end on its own within 60
        // frames.
        fade.StartFade(Common.FadeId.Game, 0.5f, -0.05f);
        Assert.Equal(FadeManager.FadeProcess.FadeIn, fade.mFadeProcess);
        game.RunFrames(60);
        Assert.Equal(FadeManager.FadeProcess.Invalid, fade.mFadeProcess);
    }

    [Fact]
    public void LogLinesShowInOrderAndLeaveAsTimePasses()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 1);
        LogManager.AddNewText("一行目");
        LogManager.AddNewText("二行目");
        List<string> lines = game.RunFrames(3);
        // The two new lines must appear within three frames, in the order they were added.
        Assert.Equal(new List<string>() { "Log: 一行目", "Log: 二行目" }, lines.FindAll(l => l.StartsWith("Log: ")));
        // 5行目が来ると一番古い行が消える
        for (int i = 3; i <= 5; i++)
        {
            LogManager.AddNewText(i + "行目");
        }
        game.RunFrames(3);
        Assert.DoesNotContain("Log: 一行目", game.ScreenTexts());
        Assert.Contains("Log: 二行目", game.ScreenTexts());
        // After six seconds of game time, no log line may remain on screen.
        game.Run("wait 6");
        Assert.DoesNotContain(game.ScreenTexts(), l => l.StartsWith("Log: "));
    }
}
