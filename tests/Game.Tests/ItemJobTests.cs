/*
 * Runs the item features end to end as a player would. Each test starts a run with
 * TestGame.StartRun and plants items, enemies or equipment directly through the game's static
 * managers. It then sends presses through GameHost.Run or Play and asserts on the returned screen
 * lines, written as "Name: text", and on the game's static state. Give, FreeDirection and
 * PlaceEnemy are internal static, so ItemRuleTests reuses Give. The managers are static and shared
 * across tests, so the class sits in the "Game" collection.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The item jobs (J30, J61, J33-J38, J44, J48's drops, J12's help items, J54's revival herb) as a
/// player meets them: a run started from the title by the host's commands, the bag and the floor
/// set up through the game's own API where a random floor would not give them, checked on the
/// screen texts.
/// </summary>
[Collection("Game")]
public class ItemJobTests : GameTest
{
    public override void Dispose()
    {
        // お助け機能はタイトルで選ぶたびに持ち越す：他のテストのために切っておく
        GameData.UpdateHelpMode(false);
        base.Dispose();
    }

    /// <summary>Puts an item in the bag (a pickup line goes to the log).</summary>
    internal static void Give(Common.ItemId itemId, bool isSealed = false, bool proving = true)
    {
        // isSealed and proving go straight to Item's constructor. The default proving = true gives
        // an identified item; J34 and J35 pass false to get the "？？？" name.
        ItemBox.AddItem(new Item(itemId, isSealed, proving), false);
    }

    /// <summary>
    /// An arrow whose first four squares from the player are empty floor; the player faces it.
    /// </summary>
    internal static Vector2Int FreeDirection(out string arrow)
    {
        // Tries the directions in the order GetDirectionVH returns them and picks the first that
        // qualifies. A direction qualifies when squares 1 to 4 along it are all Floor with no
        // character and no item. Callers rely on this range: they place an item at dir * 1 and an
        // enemy at dir * 3.
        Vector2Int pos = CharacterManager.mPlayer.GetPosSquare();
        foreach (Vector2Int dir in Common.GetDirectionVH())
        {
            bool free = true;
            for (int i = 1; i <= 4; i++)
            {
                // Once one square fails, free stays false for the rest of the loop. For example,
                // an item on square 2 rules the direction out even if squares 3 and 4 are bare.
                free &= DungeonSquareManager.GetTerrain(pos + dir * i) == Common.Terrain.Floor
                    && CharacterManager.GetCharacter(pos + dir * i) == null && ItemObjectManager.GetItemObject(pos + dir * i) == null;
            }
            if (free)
            {
                arrow = TestGame.Arrow(dir);
                // The player is turned to face dir. This lets a staff used from the item window in
                // J34 travel along dir without an arrow press.
                CharacterManager.mPlayer.SetDirection(dir);
                return dir;
            }
        }
        // Throws rather than return a blocked direction, so a floor with no clear line fails the
        // test at this point.
        throw new InvalidOperationException("no free direction");
    }

    /// <summary>
    /// Moves an enemy that carries no drop onto the square; the arrows are updated as at a turn's start.
    /// </summary>
    internal static Enemy PlaceEnemy(Vector2Int pos)
    {
        // Takes the first enemy without a drop, so the only drop on the floor is one a test sets
        // itself, as in J48. If every enemy carries a drop, Find returns null and the next line
        // throws.
        Enemy enemy = EnemyManager.mEnemys.Find(e => e.mDropItem == null);
        enemy.SetAndUpdatePos(pos);
        CommonManager.mArrowButtonManager.UpdateButtonImageArrow();
        return enemy;
    }

    [Fact]
    public void J30_WalkingOrWaitingOnAnItemPicksItUpUntilTheBagIsFull()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        Vector2Int dir = FreeDirection(out string arrow);
        // pos is the first square of the free line, so the arrow press moves the player onto the
        // item.
        Vector2Int pos = CharacterManager.mPlayer.GetPosSquare() + dir;
        ItemObjectManager.DeployItem(pos, new Item(Common.ItemId.HerbHeal, false, true));
        Assert.Contains("Log: 薬草を拾った。", game.Run("press " + arrow));
        Assert.Null(ItemObjectManager.GetItemObject(pos));

        // 足元のアイテムは待機ボタンで拾う（ターンを使わない）
        ItemObjectManager.DeployItem(pos, new Item(Common.ItemId.FoodBread, false, true));
        int turn = GameData.mPlayTurn;
        Assert.Contains("Log: パンを拾った。", game.Run("press ButtonWait"));
        Assert.Equal(turn, GameData.mPlayTurn);

        // 30個で一杯：拾えずに床に残る
        while (ItemBox.GetItemListCount() < 30)
        {
            Give(Common.ItemId.FoodBread);
        }
        ItemObjectManager.DeployItem(pos, new Item(Common.ItemId.HerbHeal, false, true));
        Assert.Contains("Log: アイテムが一杯だ。薬草を拾えない。", game.Run("press ButtonWait"));
        // A failed pickup leaves the item on the floor and the bag at exactly 30.
        Assert.NotNull(ItemObjectManager.GetItemObject(pos));
        Assert.Equal(30, ItemBox.GetItemListCount());
    }

    [Fact]
    public void J61_PickingUpAWeaponShowsItBesideTheEquippedOneForAWhile()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // A short sword is equipped at index 0 first so there is a weapon to compare against. The
        // expected text then shows attack going from 3 to 10.
        Give(Common.ItemId.W_Short);
        ItemBox.UpdateEquip(0);
        Vector2Int dir = FreeDirection(out string arrow);
        ItemObjectManager.DeployItem(CharacterManager.mPlayer.GetPosSquare() + dir, new Item(Common.ItemId.W_Long, false, true));
        Assert.Contains("TextEquipInfo: 長剣 / 攻撃力 3 → 10", game.Run("press " + arrow));
        // The host's "wait 3" passes time with no input, and the equip info line must still be on
        // screen afterwards.
        Assert.Contains("TextEquipInfo:", game.Run("wait 3"));
    }

    [Fact]
    public void J33_ItemWindowShowsPagesSortsAndCloses()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // Eleven items in bag order. Bread is first and HerbLife is eleventh, so page 1 of 2 shows
        // bread, and HerbLife appears only after turning to page 2.
        Common.ItemId[] ids = { Common.ItemId.FoodBread, Common.ItemId.StaffSlow, Common.ItemId.HerbHeal, Common.ItemId.W_Short, Common.ItemId.CaneWarp,
            Common.ItemId.BookMap, Common.ItemId.S_Wood, Common.ItemId.MedicineCure, Common.ItemId.CardPain, Common.ItemId.A_Exp, Common.ItemId.HerbLife };
        foreach (Common.ItemId id in ids)
        {
            Give(id);
        }
        List<string> lines = game.Run("press ButtonItem");
        Assert.Contains("PageText: （ 1 / 2 ）", lines);
        Assert.Contains("TextItemName: パン", lines);
        Assert.DoesNotContain("TextItemName: 命の草", lines);
        lines = game.Run("press Right");
        Assert.Contains("PageText: （ 2 / 2 ）", lines);
        Assert.Contains("TextItemName: 命の草", lines);

        // 種類の順（武器、盾、装飾品、草、薬…）、同じ種類はID順。杖も消えない
        game.Run("press ButtonItemSort");
        var sorted = new List<Common.ItemId>();
        for (int i = 0; i < ItemBox.GetItemListCount(); i++)
        {
            sorted.Add(ItemBox.GetItem(i).mItemId);
        }
        Assert.Equal(new List<Common.ItemId>() { Common.ItemId.W_Short, Common.ItemId.S_Wood, Common.ItemId.A_Exp, Common.ItemId.HerbHeal, Common.ItemId.HerbLife,
            Common.ItemId.MedicineCure, Common.ItemId.BookMap, Common.ItemId.CardPain, Common.ItemId.CaneWarp, Common.ItemId.StaffSlow, Common.ItemId.FoodBread }, sorted);
        Assert.Contains("PageText:", game.Run("press ButtonCansel"));
    }

    [Fact]
    public void J34_UsingAnItemRunsItsActionAndIdentifiesIt()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // HP is lowered by 20 so that the herb's healing shows up as the line "30 / 30".
        CharacterManager.mPlayer.DecreaseHp(20);
        Give(Common.ItemId.HerbHeal, false, false);
        // ButtonItem opens the window and Center opens the detail of the first item. The second
        // Center below picks the first operation, which is use.
        List<string> lines = game.Play("press ButtonItem", "press Center");
        Assert.Contains("TextItemName: ？？？", lines);
        Assert.Contains("ExplanatoryText: 未識別のアイテム", lines);
        Assert.Contains("OperationText: 使う", lines);
        lines = game.Run("press Center");
        Assert.Contains("Log: テストは？？？を使った。", lines);
        Assert.Contains("Log: ？？？は薬草だった！", lines);
        Assert.Contains("TextHp: 30 / 30", lines);
        // The herb is used up, so the bag is empty and the staff given next sits at index 0.
        Assert.Equal(0, ItemBox.GetItemListCount());

        // 杖は振って正面の相手に効く
        Vector2Int dir = FreeDirection(out string arrow);
        // The enemy stands three squares ahead on the free line that the player now faces.
        Enemy enemy = PlaceEnemy(CharacterManager.mPlayer.GetPosSquare() + dir * 3);
        Give(Common.ItemId.StaffSlow);
        lines = game.Play("press ButtonItem", "press Center");
        Assert.Contains("OperationText: 使う", lines);
        lines = game.Run("press Center");
        Assert.Contains("Log: テストは鈍足の杖を振った。", lines);
        Assert.True(enemy.mConditions.IsActive(Common.ConditionType.Slow));
    }

    [Fact]
    public void J34_SealedItemsCardsAndEatingWhileSilencedAreRefused()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // Bag order is sealed herb at 0, card at 1 and bread at 2, and the Down presses below
        // reach them by that order.
        Give(Common.ItemId.HerbHeal, true);
        Give(Common.ItemId.CardPain);
        Give(Common.ItemId.FoodBread);
        int turn = GameData.mPlayTurn;
        Assert.Contains("Log: 薬草は封印されているので使えない。", game.Play("press ButtonItem", "press Center", "press Center"));

        // 札は使えない（詳細ウィンドウのまま）
        game.Play("press ButtonItem", "press Down", "press Center");
        // Using a card writes nothing to the log. Two cancels then close the detail and the
        // window.
        Assert.DoesNotContain(game.Run("press Center"), l => l.StartsWith("Log: "));
        game.Play("press ButtonCansel", "press ButtonCansel");
        // None of the refusals advance the turn counter.
        Assert.Equal(turn, GameData.mPlayTurn);

        // Queues the silence trap's action on the player and lets the turn engine run it until
        // input is needed, the same steps as RuleJobTests.Act.
        CharacterManager.SetActionCharacter(CharacterManager.mPlayer, Common.CharacterActionType.TrapSilence, CharacterManager.mPlayer.GetDirection());
        GameProcess.SetProcess(GameProcess.Process.Update);
        game.RunUntilIdle();
        Assert.Contains("Log: 口封じ状態なのでパンを使用できない。", game.Play("press ButtonItem", "press Down", "press Down", "press Center", "press Center"));
        // The bread is not eaten, so all three items remain.
        Assert.Equal(3, ItemBox.GetItemListCount());
    }

    [Fact]
    public void J35_ReleaseBookUnsealsAndIdentifiesTheChosenItem()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // The book is at index 0 and a sealed, unidentified life herb is at index 1. The first
        // Center opens the book's detail and the second asks for a target.
        Give(Common.ItemId.BookRelease);
        Give(Common.ItemId.HerbLife, true, false);
        List<string> lines = game.Play("press ButtonItem", "press Center", "press Center");
        Assert.Contains("TextUseItem: 解呪の書をどれに使う？", lines);
        // 使う書そのものは選べない
        Assert.DoesNotContain(game.Run("press Center"), l => l.StartsWith("Log: "));
        // Down moves the target cursor from the book to the herb.
        lines = game.Play("press Down", "press Center");
        Assert.Contains("Log: ？？？の封印を解いた。", lines);
        Assert.Contains("Log: ？？？は命の草だった！", lines);
        // The book is used up, leaving only the herb, now unsealed and identified.
        Assert.Equal(1, ItemBox.GetItemListCount());
        Item item = ItemBox.GetItem(0);
        Assert.True(item.mItemId == Common.ItemId.HerbLife && !item.mIsSealed && item.mProving);
    }

    [Fact]
    public void J36_EquippingChangesStatusAndSkillsAndTakesATurn()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // Weapon at 0, shield at 1 and accessory at 2. The long press sequence below equips index
        // 1 and then index 2.
        Give(Common.ItemId.W_SlimeBane);
        Give(Common.ItemId.S_ResistanceFire);
        Give(Common.ItemId.A_Avoid);
        int turn = GameData.mPlayTurn;
        List<string> lines = game.Play("press ButtonItem", "press Center");
        Assert.Contains("OperationText: 装備する", lines);
        Assert.Contains("Log: スライム斬りを装備した", game.Run("press Center"));
        // Equipping costs exactly one turn.
        Assert.Equal(turn + 1, GameData.mPlayTurn);
        game.Play("press ButtonItem", "press Down", "press Center", "press Center", "press ButtonItem", "press Down", "press Down", "press Center", "press Center");
        lines = game.Run("press ButtonMenu");
        Assert.Contains("TextAttack: 10", lines);
        Assert.Contains("TextDefense: 4", lines);
        Assert.Contains("TextAccessory: 身かわしの腕輪", lines);
        game.Run("press ButtonCansel");
        // Checks the effects of the equipment directly: a 1.6 damage multiplier against slimes
        // from the weapon, fire resistance of 50 from the shield, and the avoid flag from the
        // accessory.
        Assert.Equal(1.6f, PlayerEquipInfo.GetDamageMultiplier(Common.CharacterRace.Slime));
        Assert.Equal(50, CharacterManager.mPlayer.mResistance.GetResistanceValue(Common.DamageType.Fire));
        Assert.True(PlayerEquipInfo.mIsAvoid);

        // Once the item is equipped, the same first operation becomes unequip, and the slime
        // multiplier returns to 1.
        Assert.Contains("OperationText: 装備を外す", game.Play("press ButtonItem", "press Center"));
        Assert.Contains("Log: スライム斬りを外した", game.Run("press Center"));
        Assert.Equal(1f, PlayerEquipInfo.GetDamageMultiplier(Common.CharacterRace.Slime));
    }

    [Fact]
    public void J37_ThrowingHitsTheFirstInLineOrLandsOnTheFloor()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        Give(Common.ItemId.W_Short);
        ItemBox.UpdateEquip(0);
        // Down moves to the throw operation. The equipped sword at index 0 refuses to be thrown.
        Assert.Contains("Log: 短剣は装備中なので投げられない", game.Play("press ButtonItem", "press Center", "press Down", "press Center"));

        // J44 狙う間は決定と取消だけ。取消ならアイテムは残りターンも使わない
        Give(Common.ItemId.HerbHeal);
        Vector2Int dir = FreeDirection(out string arrow);
        Enemy enemy = PlaceEnemy(CharacterManager.mPlayer.GetPosSquare() + dir * 3);
        int hp = enemy.GetHp();
        // This selects the herb at index 1, opens its detail, moves Down to throw and confirms,
        // which enters aiming. While aiming, ButtonItem must not reopen the window.
        game.Play("press ButtonItem", "press Down", "press Center", "press Down", "press Center");
        Assert.DoesNotContain(game.Run("press ButtonItem"), l => l.StartsWith("PageText"));
        game.Run("press ButtonCansel");
        // Cancelling the aim leaves both items in the bag.
        Assert.Equal(2, ItemBox.GetItemListCount());

        // The arrow aims along the free line and ButtonOk throws. The herb should hit the enemy
        // three squares ahead for 6 damage.
        game.Play("press ButtonItem", "press Down", "press Center", "press Down", "press Center", "press " + arrow);
        List<string> lines = game.Run("press ButtonOk");
        Assert.Contains("Log: 薬草を投げた。", lines);
        Assert.Contains("Log: " + enemy.mName + "に6ダメージ！", lines);
        Assert.Equal(hp - 6, enemy.GetHp());

        // 誰もいない方向：届いた先の床に落ちる
        Give(Common.ItemId.FoodBread);
        // The enemy is moved behind the player, so nothing stands in the thrown bread's path.
        enemy.SetAndUpdatePos(CharacterManager.mPlayer.GetPosSquare() - dir * 3);
        lines = game.Play("press ButtonItem", "press Down", "press Center", "press Down", "press Center", "press " + arrow, "press ButtonOk");
        Assert.Contains("Log: パンは地面に落ちた。", lines);
        bool landed = false;
        // The exact landing square is not pinned down, so the test scans ten squares ahead for the
        // bread.
        for (int i = 1; i <= 10; i++)
        {
            ItemObject itemObject = ItemObjectManager.GetItemObject(CharacterManager.mPlayer.GetPosSquare() + dir * i);
            landed |= itemObject != null && itemObject.GetItem().mItemId == Common.ItemId.FoodBread;
        }
        Assert.True(landed);
    }

    [Fact]
    public void J38_PutDownAnItemOrExchangeItWithTheOneUnderfoot()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        // The sword at index 0 is equipped and the bread is at index 1. Two Downs from the sword's
        // first operation reach put.
        Give(Common.ItemId.W_Short);
        Give(Common.ItemId.FoodBread);
        ItemBox.UpdateEquip(0);
        Vector2Int pos = CharacterManager.mPlayer.GetPosSquare();
        int turn = GameData.mPlayTurn;
        List<string> lines = game.Play("press ButtonItem", "press Center", "press Down", "press Down");
        Assert.Contains("OperationText: 置く", lines);
        lines = game.Run("press Center");
        // Putting down an equipped item first unequips it, and the whole step costs one turn.
        Assert.Contains("Log: 短剣を外した", lines);
        Assert.Contains("Log: 短剣を置いた。", lines);
        Assert.Equal(turn + 1, GameData.mPlayTurn);
        Assert.Equal(Common.ItemId.W_Short, ItemObjectManager.GetItemObject(pos).GetItem().mItemId);

        // With the sword underfoot, the bread (now index 0) offers exchange. The player ends up
        // holding the sword while the bread lies on the floor.
        Assert.Contains("OperationText: 交換", game.Play("press ButtonItem", "press Center"));
        Assert.Contains("Log: パンを置いて短剣を拾った。", game.Play("press Down", "press Down", "press Center"));
        Assert.Equal(Common.ItemId.FoodBread, ItemObjectManager.GetItemObject(pos).GetItem().mItemId);
        Assert.Equal(Common.ItemId.W_Short, ItemBox.GetItem(0).mItemId);
    }

    [Fact]
    public void J48_ADefeatedEnemyDropsItsItem()
    {
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3);
        Vector2Int dir = FreeDirection(out string arrow);
        Enemy enemy = PlaceEnemy(CharacterManager.mPlayer.GetPosSquare() + dir);
        enemy.SetDropItem(new Item(Common.ItemId.CaneWarp, false, true));
        // The enemy is left with 1 HP, so the single attack with the arrow press is expected to
        // finish it.
        enemy.DecreaseHp(enemy.GetHp() - 1);
        List<string> lines = game.Run("press " + arrow);
        Assert.Contains("Log: " + enemy.mName + "はワープの杖を落とした。", lines);
        // The drop lands on the square where the enemy stood.
        Assert.Equal(Common.ItemId.CaneWarp, ItemObjectManager.GetItemObject(enemy.GetPosSquare()).GetItem().mItemId);
    }

    [Fact]
    public void J54_HelpModeRevivalHerbRevivesOnceThenTheRunEnds()
    {
        // The third argument turns help mode on. This is why Dispose switches it off again.
        GameHost game = TestGame.StartRun(Common.DungeonId.Forest, 3, true);
        // J12 お助け機能の持ち物
        List<string> lines = game.Run("press ButtonItem");
        Assert.Contains("TextItemName: リベンジハーブ", lines);
        Assert.Contains("TextItemName: 大きなパン", lines);
        game.Run("press ButtonCansel");

        // The two mushrooms follow the help items, at indexes 2 and 3. HP is cut to 3 so that
        // eating one is fatal.
        Give(Common.ItemId.MushroomPoison);
        Give(Common.ItemId.MushroomPoison);
        CharacterManager.mPlayer.DecreaseHp(CharacterManager.mPlayer.GetHp() - 3);
        lines = game.Play("press ButtonItem", "press Down", "press Down", "press Center", "press Center");
        Assert.Contains("Log: 持っていたリベンジハーブが輝きだした！", lines);
        Assert.Contains("TextHp: 30 / 30", lines);
        // The revival herb is used up by the revival. The big bread moves to index 0 and the
        // remaining mushroom moves to index 1.
        Assert.Equal(Common.ItemId.FoodBreadBig, ItemBox.GetItem(0).mItemId);

        CharacterManager.mPlayer.DecreaseHp(CharacterManager.mPlayer.GetHp() - 3);
        // With no herb left, eating the second mushroom ends the run with the result text.
        lines = game.Play("press ButtonItem", "press Down", "press Center", "press Center");
        Assert.Contains(lines, l => l.StartsWith("TextResult: ") && l.EndsWith("で力尽きた…。"));
    }
}
