/*
 * Checks that the action steps the data uses give the log lines, positions and HP the rules call
 * for, on a run started through the game host. Most steps start a run, place the player and
 * enemies with RuleJobTests.Stage, then make one character act through RuleJobTests.Act, which
 * returns the log lines printed during that action. A few steps skip the turn engine and call
 * RunningActionInfo.Reset and AddTargetCharacter themselves, then run an ActionProcess or
 * ActionTrigger directly. Characters are read back from the static CharacterManager and
 * EnemyManager lists, so each assertion sees whatever the earlier actions in the same test left
 * behind. The shared "Game" xUnit collection keeps these tests from running in parallel over that
 * static state.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The action engine (J45) as the data uses it: each kind of Action step does what its
/// ActionProcess says, run through the turn engine on a run's floor.
/// </summary>
[Collection("Game")]
public class ActionRuleTests : GameTest
{
    static Player Me
    {
        get { return CharacterManager.mPlayer; }
    }

    /// <summary>
    /// Indexes the live enemy list; the tests read index n as the n-th offset given to Stage.
    /// </summary>
    static Enemy Foe(int no)
    {
        return EnemyManager.mEnemys[no];
    }

    [Fact]
    public void AroundUserHitsEveryNeighbourAndTheShockwaveOnlyTheFirstInLine()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        RuleJobTests.Equip(RuleJobTests.New(Common.ItemId.W_Gladius));
        // The returned square is used as the player's square in the position arithmetic below; the
        // three foes sit diagonally up-right, to the left and below.
        Vector2Int c = RuleJobTests.Stage(new Vector2Int(1, 1), new Vector2Int(-1, 0), new Vector2Int(0, -1));
        // 周り全てを1体ずつ（繰り返し）
        List<string> lines = RuleJobTests.Act(game, Me, Common.CharacterActionType.RotateSlash, new Vector2Int(1, 0));
        for (int i = 0; i < 3; i++)
        {
            string name = Foe(i).mName;
            // A foe counts whether it took damage (the line starts with its name and "に") or was
            // missed, so a missed roll does not fail the test.
            Assert.Contains(lines, l => l.StartsWith("Log: " + name + "に") || l == "Log: " + name + "には当たらなかった。");
        }
        // Exactly three hit-or-miss lines means one resolution per neighbour; lines starting with
        // the player's name テスト are left out of the count.
        Assert.Equal(3, lines.FindAll(l => l.StartsWith("Log: ") && (l.EndsWith("ダメージ！") || l.EndsWith("には当たらなかった。")) && !l.StartsWith("Log: テスト")).Count);
        // 波動は一直線に進み、最初に当たった敵で止まる
        Foe(0).SetAndUpdatePos(c + new Vector2Int(2, 0));
        Foe(1).SetAndUpdatePos(new Vector2Int(c.x + 1, c.y + 1));
        Foe(2).SetAndUpdatePos(c + new Vector2Int(-2, 0));
        int hp0 = Foe(0).GetHp(), hp1 = Foe(1).GetHp(), hp2 = Foe(2).GetHp();
        lines = RuleJobTests.Act(game, Me, Common.CharacterActionType.Shockwave, new Vector2Int(1, 0));
        // Foe 0 must lose HP unless a miss is logged for it; foes 1 and 2 are off the line and
        // must stay untouched.
        Assert.True(Foe(0).GetHp() < hp0 || lines.Contains("Log: " + Foe(0).mName + "には当たらなかった。"));
        Assert.Equal(hp1, Foe(1).GetHp());
        Assert.Equal(hp2, Foe(2).GetHp());
    }

    [Fact]
    public void TheCoreSummonsNobodyOnceEveryNeighbourIsTaken()
    {
        // The JSON sets the player name used in the log checks and lists M_Unit_Core as the active
        // boss.
        GameHost game = TestGame.StartRun(Common.DungeonId.Beach, 2, false, "{\"mUserName\":\"テスト\",\"mBossOption\":{\"mActiveBossIdList\":[\"M_Unit_Core\"]}}");
        GameData.ChangeFloor();
        game.RunUntilIdle();
        GameData.ChangeFloor();
        game.Play("wait 0.1", "press Center");
        // After the two floor changes and the scripted input, the first enemy is taken to be the
        // core.
        Enemy core = Foe(0);
        var summoned = new List<string>();
        // Nine attempts are more than the eight surrounding squares, so both the summon line and
        // the "nobody came" line must appear across all collected lines.
        for (int i = 0; i < 9; i++)
        {
            summoned.AddRange(RuleJobTests.Act(game, core, Common.CharacterActionType.DeployUnitBeam, new Vector2Int(1, 0)));
        }
        Assert.Contains("Log: 光線ユニットが現れた！", summoned);
        Assert.Contains("Log: 誰も来なかった…。", summoned);
    }

    [Fact]
    public void WarpBlowOffRobAndChargeMoveTheirTargets()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        Vector2Int c = RuleJobTests.Stage(new Vector2Int(1, 0));
        // 杖のワープ：前の敵がどこかの床へ
        RuleJobTests.Act(game, Me, Common.CharacterActionType.WarpCane, new Vector2Int(1, 0));
        Assert.NotEqual(c + new Vector2Int(1, 0), Foe(0).GetPosSquare());
        // The warped foe must land on one of the floor squares the dungeon reports.
        Assert.Contains(Foe(0).GetPosSquare(), DungeonSquareManager.GetFloorPosList());
        // 吹き飛ばし：最大5マス、壁や他のキャラクターで止まるとぶつかって10ダメージ
        Enemy flown = EnemyManager.mEnemys.Find(e => e.mMoveType != Common.MoveType.NoMove);
        flown.SetAndUpdatePos(c + new Vector2Int(1, 0));
        // Counts the open squares past the foe, stopping at a wall, a character or five squares.
        // For example, if the first wall is at c+(4,0), free ends at 2 and the foe should land 3
        // squares from c.
        int free = 0;
        while (free < 5 && DungeonSquareManager.GetTerrain(c + new Vector2Int(2 + free, 0)) != Common.Terrain.Wall && CharacterManager.GetCharacter(c + new Vector2Int(2 + free, 0)) == null)
        {
            free++;
        }
        int hp = flown.GetHp();
        RuleJobTests.Act(game, Me, Common.CharacterActionType.BlowOffCane, new Vector2Int(1, 0));
        // （そのあと敵の手番で1歩戻ることがある）
        Assert.Equal(c.y, flown.GetPosSquare().y);
        // The upper bound allows for one step back during the enemy's own turn.
        Assert.InRange(flown.GetPosSquare().x - c.x, free, 1 + free);
        // Fewer than five free squares means the foe was stopped by something, so it must take 10
        // damage, clamped at 0.
        Assert.Equal(free < 5 ? Math.Max(hp - 10, 0) : hp, flown.GetHp());
        // 盗み：持ち物を1つ盗んでワープで逃げる
        ItemBox.AddItem(RuleJobTests.New(Common.ItemId.FoodBread), false);
        // The thief must not already carry an item, must not be the foe just blown away, and must
        // be alive.
        Enemy thief = EnemyManager.mEnemys.Find(e => e.mDropItem == null && e != flown && e.mLifeFlg == Common.CharacterLifeFlg.Alive);
        thief.SetAndUpdatePos(c + new Vector2Int(-1, 0));
        List<string> lines = RuleJobTests.Act(game, thief, Common.CharacterActionType.Rob, new Vector2Int(1, 0));
        Assert.Contains("Log: " + thief.mName + "にパンを盗まれた！", lines);
        // The bread is expected to be the only item, so the box must be empty after the theft.
        Assert.Equal(0, ItemBox.GetItemListCount());
        Assert.NotNull(thief.mDropItem);
        Assert.NotEqual(c + new Vector2Int(-1, 0), thief.GetPosSquare());
        // 突進：プレイヤーに向かってまっすぐ2～3マス進み、手前で止まる
        Vector2Int dir = Common.GetDirectionVH().Find(d =>
        {
            for (int i = 1; i <= 4; i++)
            {
                Vector2Int p = c + d * i;
                if (DungeonSquareManager.GetTerrain(p) != Common.Terrain.Floor || CharacterManager.GetCharacter(p) != null)
                {
                    return false;
                }
            }
            return true;
        });
        Enemy runner = EnemyManager.mEnemys.Find(e => e != thief && e != flown && e.mLifeFlg == Common.CharacterLifeFlg.Alive);
        runner.SetAndUpdatePos(c + dir * 4);
        RuleJobTests.Act(game, runner, Common.CharacterActionType.Charge, -dir);
        Vector2Int ran = c + dir * 4 - runner.GetPosSquare();
        Assert.Contains(ran, new List<Vector2Int>() { -dir * 2, -dir * 3 });
        // 一直線にいなければ突進しない、プレイヤーの上下左右に空いた通路がなければ背後へワープしない
        Vector2Int off = DungeonSquareManager.GetFloorPosList().Find(p => CharacterManager.GetCharacter(p) == null && p.x != c.x && p.y != c.y && Math.Abs(p.x - c.x) != Math.Abs(p.y - c.y));
        runner.SetAndUpdatePos(off);
        RuleJobTests.Act(game, runner, Common.CharacterActionType.Charge, -dir);
        // Both the charge and the warp behind must leave the runner where it was.
        Assert.Equal(off, runner.GetPosSquare());
        RuleJobTests.Act(game, runner, Common.CharacterActionType.WarpBehind, -dir);
        Assert.Equal(off, runner.GetPosSquare());
    }

    [Fact]
    public void ValueStepsChangeHpMaxHpAndHeal()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        // The foes sit right of the player, two squares right, and at (2,1), above the second foe.
        Vector2Int c = RuleJobTests.Stage(new Vector2Int(1, 0), new Vector2Int(2, 0), new Vector2Int(2, 1));
        // 最大HPを吸う
        List<string> lines = RuleJobTests.Act(game, Foe(0), Common.CharacterActionType.DrainMaxHp, new Vector2Int(-1, 0));
        // Taking 30 as the starting max HP, the drain must be between 2 and 4.
        int drained = 30 - Me.GetHpMax();
        Assert.InRange(drained, 2, 4);
        Assert.Contains("Log: テストの最大HPが" + drained + "減少した。", lines);
        // 割合回復（最大HPの3割）
        Me.DecreaseHp(Me.GetHp() - 1);
        lines = RuleJobTests.Act(game, Me, Common.CharacterActionType.HealSkill, new Vector2Int(1, 0));
        int heal = Mathf.CeilToInt(Me.GetHpMax() * 0.3f);
        Assert.Contains("Log: テストは" + heal + "回復した!", lines);
        // 修理：隣で一番傷ついた敵を5回復
        Foe(1).DecreaseHp(Foe(1).GetHp() - 1);
        Foe(0).DecreaseHp(1);
        int hp = Foe(1).GetHp();
        RuleJobTests.Act(game, Foe(2), Common.CharacterActionType.UnitRepair, new Vector2Int(0, -1));
        Assert.Equal(Math.Min(hp + 5, Foe(1).GetHpMax()), Foe(1).GetHp());
        // 割合で最大HPを増やす（最大HPの1割）
        int max = Me.GetHpMax();
        // Runs a value step directly with the player as both user and only target. The expected
        // result treats 10 as a percentage of max HP, so a max of 28 grows by ceil(2.8) = 3.
        RunningActionInfo.Reset(Me);
        RunningActionInfo.AddTargetCharacter(Me);
        bool finished = false;
        new ActionProcessValue(Common.TargetValue.Hp, Common.WhatToDoValue.Add, 0, 0, 10, false).Run(ref finished);
        Assert.Equal(max + Mathf.CeilToInt(max * 0.1f), Me.GetHpMax());
    }

    [Fact]
    public void MotionNudgesTheTargetsWhileTheUserStays()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        RuleJobTests.Stage(new Vector2Int(1, 0));
        RunningActionInfo.Reset(Me);
        RunningActionInfo.AddTargetCharacter(Foe(0));
        var motion = new ActionProcessMotion(Common.AnimationType.None, false, false, Common.ActionMoveType.Stay, Common.ActionMoveType.DirLittle, Common.SE_Id.None, 0, 0);
        float x = Foe(0).GetOriginalPos().x;
        bool moved = false, finished = false;
        // Runs the motion until it reports finished, with a cap of 100 calls so that a motion
        // which never finishes cannot hang the test. It records whether the target's x ever moved
        // during the run.
        for (int i = 0; i < 100 && !finished; i++)
        {
            motion.Run(ref finished);
            moved |= Foe(0).GetOriginalPos().x != x;
        }
        Assert.True(moved && finished);
    }

    [Fact]
    public void ActionListTriggersAgreeWithTheirNames()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        RuleJobTests.Stage(new Vector2Int(1, 0));
        RunningActionInfo.Reset(Foe(0));
        var notDefenseDown = new ActionTrigger(Common.TriggerCondition.PlayerNotDefenseDown, Common.TargetValue.Hp, Common.ValueCondition.Over, 0, false);
        var noBeamUnit = new ActionTrigger(Common.TriggerCondition.NoEnemyUnitBeam, Common.TargetValue.Hp, Common.ValueCondition.Over, 0, false);
        // Both triggers hold before the curse and the beam unit are in play.
        Assert.True(notDefenseDown.IsCanUse());
        Assert.True(noBeamUnit.IsCanUse());
        RuleJobTests.Act(game, Foe(0), Common.CharacterActionType.DevilCurse, new Vector2Int(-1, 0));
        RuleJobTests.Act(game, Foe(0), Common.CharacterActionType.DeployUnitBeam, new Vector2Int(-1, 0));
        // With foe 0 set as the running user again, both triggers must now fail, since the curse
        // and the deployed beam unit are active.
        RunningActionInfo.Reset(Foe(0));
        Assert.False(notDefenseDown.IsCanUse());
        Assert.False(noBeamUnit.IsCanUse());
    }
}
