/*
 * Checks the item classes directly, without button presses. It covers ItemBox.UpdateEquip toggling
 * and replacing, where a fresh floor puts its items, and ItemObjectManager.ItemDropThrow landing
 * or losing an item. Each test starts a run through TestGame and reuses ItemJobTests.Give to fill
 * the bag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the item jobs rest on (issue 4's classes), through the real classes inside the host's
/// booted scene: equipping, the floor's items and where a thrown item lands.
/// </summary>
[Collection("Game")]
public class ItemRuleTests : GameTest
{
    [Fact]
    public void EquippingTogglesAndReplacesTheItemOfTheSameType()
    {
        TestGame.StartRun(Common.DungeonId.Forest, 3);
        ItemJobTests.Give(Common.ItemId.W_Short);
        ItemJobTests.Give(Common.ItemId.W_Long);
        ItemBox.UpdateEquip(0);
        Assert.True(ItemBox.GetItem(0).IsEquiped());
        // Equipping a second weapon unequips the first and takes over PlayerEquipInfo.mWeapon.
        // Calling UpdateEquip again on the same index clears the slot.
        ItemBox.UpdateEquip(1);
        Assert.False(ItemBox.GetItem(0).IsEquiped());
        Assert.Same(ItemBox.GetItem(1), PlayerEquipInfo.mWeapon);
        ItemBox.UpdateEquip(1);
        Assert.False(ItemBox.GetItem(1).IsEquiped());
        Assert.Null(PlayerEquipInfo.mWeapon);
    }

    [Fact]
    public void AFloorsItemsLieOnDistinctFloorSquaresNotUnderThePlayer()
    {
        TestGame.StartRun(Common.DungeonId.Forest, 5);
        List<Vector2Int> posList = ItemObjectManager.GetItemPosList();
        // On this floor the item count must fall between 8 and 11. An equal count after loading
        // into a HashSet proves that no two items share a square.
        Assert.InRange(posList.Count, 8, 11);
        Assert.Equal(posList.Count, new HashSet<Vector2Int>(posList).Count);
        Assert.All(posList, pos => Assert.Equal(Common.Terrain.Floor, DungeonSquareManager.GetTerrain(pos)));
        Assert.DoesNotContain(CharacterManager.mPlayer.GetPosSquare(), posList);
    }

    [Fact]
    public void AThrownItemLandsOnAFreeSquareOrIsLost()
    {
        TestGame.StartRun(Common.DungeonId.Forest, 3);
        Vector2Int pos = CharacterManager.mPlayer.GetPosSquare();
        // ItemDropThrow returns true when the item lands. A second drop on a taken square goes to
        // a neighbour, which is one of the eight squares at Chebyshev distance 1.
        Assert.True(ItemObjectManager.ItemDropThrow(pos, new Item(Common.ItemId.HerbHeal, false, true)));
        // 既に置かれているマスなら隣の空いたマスに
        Assert.True(ItemObjectManager.ItemDropThrow(pos, new Item(Common.ItemId.FoodBread, false, true)));
        Vector2Int other = ItemObjectManager.GetItemPosList().Find(p => ItemObjectManager.GetItemObject(p).GetItem().mItemId == Common.ItemId.FoodBread);
        Assert.Equal(1, Math.Max(Math.Abs(other.x - pos.x), Math.Abs(other.y - pos.y)));
        // 壁の中：置ける場所が無い
        int count = ItemObjectManager.GetItemPosList().Count;
        Assert.False(ItemObjectManager.ItemDropThrow(new Vector2Int(0, 0), new Item(Common.ItemId.HerbHeal, false, true)));
        // A false return and an unchanged item count mean the item was lost rather than placed.
        Assert.Equal(count, ItemObjectManager.GetItemPosList().Count);
    }
}
