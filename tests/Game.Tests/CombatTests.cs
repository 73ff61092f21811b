/*
 * Tests fights and experience between warriors, monsters and towers, then the equipment window,
 * inventory, potions and loot boxes. Warrior spawns every warrior at the same spot, Monster
 * anchors a new monster's roaming at where it is placed, and Click projects a point just above a
 * component onto the screen. The tests step frames or seconds and read health, Power, experience,
 * targets, item slots and the GUI text from Host.Show.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>Jobs 5, 10, 12 and 15: combat, equipment, items and loot, monsters.</summary>
public class CombatTests
{
	static AdvancedUnitFunctions Warrior() => Spawn("Warrior", -130, -150).GetComponent<AdvancedUnitFunctions>();

	static Monster Monster(Vector3 at)
	{
		var monster = Object.Instantiate(Resources.Load<GameObject>("Units/Monster"), at, Quaternion.identity).GetComponent<Monster>();
		// The monster roams around startingPoint; the roaming test checks it stays within 20 of it
		// on x and z.
		monster.startingPoint = at;
		Host.Frames(2);
		return monster;
	}

	static void Click(int button, Component c, float up = 1)
	{
		// The click aims up units above the transform's position, 1 by default and 0.5 for the
		// loot box.
		var p = TestScene.Screen(c.transform.position + Vector3.up * up);
		Host.Click(button, p.x, p.y);
	}

	static int Hp(Component c) => c.GetComponent<Healthbar>().value;
	static int Power(Component c) => c.GetComponent<Stats>().GetStat("Power");
	/// <summary>
	/// Used as the damage source so that kills are not credited to a monster.
	/// </summary>
	static GameObject OwnBase => TestScene.Agent(1).buildings[0];

	[Fact]
	public void WarriorSentAtAMonsterFightsGainsExpAndEngagesWithinRange()
	{
		TestScene.Play();
		var warrior = Warrior();
		var monster = Monster(new Vector3(-130, 0, -125));
		Click(0, warrior);
		Click(1, monster);
		Host.Wait(4);
		Assert.Same(monster.transform, warrior.target);
		Assert.Same(warrior.transform, monster.target);
		Assert.True(Hp(warrior) < 100 && Hp(monster) < 100);
		// At 1 health the warrior's next hit kills, and the kill gives 20 experience.
		monster.GetComponent<Healthbar>().value = 1;
		for (int i = 0; i < 110 && warrior.experience == 0; i++) Host.Frames(1);
		Assert.Equal(20, warrior.experience);
		Assert.Contains("\"+20Exp\"", Host.Show());
		// The dead monster's object is removed after about a second.
		Host.Wait(1.1f);
		Assert.True(monster == null);

		// Placed 8 away, the warrior picks it as a target with no order; moved 30 further off, it
		// is dropped.
		var second = Monster(warrior.transform.position + new Vector3(8, 0, 0));
		Assert.Same(second.transform, warrior.target);
		second.transform.position += new Vector3(30, 0, 0);
		Host.Frames(2);
		Assert.Null(warrior.target);
		TestScene.NoErrors();
	}

	[Fact]
	public void MonstersRoamFightBackLevelAndDropALootBox()
	{
		TestScene.Play();
		var monsters = TestScene.All<Monster>();
		var before = monsters.Select(m => m.transform.position).ToArray();
		Host.Wait(10);
		foreach (var d in monsters.Select(m => m.transform.position - m.startingPoint)) Assert.True(Mathf.Abs(d.x) <= 20 && Mathf.Abs(d.z) <= 20);
		Assert.Contains(monsters, m => Vector3.Distance(m.transform.position, before[System.Array.IndexOf(monsters, m)]) > 1);

		var monster = Monster(Vector3.zero);
		// Eleven away, the worker is the damage source, so the monster turns on it and kills it:
		// 10 experience and no loot box.
		var worker = Spawn("Worker", 11, 0);
		monster.ReceiveDamage(20, worker);
		Host.Wait(12);
		Assert.True(worker == null);
		Assert.Empty(TestScene.All<ItemDatabase>());
		Assert.Equal(10, monster.experience);

		// Killed by another monster, it leaves a box holding a Health Potion after 1.5 seconds.
		monster.ReceiveDamage(1000, monsters[0].gameObject);
		Host.Wait(1.5f);
		var box = TestScene.All<ItemDatabase>().Single();
		Assert.Equal("MonsterLootBox(Clone)", box.transform.root.name);
		Assert.Equal("Health Potion", box.items.Single().entityName);
		TestScene.NoErrors();
	}

	[Fact]
	public void EquipmentWindowUnequipsTheSwordAndTheMenuEquipsIt()
	{
		TestScene.Play();
		var warrior = Warrior();
		Click(0, warrior);
		Host.Key("Tab", 0);
		const string worn = "gui texture (1784, 469, 118x118) \"BasicSword\"";
		Assert.Contains(worn, Host.Show());
		// The worn sword adds 5: 18 with it, 13 once it moves to slot 1.
		Assert.Equal(18, Power(warrior));
		Host.Click(0, 1843, 552);
		Assert.Equal(13, Power(warrior));
		Assert.DoesNotContain(worn, Host.Show());
		Assert.Equal("Basic Sword", warrior.slots[1].entityName);
		Host.Click(0, 1726, 312);
		Assert.Equal(18, Power(warrior));
		Assert.Contains(worn, Host.Show());
		Assert.Null(warrior.slots[1]);
		TestScene.NoErrors();
	}

	[Fact]
	public void LootBoxGivesItsItemsAndPotionsAreDrunkOrThrownAway()
	{
		TestScene.Play();
		// A dead archer's box holds a Basic Bow.
		Spawn("Archer", -133, -144).GetComponent<Archer>().ReceiveDamage(1000, OwnBase);
		Host.Wait(1.5f);
		var box = TestScene.All<ItemDatabase>().Single();
		var warrior = Warrior();
		Click(0, warrior);
		Host.Key("Tab", 0);
		Click(0, box, 0.5f);
		Assert.Contains("gui box (870, 216, 270x90) \"Basic Bow\"", Host.Show());
		// Two clicks take both items; the potion joins the warrior's own, making a stack of 2.
		Host.Click(0, 1000, 819);
		Host.Click(0, 1000, 819);
		Assert.Empty(box.items);
		Assert.Equal(2, warrior.slots[0].count);
		Assert.Equal("Basic Bow", warrior.slots[1].entityName);
		// A click away from the loot window closes it.
		Host.Click(0, 300, 500);
		Assert.DoesNotContain("gui box (870, 216", Host.Show());
		var sword = warrior.equipment.GetRHandItem().GetComponent<Animator>();
		Assert.False(sword.GetBool("Attack"));
		// With the window gone, a click plays the sword's attack.
		Host.Click(0, 960, 900);
		Assert.True(sword.GetBool("Attack"));

		Host.Click(0, 1726, 312);
		Assert.Contains("\"This unit cannot equip this item\"", Host.Show());
		Assert.Equal("Basic Bow", warrior.slots[1].entityName);
		warrior.GetComponent<Healthbar>().value = 50;
		// A Health Potion adds 20: 50 becomes 70 and the stack drops to 1.
		Host.Click(0, 1608, 312);
		Assert.Equal(70, Hp(warrior));
		Assert.Equal(1, warrior.slots[0].count);
		// A right-click on the slot throws the last potion away.
		Host.Click(1, 1608, 312);
		Assert.Contains("\"Item destroyed.\"", Host.Show());
		Assert.Null(warrior.slots[0]);
		TestScene.NoErrors();
	}

	[Fact]
	public void DamageIsPowerLessArmourNotBelowZeroKillingBlowGivesExp()
	{
		TestScene.Play();
		var warrior = Warrior();
		var monster = Monster(Vector3.zero);
		warrior.ReceiveDamage(12, monster.gameObject);
		// The warrior's armour is 12: 12 does nothing, 30 does 18, and 500 stops at 0.
		Assert.Equal(100, Hp(warrior));
		warrior.ReceiveDamage(30, monster.gameObject);
		Assert.Equal(82, Hp(warrior));
		Assert.Equal(0, monster.experience);
		warrior.ReceiveDamage(500, monster.gameObject);
		Assert.Equal(0, Hp(warrior));
		warrior.ReceiveDamage(500, monster.gameObject);
		// Only read after the second 500: the monster has 20 experience from killing the warrior.
		Assert.Equal(20, monster.experience);
	}

	[Fact]
	public void ExpLevelsUpAtTheThresholdKeepsTheSurplusAndStopsAtTen()
	{
		TestScene.Play();
		var warrior = Warrior();
		warrior.GetComponent<Healthbar>().value = 10;
		// 99 is short of the 100 a level takes; 11 more make 110, so level 2 keeps the surplus 10.
		warrior.AddExp(99);
		Assert.Equal(18, Power(warrior));
		warrior.AddExp(11);
		Assert.Equal(10, warrior.experience);
		// Each level adds 3 Power, and health and mana are raised to the new 130.
		Assert.Equal(21, Power(warrior));
		Assert.Equal(130, Hp(warrior));
		Assert.Equal(130, warrior.GetComponent<Manabar>().value);
		Assert.Contains("\"Level: 2\"", Host.Show());
		for (int i = 0; i < 9; i++) warrior.AddExp(500);
		Assert.Contains("\"Level: 10\"", Host.Show());
		Assert.Equal(0, warrior.experience);
		// Eight levels more give 18 + 3 * 9 = 45; at level 10 experience stays 0.
		Assert.Equal(45, Power(warrior));
	}

	[Fact]
	public void InventoryStacksByNameAndRefusesItemsWhenFull()
	{
		TestScene.Play();
		var warrior = Warrior();
		// The warrior starts with one Health Potion in slot 0, so the same name stacks to 2.
		Assert.True(warrior.AddItem(new HealthPotionIcon()));
		Assert.Equal(2, warrior.slots[0].count);
		var mana = new ManaPotionIcon();
		warrior.AddItem(mana);
		warrior.GetComponent<Manabar>().value = 70;
		// A Mana Potion adds 20: 70 becomes 90, and the emptied slot turns null.
		mana.Click(true);
		Assert.Equal(90, warrior.GetComponent<Manabar>().value);
		Assert.Null(warrior.slots[1]);
		// Eight items fill slots 1 to 8, so the bow finds no free slot.
		for (int i = 1; i < 9; i++) Assert.True(warrior.AddItem(new UnitIcon("Item " + i, "", UnitType.Warrior, null, 0)));
		Assert.False(warrior.AddItem(new BasicBowIcon(null)));
		Assert.Contains("\"Inventory is full.\"", Host.Show());
		// The lambda reads every slot, so this also requires that none is null.
		Assert.DoesNotContain(warrior.slots, s => s.entityName == "Basic Bow");
	}

	[Fact]
	public void DeadUnitLeavesListsAndSelectionAndALootBoxWithItsThings()
	{
		TestScene.Play();
		var warrior = Warrior();
		warrior.AddItem(new ManaPotionIcon());
		Click(0, warrior);
		var at = warrior.transform.position;
		warrior.ReceiveDamage(1000, OwnBase);
		Host.Frames(1);
		// The Body collider is removed at death.
		Assert.Null(warrior.transform.Find("Body").GetComponent<Collider>());
		Assert.DoesNotContain(warrior.gameObject, TestScene.Agent(1).units);
		Assert.Empty(TestScene.Agent(1).GetComponent<PlayerStratControls>().selected);
		Host.Wait(1.5f);
		Assert.True(warrior == null);
		var box = TestScene.All<ItemDatabase>().Single();
		Assert.Equal("WarriorLootBox(Clone)", box.transform.root.name);
		Assert.Equal(at, box.transform.root.position);
		// The box holds the equipped sword and then the inventory items.
		Assert.Equal(new[] { "Basic Sword", "Health Potion", "Mana Potion" }, box.items.Select(i => i.entityName));
		TestScene.NoErrors();
	}
}
