/*
 * Tests the rules of a run: skills, conditions, traps, stamina, water, settings and options, the
 * tutorial, the boss floor and the trial end. Each test starts or boots a game through TestGame
 * and arranges the situation with helpers. Stage moves the player and enemies to an open block,
 * Equip adds and equips items, and Act queues a character action and lets the turn engine run
 * until idle. Each test then presses buttons through GameHost and asserts on screen lines and
 * static state. Traps reads TrapManager's private list by reflection. Restart boots a fresh host
 * over the same save folder, which is how saved settings are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules of a run (issue 9): skills (J39), conditions (J51), traps (J52), stamina (J50), water
/// (J53), game settings and options (J41, J42), the tutorial (J22, J23), the boss floor and game
/// clear (J24, J55) and the trial end (J25), through the start program's scene and GameManager.
/// A situation a random floor would not give is set up through the game's own API first.
/// </summary>
[Collection("Game")]
public class RuleJobTests : GameTest
{
    //-------------------------------------------------------------------------
    // 共通の準備
    //-------------------------------------------------------------------------

    static readonly Vector2Int Right = new Vector2Int(1, 0);

    static Player Me
    {
        get { return CharacterManager.mPlayer; }
    }

    /// <summary>
    /// Puts the player on a floor square whose eight neighbours are bare floor,
    /// and enemies 0, 1, ... on the given offsets from it.
    /// </summary>
    internal static Vector2Int Stage(params Vector2Int[] enemyOffsets)
    {
        // Uses the first floor square, in GetFloorPosList order, whose 3×3 block (the square
        // itself included) is all Floor with no character, trap or item. The player counts as a
        // character, so the block the player stands in is never chosen. Offsets are applied to
        // enemies 0, 1 and so on by index; squares outside the block are not checked, and there
        // must be at least as many enemies as offsets.
        foreach (Vector2Int pos in DungeonSquareManager.GetFloorPosList())
        {
            bool open = true;
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    Vector2Int p = pos + new Vector2Int(x, y);
                    // A negative GetTrapIndex means the square has no trap, the same test Step and
                    // J52 use.
                    open &= DungeonSquareManager.GetTerrain(p) == Common.Terrain.Floor && CharacterManager.GetCharacter(p) == null
                        && TrapManager.GetTrapIndex(p) < 0 && ItemObjectManager.GetItemObject(p) == null;
                }
            }
            if (open)
            {
                Me.SetAndUpdatePos(pos);
                for (int i = 0; i < enemyOffsets.Length; i++)
                {
                    EnemyManager.mEnemys[i].SetAndUpdatePos(pos + enemyOffsets[i]);
                }
                CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
                return pos;
            }
        }
        throw new InvalidOperationException("no open floor");
    }

    /// <summary>Puts items in the bag and equips them (as the item window would).</summary>
    internal static void Equip(params Item[] items)
    {
        foreach (Item item in items)
        {
            ItemBox.AddItem(item, false);
            // Each item is equipped at the last index just after it is added. An item of a type
            // already equipped therefore replaces the earlier one, as ItemRuleTests shows.
            ItemBox.UpdateEquip(ItemBox.GetItemListCount() - 1);
        }
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
    }

    internal static Item New(Common.ItemId id, bool sealedItem = false)
    {
        // Items made here are always identified, and sealed only when asked.
        return new Item(id, sealedItem, true);
    }

    /// <summary>Lets a character run a character action through the turn engine.</summary>
    internal static List<string> Act(GameHost game, Character user, Common.CharacterActionType action, Vector2Int dir)
    {
        // Queuing the action and switching the process to Update hands it to the turn engine.
        // RunUntilIdle returns every screen line produced until input is needed again. This lets
        // traps, mushrooms and enemy shots act without being on the map.
        CharacterManager.SetActionCharacter(user, action, dir);
        GameProcess.SetProcess(GameProcess.Process.Update);
        return game.RunUntilIdle();
    }

    internal static List<TrapController> Traps()
    {
        var traps = new List<TrapController>();
        // The field is looked up by name, so a missing field makes GetField return null and the
        // call throws. The result is a new list holding the same controllers.
        foreach (TrapController trap in (System.Collections.IList)typeof(TrapManager).GetField("mTraps", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
        {
            traps.Add(trap);
        }
        return traps;
    }

    static List<Common.ConditionType> Conditions(Character character)
    {
        return character.mConditions.mConditions.ConvertAll(c => c.mConditionType);
    }

    //-------------------------------------------------------------------------
    // J39 スキル
    //-------------------------------------------------------------------------

    [Fact]
    public void J39_SkillWindowListsTheEquippedSkillsAndUsesOne()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        Equip(New(Common.ItemId.W_Gladius), New(Common.ItemId.S_Thorn));
        Stage(new Vector2Int(1, 0), new Vector2Int(-1, 1));
        int hp0 = EnemyManager.mEnemys[0].GetHp(), hp1 = EnemyManager.mEnemys[1].GetHp();
        List<string> lines = game.Run("press ButtonSkill");
        // 装備のスキルが上から並び、1行目の説明とコスト
        Assert.Equal(new List<string>() { "TextSkillName: 回転切り", "TextSkillCost: 5", "TextSkillName: いばら縛り", "TextSkillCost: 6" },
            lines.FindAll(l => l.StartsWith("TextSkillName: ") || l.StartsWith("TextSkillCost: ")).GetRange(1, 4));
        Assert.Contains("TextSkillText: 周りの敵すべてに / 切りかかる。", lines);
        Assert.Contains("TextSkillText: 周りの敵を縛り、 / 3ターンの間動けなくする。", game.Run("press Down"));
        game.Run("press Up");
        lines = game.Run("press Center");
        Assert.Contains("Log: テストは回転切りを放った！", lines);
        // The skill's cost of 5 is taken from 100, leaving 95, and the process returns to Input
        // once the skill has resolved.
        Assert.Equal("TextStamina: 95 / 100", lines.Find(l => l.StartsWith("TextStamina")));
        // 周りの敵がどちらも切られた
        Assert.True(EnemyManager.mEnemys[0].GetHp() < hp0 && EnemyManager.mEnemys[1].GetHp() < hp1);
        Assert.Equal(GameProcess.Process.Input, GameProcess.mProcess);
    }

    [Fact]
    public void J39_DirectionalSkillAimsAndCostsOnlyWhenConfirmed()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        Equip(New(Common.ItemId.W_Spear));
        Stage(new Vector2Int(1, 0));
        Enemy enemy = EnemyManager.mEnemys[0];
        int hp = enemy.GetHp();
        game.Play("press ButtonSkill", "press Center");
        // A directional skill first enters direction selection, and cancelling there changes no
        // stamina.
        Assert.True(DirectionManager.mIsSelectingDirection);
        // 取り消せば気力も手番も使わない
        Assert.Empty(game.Run("press ButtonCansel").FindAll(l => l.StartsWith("TextStamina")));
        Assert.Equal(100, Me.mStamina);
        // Right aims at the enemy that Stage put at (1, 0). The damage is derived from the HP drop
        // and must match a log line.
        game.Play("press ButtonSkill", "press Center", "press Right");
        List<string> lines = game.Run("press ButtonOk");
        Assert.Contains("Log: テストは溜め切りを放った！", lines);
        Assert.Equal("TextStamina: 95 / 100", lines.Find(l => l.StartsWith("TextStamina")));
        int damage = hp - enemy.GetHp();
        Assert.True(damage > 0);
        Assert.Contains(lines, l => l.EndsWith("に" + damage + "ダメージ！"));
    }

    [Fact]
    public void J39_SkillRefusedWithoutStaminaOrWithSealedEquipment()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        Equip(New(Common.ItemId.W_Gladius), New(Common.ItemId.A_Heal, true));
        Stage();
        // Stamina is cut to 4, below the gladius skill's cost of 5. The error shows as the window
        // opens on the first row, and Center then does nothing.
        Me.ConsumeStamina(Me.mStamina - 4);
        Assert.Contains("TextError: 気力が足りません。", game.Run("press ButtonSkill"));
        Assert.Empty(game.Run("press Center"));
        game.Run("press ButtonCansel");
        Assert.Equal(4, Me.mStamina);
        // Refilling to 100 (4 + 96) isolates the second refusal: the row for the sealed
        // accessory's skill.
        Me.RecoverStamina(96);
        game.Run("press ButtonSkill");
        Assert.Contains("TextError: 装備が封印されています。", game.Run("press Down"));
        Assert.Empty(game.Run("press Center"));
        game.Run("press ButtonCansel");
        Assert.Equal(100, Me.mStamina);
        Assert.Equal(GameProcess.Process.Input, GameProcess.mProcess);
    }

    //-------------------------------------------------------------------------
    // J51 状態異常
    //-------------------------------------------------------------------------

    [Fact]
    public void J51_ConditionsShowOnTheStatusPageAndRunOut()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        Stage();
        Act(game, Me, Common.CharacterActionType.TrapSilence, Right);
        List<string> lines = Act(game, Me, Common.CharacterActionType.TrapSlow, Right);
        Assert.Contains("Log: テストの動きが遅くなった。", lines);
        // Center on the first menu entry opens the status page. Right turns to the next condition.
        game.Run("press ButtonMenu");
        lines = game.Run("press Center");
        Assert.Contains("TextConditionName: 【状態】 口封じ", lines);
        Assert.Contains("TextConditionDetail: 口がふさがれていて、 / 食べ物・本・杖・キノコを / 使えない。", lines);
        Assert.Contains("TextConditionName: 【状態】 鈍足", game.Run("press Right"));
        game.Play("press ButtonCansel", "press ButtonCansel");
        // 10ターンで解ける（鈍足は2ターンに1回の行動）
        lines = new List<string>();
        // Ten waits are enough for both conditions to expire.
        for (int i = 0; i < 10; i++)
        {
            lines.AddRange(game.Run("press ButtonWait"));
        }
        Assert.Contains("Log: テストの口封じが解けた。", lines);
        Assert.Contains("Log: テストの動きが元に戻った。", lines);
        Assert.Empty(Conditions(Me));
    }

    [Fact]
    public void J51_OppositesCancelResistanceAndInvincibility()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 5);
        Stage();
        // The power mushroom is applied first, so the poison mushroom only cancels it and leaves
        // no condition.
        Act(game, Me, Common.CharacterActionType.PowerMushroom, Right);
        // 反対の状態は打ち消し合うだけ
        Assert.Contains("Log: テストの攻撃力が元に戻った。", Act(game, Me, Common.CharacterActionType.PoisonMushroom, Right));
        Assert.Empty(Conditions(Me));
        // 封印の罠は持ち物を1つ封印し、封じ除けの指輪があれば効かない
        ItemBox.AddItem(New(Common.ItemId.FoodBread), false);
        Assert.Contains("Log: パンが封印された。", Act(game, Me, Common.CharacterActionType.TrapSealed, Right));
        // Once the seal-resisting ring is equipped, the same trap has no effect.
        Equip(New(Common.ItemId.A_ResistSeal));
        Assert.Contains("Log: テストには効かなかった。", Act(game, Me, Common.CharacterActionType.TrapSealed, Right));
        // 無敵ならダメージ0
        Act(game, Me, Common.CharacterActionType.IronMushroom, Right);
        int hp = Me.GetHp();
        Assert.Contains("Log: テストはダメージを受けない！", Act(game, Me, Common.CharacterActionType.PoisonMushroom, Right));
        Assert.True(Me.GetHp() >= hp);
    }

    [Fact]
    public void J51_ConditionsHoldTheirBearer()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 6);
        Equip(New(Common.ItemId.S_Thorn));
        // Enemy 0 stands at (1, 1) and fires with direction (-1, -1), back toward the player. The
        // lines are passed as the failure message.
        Vector2Int c = Stage(new Vector2Int(1, 1), new Vector2Int(-1, -1));
        // 足止め：動けない
        List<string> shot = Act(game, EnemyManager.mEnemys[0], Common.CharacterActionType.SeedShot, new Vector2Int(-1, -1));
        Assert.True(Conditions(Me).Contains(Common.ConditionType.FootHold), string.Join("\n", shot));
        Assert.Contains("Log: 足止め状態なので動けない！", game.Run("press Left"));
        Assert.Equal(c, Me.GetPosSquare());
        // 口封じ：食べ物を使えない
        Act(game, Me, Common.CharacterActionType.TrapSilence, Right);
        // The shield equipped above is at index 0, so one Down reaches the bread.
        ItemBox.AddItem(New(Common.ItemId.FoodBread), false);
        game.Play("press ButtonItem", "press Down", "press Center");
        Assert.Contains("Log: 口封じ状態なのでパンを使用できない。", game.Run("press Center"));
        game.Play("press ButtonCansel", "press ButtonCansel");
        // いばら縛り：周りの敵は3ターン動けない
        Me.RecoverStamina(100);
        // Restaging picks a new open block, because the current one holds the player and enemies,
        // and restores the same offsets.
        Stage(new Vector2Int(1, 1), new Vector2Int(-1, -1));
        // The thorn shield's skill is the only row, so Center uses it at once.
        game.Play("press ButtonSkill");
        Assert.Contains("Log: テストはいばら縛りを放った！", game.Run("press Center"));
        Assert.All(EnemyManager.mEnemys.GetRange(0, 2), e => Assert.Contains(Common.ConditionType.Wait, Conditions(e)));
        Vector2Int held = EnemyManager.mEnemys[1].GetPosSquare();
        int hp = Me.GetHp();
        // After one turn passes, the bound enemy is still on its square.
        game.Play("press ButtonWait");
        Assert.Equal(held, EnemyManager.mEnemys[1].GetPosSquare());
        // 眠り：自分で待ち続け、傷で目を覚ましやすい
        List<string> lines = Act(game, Me, Common.CharacterActionType.TrapSleep, Right);
        Assert.Contains("Log: テストは眠ってしまった。", lines);
        Assert.True(lines.Contains("Log: テストは目を覚ました。"), string.Join("\n", lines));
        Assert.Equal(GameProcess.Process.Input, GameProcess.mProcess);
    }

    //-------------------------------------------------------------------------
    // J52 罠
    //-------------------------------------------------------------------------

    [Fact]
    public void J52_SteppingOnATrapShowsItAndRunsItsAction()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 7);
        // This floor starts with no traps, and the floor reached by ChangeFloor is expected to
        // have a slow trap.
        Assert.Empty(Traps());
        GameData.ChangeFloor();
        game.RunUntilIdle();
        TrapController trap = Traps().Find(t => t.mTrapId == Common.TrapId.Slow);
        Vector2Int from = trap.mPosSquare;
        // Picks the last direction, in GetDirectionVH order, whose neighbouring square is Floor
        // without a trap. The arrow is then computed from that square toward the trap.
        foreach (Vector2Int dir in Common.GetDirectionVH())
        {
            if (DungeonSquareManager.GetTerrain(trap.mPosSquare - dir) == Common.Terrain.Floor && TrapManager.GetTrapIndex(trap.mPosSquare - dir) < 0)
            {
                from = trap.mPosSquare - dir;
            }
        }
        Me.SetAndUpdatePos(from);
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
        // The trap stays hidden until it is stepped on.
        Assert.False(trap.mIsDisplay);
        List<string> lines = game.Run("press " + TestGame.Arrow(trap.mPosSquare - from));
        Assert.Contains("Log: 鈍足の罠を踏んだ！", lines);
        Assert.Contains("Log: テストの動きが遅くなった。", lines);
        Assert.True(trap.mIsDisplay);
        // 離れると地図に罠が出る
        game.Run("press " + TestGame.Arrow(from - trap.mPosSquare));
        // After the player steps back off, the host's map output marks the revealed trap with "^".
        Assert.Contains(game.Run("map"), l => l.Contains("^"));
    }

    [Fact]
    public void J52_TrapsArePlacedBreakAndAreDisarmedOrReset()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 7);
        GameData.ChangeFloor();
        game.RunUntilIdle();
        List<TrapController> traps = Traps();
        // The floor must hold 1 to 12 traps, all on Floor squares. c is kept so the player can
        // return to an open square before using each book.
        Assert.InRange(traps.Count, 1, 12);
        Assert.All(traps, t => Assert.Equal(Common.Terrain.Floor, DungeonSquareManager.GetTerrain(t.mPosSquare)));
        Vector2Int c = Stage();
        // 壊れる罠は5回目までに必ず壊れ、壊れない罠は壊れない
        TrapController breakable = traps.Find(t => DataBaseManager.mTrapDatabase.GetTrapData(t.mTrapId).IsBreak());
        TrapController lasting = traps.Find(t => !DataBaseManager.mTrapDatabase.GetTrapData(t.mTrapId).IsBreak());
        string name = DataBaseManager.mTrapDatabase.GetTrapData(breakable.mTrapId).GetName();
        int used = 0;
        List<string> lines = new List<string>();
        // Steps on the breakable trap up to five times and stops at the first break message. Once
        // broken, stepping on it again gives no trigger message.
        for (; used < 5 && !lines.Contains("Log: " + name + "は壊れてしまった。"); used++)
        {
            lines.AddRange(Step(game, breakable));
        }
        Assert.Contains("Log: " + name + "は壊れてしまった。", lines);
        Assert.DoesNotContain("Log: " + name + "を踏んだ！", Step(game, breakable));
        // 罠を直す本で壊れた罠も元に戻り、罠を外す本で全部使えなくなる
        Me.SetAndUpdatePos(c);
        Assert.Contains("Log: 現在の階層の罠が直った。", Act(game, Me, Common.CharacterActionType.TrapResetBook, Right));
        Assert.All(Traps(), t => Assert.True(t.mIsDisplay));
        Assert.Contains("Log: " + name + "を踏んだ！", Step(game, breakable));
        Me.SetAndUpdatePos(c);
        Assert.Contains("Log: 現在の階層の罠が解除された。", Act(game, Me, Common.CharacterActionType.TrapBreakBook, Right));
        // After the break book, even a trap that never breaks no longer fires.
        Assert.DoesNotContain(Step(game, lasting), l => l.EndsWith("を踏んだ！"));
    }

    /// <summary>Steps onto the trap from a neighbouring floor square (conditions cleared first).</summary>
    static List<string> Step(GameHost game, TrapController trap)
    {
        // Takes the first direction whose neighbour is Floor with no trap and no character.
        // Conditions are cleared first so that one left by an earlier trap cannot stop the move.
        // Because trap = from + dir, pressing dir steps onto it.
        foreach (Vector2Int dir in Common.GetDirectionVH())
        {
            Vector2Int from = trap.mPosSquare - dir;
            if (DungeonSquareManager.GetTerrain(from) == Common.Terrain.Floor && TrapManager.GetTrapIndex(from) < 0 && CharacterManager.GetCharacter(from) == null)
            {
                Me.mConditions.ClearCondition();
                Me.SetAndUpdatePos(from);
                CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
                return game.Run("press " + TestGame.Arrow(dir));
            }
        }
        throw new InvalidOperationException("trap not reachable");
    }

    //-------------------------------------------------------------------------
    // J50 気力
    //-------------------------------------------------------------------------

    [Fact]
    public void J50_StaminaDrainsHungerHurtsAndFoodResetsIt()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        Stage();
        // Removing the enemies leaves stamina as the only cause of HP change. HP is 25/30 and
        // stamina 21. The first wait takes stamina to 20 and brings the tiredness message.
        EnemyManager.EnemyClear();
        Me.DecreaseHp(5);
        Me.ConsumeStamina(Me.mStamina - 21);
        List<string> lines = game.Run("press ButtonWait");
        Assert.Contains("Log: テストは疲れてきた…。", lines);
        // 1手ごとに気力-1、（傷を受けなかった手番は）HP+1
        Assert.Equal(new List<string>() { "TextHp: 26 / 30", "TextStamina: 19 / 100" }, game.Run("press ButtonWait").FindAll(l => l.StartsWith("TextHp") || l.StartsWith("TextStamina")));
        Me.ConsumeStamina(Me.mStamina - 1);
        Assert.Contains("Log: テストは今にも倒れそうだ！", game.Run("press ButtonWait"));
        // 気力0ではHPが1ずつ減る
        Assert.Equal(new List<string>() { "TextHp: 26 / 30" }, game.Run("press ButtonWait").FindAll(l => l.StartsWith("TextHp") || l.StartsWith("TextStamina")));
        // 食べると回復し、その手番は減らない
        ItemBox.AddItem(New(Common.ItemId.FoodBread), false);
        game.Play("press ButtonItem", "press Center");
        lines = game.Run("press Center");
        Assert.Contains("Log: テストはパンを食べた。", lines);
        // Bread sets stamina to 50, and the next wait takes it to 49.
        Assert.Equal("TextStamina: 50 / 100", lines.FindLast(l => l.StartsWith("TextStamina")));
        Assert.Contains("TextStamina: 49 / 100", game.Run("press ButtonWait"));
        // 飢えて倒れる
        Me.ConsumeStamina(Me.mStamina);
        Me.DecreaseHp(Me.GetHp() - 1);
        lines = game.Run("press ButtonWait");
        Assert.Contains("Log: テストは力尽き倒れた…。", lines);
        Assert.Contains("TextResult: " + GameData.DungeonFloorInfo().GetFloorName() + "で力尽きた…。", lines);
    }

    //-------------------------------------------------------------------------
    // J53 水
    //-------------------------------------------------------------------------

    [Fact]
    public void J53_SwimmerCrossesWaterAndANonSwimmerIsPushedOff()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Beach, 1);
        Vector2Int water = new Vector2Int(-1, -1), dir = new Vector2Int(0, 0);
        // Keeps the first floor square that has water beside it and no character on it. The
        // water.x < 0 check stops any later match from replacing it.
        foreach (Vector2Int pos in DungeonSquareManager.GetFloorPosList())
        {
            foreach (Vector2Int d in Common.GetDirectionVH())
            {
                if (water.x < 0 && DungeonSquareManager.GetTerrain(pos + d) == Common.Terrain.Water && CharacterManager.GetCharacter(pos) == null)
                {
                    water = pos + d;
                    dir = d;
                }
            }
        }
        Me.SetAndUpdatePos(water - dir);
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
        // 泳げないと水には入れない
        Assert.Empty(game.Run("press " + TestGame.Arrow(dir)));
        Assert.Equal(water - dir, Me.GetPosSquare());
        Equip(New(Common.ItemId.A_Swim));
        game.Run("press " + TestGame.Arrow(dir));
        Assert.Equal(water, Me.GetPosSquare());
        // 水の上で腕輪を外すと岸へ流される
        game.Play("press ButtonItem", "press Center");
        Assert.Contains("Log: 水かきの腕輪を外した", game.Run("press Center"));
        Assert.NotEqual(Common.Terrain.Water, DungeonSquareManager.GetTerrain(Me.GetPosSquare()));
        Assert.NotEqual(water, Me.GetPosSquare());
        // 封印された腕輪では泳げない
        ItemBox.UpdateEquip(0);
        // With the bracelet the only item in the bag, RandomSealed has only the bracelet to seal,
        // and the player then cannot enter the water.
        ItemBox.RandomSealed();
        Me.SetAndUpdatePos(water - dir);
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
        game.Run("press " + TestGame.Arrow(dir));
        Assert.Equal(water - dir, Me.GetPosSquare());
    }

    //-------------------------------------------------------------------------
    // J41 ゲーム設定、J42 オプション
    //-------------------------------------------------------------------------

    /// <summary>Boots again over the same save folder, as the next start of the program would.</summary>
    static GameHost Restart()
    {
        // Boots again over the same data folder and TestGame.mSaveDir, so the settings written to
        // saveCommon.json are read back.
        return GameHost.Boot(Path.Combine(AppContext.BaseDirectory, "data"), TestGame.mSaveDir, false);
    }

    [Fact]
    public void J41_GameSettingsTakeEffectAtOnceAndAreLoadedAtTheNextStart()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // The BGM source's volume is captured so the later change can be checked as a ratio.
        AudioSource bgm = GameObject.Find("BGM").GetComponent<AudioSource>();
        float volume = bgm.volume;
        // Down then Center opens game settings. Game speed is already at its leftmost value, so
        // Left yields no lines, while Right sets fast and a move time of 12.
        game.Play("press ButtonMenu", "press Down");
        List<string> lines = game.Run("press Center");
        // 左端からさらに左は何も変えない
        Assert.Empty(game.Run("press Left"));
        Assert.Contains("SelectGameSpeed: 速い", game.Run("press Right"));
        Assert.Equal(12, OptionData.GetCharacterMoveTime());
        game.Run("press Down");
        Assert.Contains("TextValue: 6", game.Run("press Left"));
        // The asserted 6/7 ratio means the BGM level went from 7 to 6.
        Assert.Equal(volume * 6f / 7f, bgm.volume, 4);
        game.Run("press Down");
        Assert.Contains("TextValue: 4", game.Run("press Left"));
        game.Run("press ButtonCansel");
        game.Run("press ButtonCansel");
        // Closing both windows writes the values to saveCommon.json, speed included as 1.
        Assert.Contains("\"mVolumeBGM\":6,\"mVolumeSE\":4,\"mSpeedGame\":1,", File.ReadAllText(TestGame.SavePath("saveCommon.json")));
        game = Restart();
        // Presses through the title on the new host, then reads the same page back.
        game.Play("press BackGround", "press " + TestGame.Dungeon(Common.DungeonId.Forest), "press GameStart", "press ButtonMenu");
        lines = game.Run("press Down");
        Assert.Equal(new List<string>() { "SelectGameSpeed: 速い", "TextValue: 6", "TextValue: 4" }, lines.FindAll(l => l.StartsWith("SelectGameSpeed") || l.StartsWith("TextValue")));
        game.Play("press ButtonCansel");
    }

    [Fact]
    public void J42_OptionsTakeEffectAtOnceAndAreLoadedAtTheNextStart()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        game.Play("press ButtonMenu", "press Down", "press Down", "press Center");
        // 窓の赤を上げるとすぐに窓の色が変わる
        Assert.Contains("TextValue: 6", game.Run("press Right"));
        Assert.Equal(6 * 10f / 255f, GameObject.Find("OptionWindowBackGround").GetComponent<Image>().color.r, 4);
        game.Play("press Down", "press Down", "press Down");
        Assert.Contains("SelectCursorSpeed: 普通", game.Run("press Right"));
        Assert.Contains("SelectCursorSpeed: 速い", game.Run("press Right"));
        // The fast cursor speed means a wait of 0.1. A hold and release must end without the host
        // reporting it is still busy.
        Assert.Equal(0.1f, OptionData.GetCursorWaitTime(), 4);
        // 速いカーソルでも押しっぱなしは一行送って入力待ちに戻る
        Assert.DoesNotContain("! still busy after 300 s", game.Play("hold Down", "release Down"));
        Assert.Contains("SelectMapBackGround: 濃い", game.Run("press Right"));
        // The dark map background is alpha 0.4.
        Assert.Equal(0.4f, GameObject.Find("MapSquares").GetComponent<Image>().color.a, 4);
        game.Run("press Down");
        Assert.Contains("SelectEquipInfo: 表示しない", game.Run("press Left"));
        game.Play("press ButtonCansel", "press ButtonCansel");
        // 装備を拾っても説明が出ない
        Assert.DoesNotContain(game.Run("wait 0.1"), l => l.StartsWith("TextEquipInfo"));
        ItemBox.AddItem(New(Common.ItemId.W_Long), false);
        Assert.DoesNotContain(game.Run("wait 0.1"), l => l.StartsWith("TextEquipInfo"));
        Assert.Contains("\"mWindowColorR\":6,", File.ReadAllText(TestGame.SavePath("saveCommon.json")));
        game = Restart();
        game.Play("press BackGround", "press " + TestGame.Dungeon(Common.DungeonId.Forest), "press GameStart", "press ButtonMenu", "press Down");
        List<string> lines = game.Run("press Down");
        Assert.Contains("SelectCursorSpeed: 速い", lines);
        Assert.Contains("SelectMapBackGround: 濃い", lines);
        Assert.Contains("SelectEquipInfo: 表示しない", lines);
        // The two values not touched here stay at 5.
        Assert.Equal(new List<string>() { "TextValue: 6", "TextValue: 5", "TextValue: 5" }, lines.FindAll(l => l.StartsWith("TextValue: ")));
        game.Play("press ButtonCansel");
    }

    //-------------------------------------------------------------------------
    // J22/J23 チュートリアル
    //-------------------------------------------------------------------------

    /// <summary>Pages the tutorial text with the centre button; returns each page as shown in full.</summary>
    static List<string> Read(GameHost game, List<string> shown)
    {
        var pages = new List<string>();
        // Takes the last TextTutorial line of each batch as the page, then presses Center to turn.
        // It stops when the window no longer shows text, or after ten pages.
        for (int i = 0; i < 10 && WindowManager.mTutorialWindowManager.mIsText; i++)
        {
            pages.Add(shown.FindLast(l => l.StartsWith("TextTutorial: ")));
            shown = game.Run("press Center");
        }
        return pages;
    }

    static string Page(Common.TutorialId id, int page)
    {
        // Newlines become " / " to match how the host prints multi-line text.
        return "TextTutorial: " + DataBaseManager.mTutorialDatabase.GetTutorialTextList(id)[page].Replace("\n", " / ");
    }

    [Fact]
    public void J22_TutorialFloorsTextsAndGoalWithNoScoreSaved()
    {
        GameHost game = TestGame.Boot(false, ("saveCommon.json", TestGame.Named));
        game.Play("press BackGround", "press " + TestGame.Dungeon(Common.DungeonId.Tutorial));
        // Seeds Unity's random generator before the run starts, so the presses below meet the same
        // layout each time.
        UnityEngine.Random.InitState(1);
        List<string> pages = Read(game, game.Run("press GameStart"));
        Assert.Equal(new List<string>() { Page(Common.TutorialId.Start, 0), Page(Common.TutorialId.Start, 1), Page(Common.TutorialId.Start, 2), Page(Common.TutorialId.Start, 3) }, pages);
        // 通路の入口のイベント、階段（ダッシュで進む）
        game.Run("press Center");
        Assert.Equal(Page(Common.TutorialId.Stairs, 0), Read(game, game.Play("hold Right", "release Right"))[0]);
        Assert.Contains("TextFloor: 現在：地下 1 階", game.Play("press Center", "hold Right", "release Right", "hold Right", "release Right"));
        // 2階：眠っている練習用たまねぎ、初めて倒すと説明
        Assert.Equal(Page(Common.TutorialId.Enemy, 0), Read(game, game.Run("press Center"))[0]);
        game.Play("press Center", "hold Right", "release Right");
        List<string> lines = new List<string>();
        // Attacks right up to five times, until the text shown on first defeating an enemy opens.
        for (int i = 0; i < 5 && !WindowManager.mTutorialWindowManager.mIsText; i++)
        {
            lines = game.Run("press Right");
        }
        Assert.Equal(Page(Common.TutorialId.DefeatedEnemy, 0), Read(game, lines)[0]);
        // 3階（アイテムの階）は飛ばして4階へ
        GameData.ChangeFloor();
        game.RunFrames(2);
        GameData.ChangeFloor();
        game.RunUntilIdle();
        Assert.Equal(3, GameData.mFloor);
        // 4階：罠（回復の罠を踏む）、最後の階の説明、階段でクリア
        Assert.Equal(Page(Common.TutorialId.Trap, 0), Read(game, game.ScreenTexts())[0]);
        lines = game.Play("press UpRight", "press Right", "press DownRight");
        Assert.Contains("Log: 回復の罠を踏んだ！", lines);
        Assert.Equal(Page(Common.TutorialId.Goal, 0), Read(game, game.Play("press Right", "press Center", "hold Right", "release Right"))[0]);
        game.Play("press Center", "hold Right", "release Right", "hold Right", "release Right");
        lines = game.Run("press Center");
        Assert.Contains("TextResult: チュートリアルをクリア！", lines);
        // The tutorial result has no score labels and leaves no score file.
        Assert.DoesNotContain(lines, l => l.StartsWith("TextLabel"));
        Assert.Contains("TextResultButton: タイトルへ戻る", lines);
        Assert.Contains("TextTapToStart: TAP TO START", game.Run("press ResultButton"));
        Assert.False(File.Exists(TestGame.SavePath("saveScoreData.json")));
    }

    //-------------------------------------------------------------------------
    // J24 ボス階、J55 クリア、J25 体験版の終わり
    //-------------------------------------------------------------------------

    [Fact]
    public void J24_J55_BossFloorIntroThenTheBossFallsAndTheRunIsCleared()
    {
        // The save JSON enables the core boss. Two floor changes from here reach the boss floor.
        GameHost game = TestGame.StartRun(Common.DungeonId.Beach, 2, false, "{\"mUserName\":\"テスト\",\"mBossOption\":{\"mActiveBossIdList\":[\"M_Unit_Core\"]}}");
        GameData.ChangeFloor();
        game.RunUntilIdle();
        GameData.ChangeFloor();
        List<string> lines = game.RunUntilIdle();
        Assert.Contains("TextTargetInfo: 守護機コアを倒せ!!", lines);
        // The boss intro holds the process in BossEffect until Center is pressed.
        Assert.Equal(GameProcess.Process.BossEffect, GameProcess.mProcess);
        game.Run("press Center");
        Assert.Equal(GameProcess.Process.Input, GameProcess.mProcess);
        Assert.Equal(Common.BGM_Id.Boss, SoundManager.GetBgmId());
        Enemy core = EnemyManager.mEnemys.Find(e => e.mEnemyId == Common.EnemyId.M_Unit_Core);
        // The core is left with 1 HP, and the player stands to its left. Up to five Right attacks
        // run while the game is still in play.
        core.DecreaseHp(core.GetHp() - 1);
        Me.SetAndUpdatePos(core.GetPosSquare() + new Vector2Int(-1, 0));
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
        lines = new List<string>();
        for (int i = 0; i < 5 && GameData.mGameFlg == GameData.GameFlg.Game; i++)
        {
            lines.AddRange(game.Run("press Right"));
        }
        // Only the first sentence of each line is compared, because the defeat log line may carry
        // more text.
        Assert.Contains("Log: 守護機コアを倒した。", lines.ConvertAll(l => l.Split('。')[0] + "。"));
        Assert.Equal(GameData.GameFlg.Clear, GameData.mGameFlg);
        Assert.Contains("TextLabel: クリアターンボーナス", lines);
        int bonus = lines.IndexOf("TextLabel: ボス撃破");
        // The bonus value is printed on the line right after its label.
        Assert.Equal("TextValue: 10000", lines[bonus + 1]);
        game.Run("press ResultButton");
        Assert.True(File.Exists(TestGame.SavePath("saveScoreData.json")));
    }

    [Fact]
    public void J25_TheTrialEndsTheRunAtFloorIndexSix()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        List<string> lines = new List<string>();
        // Six floor changes reach floor index 6, with no tutorial text on any floor before it.
        for (int floor = 1; floor <= 6; floor++)
        {
            Assert.False(WindowManager.mTutorialWindowManager.mIsText);
            GameData.ChangeFloor();
            lines = game.RunUntilIdle();
        }
        Assert.Equal(6, GameData.mFloor);
        Assert.Contains(DataBaseManager.mDungeonDataBase.GetDungeonData(Common.DungeonId.Forest).GetDungeonFloorInfo(6).GetFloorName(), string.Join(" ", lines));
        List<string> pages = Read(game, lines);
        Assert.Equal(new List<string>() { Page(Common.TutorialId.Trial, 0), Page(Common.TutorialId.Trial, 1) }, pages);
        Assert.Equal(GameProcess.Process.Result, GameProcess.mProcess);
        Assert.Contains("TextResult: 体験版をプレイ！", game.ScreenTexts());
        // The trial result shows 6 × 300 = 1800. mGameFlg stays Game rather than Clear.
        Assert.Contains("TextValue: " + 6 * 300, game.ScreenTexts());
        Assert.Equal(GameData.GameFlg.Game, GameData.mGameFlg);
        Assert.Contains("TextTapToStart: TAP TO START", game.Run("press ResultButton"));
    }
}
