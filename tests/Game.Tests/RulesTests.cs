/*
 * Checks three rules on the game's own components: stat bonuses come and go and stats grow on
 * level-up, equipping an item the unit type may not carry changes nothing and hands the item back,
 * and a value bar regains one point a tick until it is full.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Rules of the game's own classes that need only the object model.</summary>
public class RulesTests
{
	[Fact]
	public void StatsAddAndRemoveBonusesAndGrowOnLevelUp()
	{
		var stats = new GameObject("unit").AddComponent<Stats>();
		stats.SetStats(new List<BaseStat> { new BaseStat(100, "Health", 0.3f), new BaseStat(10, "Power") });
		// The second SetStats call, with Health 1, is expected to leave the first list in place:
		// the level-up below gives 130, which is 100 grown by 0.3, not a value based on 1.
		stats.SetStats(new List<BaseStat> { new BaseStat(1, "Health") });
		var bonus = new List<BaseStat> { new BaseStat(5, "Power") };
		stats.AddStatBonuses(bonus);
		Assert.Equal(15, stats.GetStat("Power"));
		// Removing the same list that was added takes Power from 15 back to 10.
		stats.RemoveStatBonuses(bonus);
		Assert.Equal(10, stats.GetStat("Power"));
		stats.LevelUp();
		Assert.Equal(130, stats.GetStat("Health"));
		// Power was given no growth rate, so it stays at 10 after the level-up.
		Assert.Equal(10, stats.GetStat("Power"));
	}

	[Fact]
	public void EquipRefusesAWrongUnitTypeAndHandsTheItemBack()
	{
		TestScene.Play();
		var warrior = Object.Instantiate(Resources.Load<GameObject>("Units/Warrior"), new Vector3(-140, 0, -140), Quaternion.identity);
		warrior.GetComponent<CommonFunctions>().coreController = TestScene.Agent(1).gameObject;
		warrior.GetComponent<PlayerOrAISetup>().SetPlayerOrAI(true);
		Host.Frames(2);
		var power = warrior.GetComponent<Stats>().GetStat("Power");
		var bow = new BasicBowIcon(warrior);
		warrior.GetComponent<Equipment>().Equip(bow);
		// Power is unchanged, so none of the bow's bonuses were applied.
		Assert.Equal(power, warrior.GetComponent<Stats>().GetStat("Power"));
		Assert.Contains(bow, warrior.GetComponent<CommonFunctions>().slots);
		Assert.Contains("This unit cannot equip this item", Host.Show());
	}

	[Fact]
	public void ValuebarRegeneratesOnePointATickUpToItsMaximum()
	{
		TestScene.Play();
		var baseBuilding = TestScene.Agent(1).buildings[0];
		var health = baseBuilding.GetComponent<Healthbar>();
		health.Subtract(3);
		int hurt = health.value;
		int rate = baseBuilding.GetComponent<Stats>().GetStat("HealRate");
		// A tick is taken as 10 / HealRate seconds, so this waits 2.5 ticks; only whole ticks
		// count, which gives back 2 of the 3 points lost.
		Host.Wait(10f / rate * 2.5f);
		Assert.Equal(hurt + 2, health.value);
		// Three more ticks would restore more than the one point still missing, so the value must
		// stop at maxValue.
		Host.Wait(10f / rate * 3);
		Assert.Equal(health.maxValue, health.value);
	}
}
