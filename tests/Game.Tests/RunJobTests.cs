/*
 * Drives whole game runs through the GameHost command strings ("press", "hold", "release",
 * "wait"), then checks the screen-text lines each command returns, the floor, the player's square,
 * the static game state and the save files. Every test begins with TestGame.StartRun, because the
 * helpers read the player, the enemy list and the terrain of the run it creates. The helpers
 * change that state directly by clearing enemies, placing an awake enemy or moving the player.
 * Each one then refreshes the arrow button images, so that later presses see the new neighbours.
 * The shared static managers are why the class sits in the xUnit "Game" collection, which keeps
 * its tests from running in parallel with others in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The run's jobs (J13, J20-J66 of issue 7) as a player meets them: a run started from the stage list
/// of the start program's scene, driven by its commands, checked on the screen texts, the floor,
/// the player's square and the save files. Situations a random floor would not give (an enemy
/// beside the player, low HP) are set up through the game's own calls.
/// </summary>
[Collection("Game")]
public class RunJobTests : GameTest
{
    static Vector2Int PlayerPos()
    {
        return CharacterManager.mPlayer.GetPosSquare();
    }

    /// <summary>
    /// Chebyshev distance, the number of moves when a diagonal step counts as one: from (0,0) to
    /// (3,1) it is max(3,1) = 3.
    /// </summary>
    static int Steps(Vector2Int a, Vector2Int b)
    {
        return Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));
    }

    /// <summary>A direction from the player to a free square of the terrain (or to a wall), or (0, 0).</summary>
    static Vector2Int FreeDir(Common.Terrain terrain)
    {
        // Returns the first direction in the list from Common.GetDirectionVH whose neighbouring
        // square has the wanted terrain and holds no character, so callers get a direction that is
        // valid at the moment of the call.
        foreach (Vector2Int dir in Common.GetDirectionVH())
        {
            Vector2Int pos = PlayerPos() + dir;
            if (DungeonSquareManager.GetTerrain(pos) == terrain && CharacterManager.GetCharacter(pos) == null)
            {
                return dir;
            }
        }
        return new Vector2Int(0, 0);
    }

    /// <summary>The direction from the player with the most free floor squares in a row.</summary>
    static Vector2Int LongestDir()
    {
        Vector2Int best = new Vector2Int(0, 0);
        int bestCount = 0;
        foreach (Vector2Int dir in Common.GetDirectionVH())
        {
            int count = 0;
            // Counts squares outward from the player while they are floor and empty, so the count
            // stops at the first wall, other terrain or character.
            while (DungeonSquareManager.GetTerrain(PlayerPos() + dir * (count + 1)) == Common.Terrain.Floor && CharacterManager.GetCharacter(PlayerPos() + dir * (count + 1)) == null)
            {
                count++;
            }
            // The strict comparison keeps the earlier direction on a tie: counts 2, 5, 5, 0 pick
            // the second direction. If no neighbour is free floor, the result stays (0, 0).
            if (count > bestCount)
            {
                best = dir;
                bestCount = count;
            }
        }
        return best;
    }

    /// <summary>Places an awake enemy as EnemyManager does when it deploys one.</summary>
    static Enemy Deploy(Common.EnemyId id, Vector2Int pos)
    {
        Enemy enemy = CommonManager.mObjectManager.GetEnemyObject().GetComponent<Enemy>();
        // The enemy joins EnemyManager.mEnemys before it is deployed and initialised, so the enemy
        // count and turn processing include it from the start.
        EnemyManager.mEnemys.Add(enemy);
        enemy.Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
        // Init takes the enemy's database entry and a fresh map icon; the sleep condition is
        // removed afterwards so the enemy acts on the very next turn.
        enemy.Init(DataBaseManager.mEnemyDataBase.GetEnemyData(id), CommonManager.mObjectManager.GetMapIconEnemy().GetComponent<MapIcon>());
        enemy.mConditions.RemoveSpCondition(enemy, Common.ConditionType.EnemySleep);
        // Refreshing the arrows lets the direction buttons reflect the new neighbour before the
        // next press.
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
        return enemy;
    }

    /// <summary>Puts the player on the square as a new floor does, and refreshes the arrows as a turn's end does.</summary>
    static void MovePlayer(Vector2Int pos)
    {
        // Deploy gets both the position from GetCharacterDeployPos for the square and the square
        // itself, as for enemies.
        CharacterManager.mPlayer.Deploy(CharacterManager.GetCharacterDeployPos(pos), pos);
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
    }

    static void NoEnemies()
    {
        // Removes every enemy, so random placement on the generated floor cannot interfere with
        // moves, turn counts or spawns.
        EnemyManager.EnemyClear();
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
    }

    /// <summary>Only the given enemy, awake, on a floor square beside the player; returns the direction to it.</summary>
    static Vector2Int EnemyBeside(Common.EnemyId id, out Enemy enemy)
    {
        // Clearing first makes the new enemy the only one. FreeDir runs afterwards, so a square
        // freed by the clear can be chosen.
        NoEnemies();
        Vector2Int dir = FreeDir(Common.Terrain.Floor);
        enemy = Deploy(id, PlayerPos() + dir);
        return dir;
    }

    /// <summary>Attacks in the direction until the enemy falls (a blow can miss); returns what showed.</summary>
    static List<string> Attack(GameHost game, Vector2Int dir, Enemy enemy)
    {
        var lines = new List<string>();
        // At most five presses. The loop stops as soon as mLifeFlg leaves Alive, and the lines are
        // returned even if the enemy still lives, so the caller's assertions decide.
        for (int i = 0; i < 5 && enemy.mLifeFlg == Common.CharacterLifeFlg.Alive; i++)
        {
            lines.AddRange(game.Run("press " + TestGame.Arrow(dir)));
        }
        return lines;
    }

    [Fact]
    public void J13_J20_J21_StartShowsTheFirstFloorHudClockAndMap()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 1);
        List<string> lines = TestGame.mStartLines;
        // FindAll keeps the lines in the order they appeared. The clock is matched only at exactly
        // 0:00:00, so later clock updates from the same start do not enter the list.
        Assert.Equal(new List<string>() { "TextFloorName: 木漏れ日の森 1F", "TextPlayTime: 0:00:00", "TextHp: 30 / 30", "TextStamina: 100 / 100", "TextLv: Lv.1" },
            lines.FindAll(l => l.StartsWith("TextFloorName: ") || l == "TextPlayTime: 0:00:00" || l.StartsWith("TextHp") || l.StartsWith("TextStamina") || l.StartsWith("TextLv")));
        // 階層名のフェードが明けて、時計が進む
        Assert.Contains("TextFloorName:", lines);
        // After "wait 3" the clock line must read 0:00:04.
        Assert.Contains("TextPlayTime: 0:00:04", game.Run("wait 3"));
        Assert.Equal(Common.Terrain.Floor, DungeonSquareManager.GetTerrain(PlayerPos()));
        // The first floor is expected to start with between 7 and 9 enemies.
        Assert.InRange(EnemyManager.mEnemys.Count, 7, 9);
        // Exactly one line of the text map may contain "@".
        Assert.Single(game.MapLines(), l => l.Contains("@"));
        // The playing BGM must be the one the dungeon data gives for the current floor's field
        // type.
        Assert.Equal(DataBaseManager.mDungeonDataBase.GetDungeonData(Common.DungeonId.Forest).GetBGM(GameData.DungeonFloorInfo().GetFieldType()), SoundManager.GetBgmId());
        // The camera's x position must match the player's x position.
        Assert.Equal(CharacterManager.mPlayer.transform.position.x, Camera.main.transform.position.x);
    }

    [Fact]
    public void J27_MoveOneSquareHoldToKeepMovingAndNotIntoAWall()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        NoEnemies();
        Vector2Int start = PlayerPos();
        Vector2Int wall = FreeDir(Common.Terrain.Wall);
        // Pressing toward a wall produces no output lines and neither moves the player nor passes
        // a turn.
        Assert.Empty(game.Run("press " + TestGame.Arrow(wall)));
        Assert.Equal(start, PlayerPos());

        Vector2Int dir = LongestDir();
        // A single step costs one stamina point (100 to 99) and one turn.
        Assert.Contains("TextStamina: 99 / 100", game.Run("press " + TestGame.Arrow(dir)));
        Assert.Equal(start + dir, PlayerPos());
        Assert.Equal(1, GameData.mPlayTurn);

        // 押したままなら壁まで歩き続ける
        game.Run("hold " + TestGame.Arrow(dir));
        // Holding and then releasing walks the player until the next square in that direction is a
        // wall.
        game.Run("release " + TestGame.Arrow(dir));
        Assert.Equal(Common.Terrain.Wall, DungeonSquareManager.GetTerrain(PlayerPos() + dir));
        // Each step of the straight walk is one turn, so the turn count equals the Chebyshev
        // distance from the start square.
        Assert.Equal(Steps(PlayerPos(), start), GameData.mPlayTurn);
        Assert.True(GameData.mPlayTurn >= 2);
    }

    [Fact]
    public void J27_DiagonalPastAWallCornerIsRefused()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        NoEnemies();
        // 部屋の角のマスから、部屋の外側の角へ斜めに出ようとする（両脇の片方が壁）
        Rect room = DungeonSquareManager.GetRoomRect(PlayerPos());
        // The room's left-bottom corner square; from there a diagonal out of the room has at least
        // one wall beside the path.
        Vector2Int corner = new Vector2Int(room.mLeft, room.mBottom);
        MovePlayer(corner);
        // (-1, 1) is the up-left step that the following "press UpLeft" tries, and IsCanMovePlayer
        // must refuse it.
        Assert.False(CharacterManager.IsCanMovePlayer(new Vector2Int(-1, 1)));
        Assert.Empty(game.Run("press UpLeft"));
        Assert.Equal(corner, PlayerPos());
        // 部屋の中への斜めは動ける
        game.Run("press UpRight");
        // UpRight moves by (1, 1), into the room, so up is +y here.
        Assert.Equal(corner + new Vector2Int(1, 1), PlayerPos());
    }

    [Fact]
    public void J28_AttackShowsTheLogLineAndTheDamageNumber()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        Vector2Int dir = EnemyBeside(Common.EnemyId.P_Onion, out Enemy onion);
        List<string> lines = game.Run("press " + TestGame.Arrow(dir));
        // Damage is read back from the enemy's HP, taking 20 as the onion's full HP. The first
        // line shown must be the damage log line.
        int damage = 20 - onion.GetHp();
        Assert.True(damage > 0);
        Assert.Equal("Log: とげたまねぎに" + damage + "ダメージ！", lines[0]);
        Assert.Contains("DamageText: " + damage, lines);
        Assert.Equal(1, GameData.mPlayTurn);
    }

    [Fact]
    public void J29_DashRunsUntilSomethingStopsIt()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        NoEnemies();
        Vector2Int start = PlayerPos();
        Vector2Int dir = LongestDir();
        // Center switches dash on, and a single arrow press then has to cover at least two squares
        // and stop before a wall.
        game.Run("press Center");
        Assert.True(GameData.mIsDash);
        game.Run("press " + TestGame.Arrow(dir));
        Assert.True(Steps(PlayerPos(), start) >= 2);
        Assert.Equal(Common.Terrain.Wall, DungeonSquareManager.GetTerrain(PlayerPos() + dir));
    }

    [Fact]
    public void J31_WaitPassesATurnOnTheSameSquare()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        Vector2Int start = PlayerPos();
        // Waiting costs the same one stamina point and one turn as a step, without moving.
        Assert.Contains("TextStamina: 99 / 100", game.Run("press ButtonWait"));
        Assert.Equal(start, PlayerPos());
        Assert.Equal(1, GameData.mPlayTurn);
    }

    [Fact]
    public void J32_StairsWindowCancelsOrGoesDownToTheNextFloor()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        NoEnemies();
        // 階段の隣に立つ
        Vector2Int stairs = DungeonSquareManager.mStairsPos;
        Vector2Int dir = new Vector2Int(0, 0);
        foreach (Vector2Int d in Common.GetDirectionVH())
        {
            // Keeps the last direction in the list whose square on the far side of the stairs is
            // floor. The player stands there, so pressing that direction steps onto the stairs.
            if (DungeonSquareManager.GetTerrain(stairs - d) == Common.Terrain.Floor)
            {
                dir = d;
            }
        }
        MovePlayer(stairs - dir);
        List<string> lines = game.Run("press " + TestGame.Arrow(dir));
        Assert.Contains("TextFloor: 現在：地下 1 階", lines);
        Assert.Contains("ImgSelectBar: 下る", lines);
        // Down moves the selection from "下る" to "やめる"; ButtonCansel closes the window and the
        // floor index stays 0.
        Assert.Contains("ImgSelectBar: やめる", game.Run("press Down"));
        Assert.Contains("TextFloor:", game.Run("press ButtonCansel"));
        Assert.Equal(0, GameData.mFloor);

        // Stepping off and back on reopens the window, and Center confirms the selection that is
        // shown first, "下る".
        game.Play("press " + TestGame.Arrow(-dir), "press " + TestGame.Arrow(dir));
        lines = game.Run("press Center");
        Assert.Contains("TextFloorName: 木漏れ日の森 2F", lines);
        Assert.Equal(1, GameData.mFloor);
        // A new floor is generated, so its stairs are at a different square.
        Assert.NotEqual(stairs, DungeonSquareManager.mStairsPos);
    }

    [Fact]
    public void J40_StatusPageShowsLevelExpAndAttack()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        List<string> lines = game.Run("press ButtonMenu");
        // The first five lines the menu shows are the status values of a new Lv.1 player.
        Assert.Equal(new List<string>() { "TextLv: 1", "TextNextExp: 10", "TextAttack: 6", "TextDefense: 0", "TextWeapon: --" }, lines.GetRange(0, 5));
        Assert.Contains("ImageSelectBar: ステータス", lines);
        // Center opens the status page and ButtonCansel returns to the page list, where Down then
        // moves the selection bar.
        game.Play("press Center", "press ButtonCansel");
        // 頁から戻ると、上下で他の頁を選べる
        Assert.Contains("ImageSelectBar: ゲーム設定", game.Run("press Down"));
        Assert.Contains("MenuLine:", game.Run("press ButtonCansel"));
    }

    [Fact]
    public void J43_GiveUpReturnsToTheTitleWithoutAScore()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        // This press sequence must reach the give-up choice, and the next Center must ask for
        // confirmation.
        game.Play("press ButtonMenu", "press Up", "press Center", "press Down");
        Assert.Contains("TextCheck: 本当にあきらめますか？", game.Run("press Center"));
        game.Run("press Up");
        Assert.Contains("TextTapToStart: TAP TO START", game.Run("press Center"));
        Assert.Equal(Common.SceneId.Title, SceneInfo.mSceneId);
        // Giving up must not write the score save file.
        Assert.False(File.Exists(TestGame.SavePath("saveScoreData.json")));
    }

    [Fact]
    public void J46_EnemiesMoveAndAttackByTheirAI()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 4);
        // 普通の敵は近づいて殴り、臆病な敵は離れ、動かない敵はその場にいる
        EnemyBeside(Common.EnemyId.P_Onion, out Enemy onion);
        Vector2Int onionPos = onion.GetPosSquare();
        // Picked after the onion is placed, so the shy slime gets a different neighbouring square.
        Vector2Int free = FreeDir(Common.Terrain.Floor);
        Enemy shy = Deploy(Common.EnemyId.S_ShySlime, PlayerPos() + free);
        shy.SetTarget(Common.EnemyTatget.Player);
        // 同じ部屋の3マス以上離れた床
        Vector2Int far = DungeonSquareManager.GetFloorPosList().Find(pos => Steps(pos, PlayerPos()) >= 3
            && DungeonSquareManager.GetRoomRect(PlayerPos()).IsInRect(pos) && CharacterManager.GetCharacter(pos) == null);
        Enemy slime = Deploy(Common.EnemyId.S_Slime, far);
        int slimeSteps = Steps(far, PlayerPos());
        var lines = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            lines.AddRange(game.Run("press ButtonWait"));
        }
        // After four waits the onion has not moved, the shy slime is at least 2 steps off and the
        // slime is closer than where it started.
        Assert.Equal(onionPos, onion.GetPosSquare());
        Assert.True(Steps(shy.GetPosSquare(), PlayerPos()) >= 2);
        Assert.True(Steps(slime.GetPosSquare(), PlayerPos()) < slimeSteps);
        // At least one of the enemy attacks must show a hit line or the miss line for the player.
        Assert.Contains(lines, l => l.StartsWith("Log: テストに") || l == "Log: テストには当たらなかった。");
    }

    [Fact]
    public void J47_AnotherEnemyAppearsOutsideThePlayersRoomAfterTwentyOddTurns()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        NoEnemies();
        for (int i = 0; i < 19; i++)
        {
            game.Run("press ButtonWait");
        }
        // Nineteen waits with no enemies on the floor must not spawn one.
        Assert.Empty(EnemyManager.mEnemys);
        // Up to ten more waits, stopping at the first spawn. Exactly one enemy must appear between
        // turns 20 and 29, outside the player's room.
        for (int i = 0; i < 10 && EnemyManager.mEnemys.Count == 0; i++)
        {
            game.Run("press ButtonWait");
        }
        Assert.Single(EnemyManager.mEnemys);
        Assert.InRange(GameData.mPlayTurn, 20, 29);
        Assert.False(DungeonSquareManager.GetRoomRect(PlayerPos()).IsInRect(EnemyManager.mEnemys[0].GetPosSquare()));
    }

    [Fact]
    public void J48_J49_DefeatGivesExpAndTheDropAndLevelsUp()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        Vector2Int dir = EnemyBeside(Common.EnemyId.S_Slime, out Enemy slime);
        slime.SetDropItem(new Item(Common.ItemId.FoodBread, false, true));
        // Leaves the slime at 1 HP, so a hit kills it and only a miss needs another press.
        slime.DecreaseHp(slime.GetHp() - 1);
        List<string> lines = Attack(game, dir, slime);
        Assert.Contains("Log: スライムを倒した。3の経験値を獲得。", lines);
        Assert.Contains("Log: スライムはパンを落とした。", lines);
        // The dropped bread must lie on the square where the slime stood.
        Assert.NotNull(ItemObjectManager.GetItemObject(PlayerPos() + dir));
        Assert.Equal(3, CharacterManager.mPlayer.GetExp());
        // With 3 experience the level is still 1, because Lv.2 needs 10.
        Assert.Equal("TextLv: Lv.1", game.ScreenTexts().Find(l => l.StartsWith("TextLv")));

        // 40の経験値で Lv.1 → Lv.3（次のレベルまで10、25）
        dir = EnemyBeside(Common.EnemyId.S_ShySlime, out Enemy shy);
        shy.DecreaseHp(shy.GetHp() - 1);
        lines = Attack(game, dir, shy);
        Assert.Contains("TextLv: Lv.3", lines);
        // After reaching Lv.3, maximum HP is 40 instead of the starting 30.
        Assert.Contains("TextHp: " + CharacterManager.mPlayer.GetHp() + " / 40", game.ScreenTexts());
    }

    [Fact]
    public void J54_J56_J57_DeathShowsTheResultAndTheScoreReachesTheRanking()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        EnemyBeside(Common.EnemyId.D_Gargoyle, out Enemy gargoyle);
        // Leaves the player at 1 HP next to a gargoyle. The loop waits up to five turns, until the
        // game process reaches Result.
        CharacterManager.mPlayer.DecreaseHp(CharacterManager.mPlayer.GetHp() - 1);
        var lines = new List<string>();
        for (int i = 0; i < 5 && GameProcess.mProcess != GameProcess.Process.Result; i++)
        {
            lines.AddRange(game.Run("press ButtonWait"));
        }
        Assert.Contains("TextHp: 0 / 30", lines);
        Assert.Equal(GameData.GameFlg.GameOver, GameData.mGameFlg);
        Assert.Contains("TextResult: 木漏れ日の森 1Fで力尽きた…。", lines);
        // FindLast reads the button text as it was last shown.
        Assert.Equal("TextResultButton: タイトルへ戻る", lines.FindLast(l => l.StartsWith("TextResultButton")));
        string total = lines.Find(l => l.StartsWith("TextTotalScoreValue: "));
        Assert.NotNull(total);

        // The result button returns to the title, and the death text must already be in the saved
        // score JSON.
        Assert.Contains("TextTapToStart: TAP TO START", game.Run("press ResultButton"));
        Assert.Contains("\"mResultText\":\"木漏れ日の森 1Fで力尽きた…。\"", File.ReadAllText(TestGame.SavePath("saveScoreData.json")));
        lines = game.Run("press RankingButton");
        Assert.Contains("TextResult: 木漏れ日の森 1Fで力尽きた…。", lines);
        // The ranking shows the same result text and the total score held by the result manager.
        Assert.Contains("TextScore: " + CommonManager.mResultManager.mScoreTotal, lines);
        game.Run("press BackGround");
    }

    [Fact]
    public void J65_J66_HitFlashEndsAndACriticalHitsEffectGoesAway()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        Vector2Int dir = EnemyBeside(Common.EnemyId.P_Onion, out Enemy onion);
        // 急所の演出（PlaybackEnd）もアニメーションが終われば消える
        CharacterManager.mPlayer.SetCritical(100);
        game.Run("press " + TestGame.Arrow(dir));
        Assert.True(onion.GetHp() < 20);
        // Once the attack's run ends, no effect may still be counted and the enemy's hit flash
        // must be off.
        Assert.Equal(0, EffectInfo.mEffectCount);
        Assert.False(onion.mIsFlash);
    }

    [Fact]
    public void EnemyInARoomWithoutThePlayerHeadsForADoorway()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        NoEnemies();
        // プレイヤーのいない部屋の、出入口でない床に敵を置く
        Vector2Int pos = new Vector2Int(-1, -1);
        foreach (Vector2Int floor in DungeonSquareManager.GetOtherRoomFloorPosList(PlayerPos()))
        {
            Rect room = DungeonSquareManager.GetRoomRect(floor);
            // Needs a room at least 3 wide that has at least one doorway in the list for its
            // square.
            if (room != null && room.GetWidth() >= 3 && DungeonSquareManager.GetNowRoomDoorwayPosList(floor).Count > 0)
            {
                pos = floor;
                break;
            }
        }
        Enemy enemy = Deploy(Common.EnemyId.S_Slime, pos);
        // The doorways are read before the enemy moves, so the target squares are fixed from the
        // start.
        List<Vector2Int> doorways = DungeonSquareManager.GetNowRoomDoorwayPosList(pos);
        game.Run("press ButtonWait");
        // One turn is enough for the enemy to choose the doorway as its target.
        Assert.Equal(Common.EnemyTatget.Doorway, enemy.mTargetInfo);
        // Up to 30 more waits, stopping as soon as the enemy stands on one of the doorways.
        for (int i = 0; i < 30 && !doorways.Contains(enemy.GetPosSquare()); i++)
        {
            game.Run("press ButtonWait");
        }
        Assert.Contains(enemy.GetPosSquare(), doorways);
    }

    [Fact]
    public void DropChanceIsThePercentageRolled()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 2);
        // 確率0の落とし物は落とさず、100なら必ず落とす
        var never = new EnemyData();
        var always = new EnemyData();
        // FromJsonOverwrite fills only mDropItems, giving one bread entry at 0 percent and one at
        // 100 percent.
        JsonUtility.FromJsonOverwrite("{\"mDropItems\":[{\"mProbability\":0,\"mItemId\":\"FoodBread\"}]}", never);
        JsonUtility.FromJsonOverwrite("{\"mDropItems\":[{\"mProbability\":100,\"mItemId\":\"FoodBread\"}]}", always);
        // 300 rolls each: the 0 percent data must never yield bread and the 100 percent data must
        // always yield it.
        for (int i = 0; i < 300; i++)
        {
            Assert.Equal(Common.ItemId.None, never.GetDropItemId());
            Assert.Equal(Common.ItemId.FoodBread, always.GetDropItemId());
        }
    }
}
