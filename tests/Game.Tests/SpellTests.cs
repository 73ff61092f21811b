/*
 * Puts one unit of each type in third-person view with Tab and casts its two spells by clicking
 * the spell bar. The checks cover the stat, mana and health changes each spell makes, casts
 * refused for lack of mana, timed buffs and the shield taking their bonuses off again, and the
 * third-person camera, movement keys and click attacks. Spell turns a slot index into a click
 * point. Stat, Mp and Hp read the values the assertions compare.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>Jobs 11 (spells) and 13 (third-person mode), driven through the spell bar and the keys.</summary>
public class SpellTests
{
	// The middle of spell bar slot i (drawn at x 376 + 117 i, 117 px square, 58 px above the bottom).
	static void Spell(int slot, int button = 0) => Host.Click(button, 434 + 117 * slot, 115);

	static int Stat(GameObject unit, string name) => unit.GetComponent<Stats>().GetStat(name);
	static int Mp(GameObject unit) => unit.GetComponent<Manabar>().value;
	static int Hp(GameObject unit) => unit.GetComponent<Healthbar>().value;

	[Fact]
	public void EachSpellIconCastsItsSpell()
	{
		TestScene.Play();
		var warrior = Spawn("Warrior", -110, -110);
		Tab(warrior);
		// Hovering over slot 0 makes the bar draw that spell's description.
		Host.Command("mouse 434 115");
		Assert.Contains("\"Shield\\n\\nSurrounds the unit", Host.Show());
		Spell(0);
		Assert.Equal((22, 80), (Stat(warrior, "Armour"), Mp(warrior)));
		Spell(1);
		Assert.Equal(26, Stat(warrior, "Power"));
		// A right click (button 1) on slot 0 drops the shield, so Armour falls from 22 back to 12.
		Spell(0, 1);
		Assert.Equal(12, Stat(warrior, "Armour"));
		// A zero-length Tab press leaves third person before the next unit is set up.
		Host.Key("Tab", 0);

		var mage = Spawn("Mage", -110, -120);
		// Warriors start at 100 health, so this leaves 50; the heal below brings the warrior to
		// 80, a gain of 30.
		warrior.GetComponent<Healthbar>().Subtract(50);
		Tab(mage);
		Spell(0);
		Host.Command("mouse 700 500");
		// Once the heal is picked, a small proxy texture follows the cursor until a target is
		// clicked.
		Assert.Contains("gui texture (700, 570, 10x10) \"HealSpellProxy\"", Host.Show());
		// The point one unit above the warrior's position is clicked, so the click lands on the
		// unit and not at its feet.
		var at = TestScene.Screen(warrior.transform.position + Vector3.up);
		Host.Click(0, at.x, at.y);
		Assert.Equal((80, 77), (Hp(warrior), Mp(mage)));
		Spell(1);
		Assert.Equal((15, 17), (Stat(mage, "Speed"), Stat(mage, "Armour")));
		Host.Key("Tab", 0);

		var archer = Spawn("Archer", -60, -150);
		Tab(archer);
		Spell(0);
		Assert.Single(TestScene.All<DamagingAuraSpell>());
		Spell(1);
		// Casting the teleport does not move the archer at once.
		Assert.Equal(new Vector3(-60, 0, -150), archer.transform.position);
		Host.Wait(1);
		// One second later the archer is within 7.1 units of (-150, 0, -150), the player base that
		// StartTests checks.
		Assert.InRange(Vector3.Distance(archer.transform.position, new Vector3(-150, 0, -150)), 0, 7.1f);
		TestScene.NoErrors();
	}

	[Fact]
	public void TooLittleManaCastsNothing()
	{
		TestScene.Play();
		var archer = Spawn("Archer", -60, -150);
		Tab(archer);
		// The assertions below show that 19 mana is too little for either archer spell.
		archer.GetComponent<Manabar>().value = 19;
		Spell(0);
		Spell(1);
		Assert.Contains("\"Insufficient mana\"", Host.Show());
		Assert.Empty(TestScene.All<DamagingAuraSpell>());
		Assert.Empty(TestScene.All<TeleportEffect>());
		// A refused cast spends nothing.
		Assert.Equal(19, Mp(archer));
	}

	[Fact]
	public void ShieldAndTimedBuffsTakeTheirBonusesOff()
	{
		TestScene.Play();
		var warrior = Spawn("Warrior", -110, -110);
		Tab(warrior);
		Spell(1);
		Host.Wait(9.5f);
		Assert.Equal(26, Stat(warrior, "Power"));
		Host.Wait(0.6f);
		// The buff lasts between 9.5 and 10.1 seconds and adds 8 Power: 26 falls back to 18.
		Assert.Equal(18, Stat(warrior, "Power"));
		// The shield drains 2 MP a second against 1 regenerated, and falls when none is left.
		warrior.GetComponent<Manabar>().value = 21;
		Spell(0);
		Assert.Equal(22, Stat(warrior, "Armour"));
		Host.Wait(2);
		// Within two seconds the mana runs out, so the shield is removed and Armour returns to 12.
		Assert.Equal(12, Stat(warrior, "Armour"));
		Assert.Empty(TestScene.All<ShieldSpell>());
		Host.Key("Tab", 0);

		// A caster that dies before its buff ends takes the timer with it.
		var mage = Spawn("Mage", -110, -120);
		Tab(mage);
		Spell(1);
		Assert.Equal(15, Stat(mage, "Speed"));
		// 500 damage kills the mage while its Speed buff is still running.
		mage.GetComponent<Healthbar>().Subtract(500);
		Host.Wait(16);
		Assert.Empty(TestScene.All<SpellTimer>());
		TestScene.NoErrors();
	}

	[Fact]
	public void DamagingAuraHurtsOnlyEnemiesInsideIt()
	{
		TestScene.Play();
		var archer = Spawn("Archer", -100, -100);
		Tab(archer);
		var friend = Spawn("Worker", -100, -97);
		var enemy = Spawn("Worker", -97, -100, 2);
		// Outside the aura, though its aggro sphere reaches it.
		var far = Spawn("Warrior", -100, -85, 2);
		// With its NavMeshAgent off, the far warrior cannot walk into the aura when it takes
		// aggro.
		far.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
		// This takes the warrior's Armour of 12 to 0, so any damage from the aura would show in
		// its health.
		far.GetComponent<Stats>().AddStatBonuses(new() { new BaseStat(-12, "Armour") });
		Spell(0);
		Spell(0);
		Host.Wait(3.1f);
		Assert.Equal((100, 100, 100), (Hp(archer), Hp(friend), Hp(far)));
		// Over 3.1 seconds only the enemy inside the aura loses health, 19 to 20 points.
		Assert.InRange(Hp(enemy), 80, 81);
		Spell(0, 1);
		Host.Frames(1);
		Assert.Single(TestScene.All<DamagingAuraSpell>());
	}

	[Fact]
	public void TabGivesTheUnitCameraWhereKeysMoveAndClicksAttack()
	{
		TestScene.Play();
		var worker = Spawn("Worker", -110, -110);
		Tab(worker);
		// A worker gets no third-person camera, so Tab leaves the strategic camera active.
		Assert.Equal("Main Camera", Camera.main.name);
		var archer = Spawn("Archer", -100, -100);
		Tab(archer);
		var show = Host.Show();
		// The unit camera sits 4 units up and 6 behind the archer at (-100, 0, -100).
		Assert.Contains("camera Camera at (-100.0, 4.0, -106.0)", show);
		Assert.Contains("\"Level: 1\"", show);
		Assert.Contains("\"TeleportSpell\"", show);
		Assert.Contains("\"BasicBow\"", show);
		Host.Key("W", 1);
		// Holding W for one second moves the archer about 13 units along z.
		Assert.InRange(archer.transform.position.z, -87.5f, -86.5f);
		Host.Key("UpArrow", 1);
		// Holding UpArrow for one second raises the camera's local height from 4 to about 7.
		Assert.InRange(Camera.main.transform.localPosition.y, 6.5f, 7.5f);

		var enemy = Spawn("Worker", -100, -78, 2);
		Spell(0);
		Host.Wait(1.5f);
		Assert.Empty(TestScene.All<Arrow>()); // a click on the spell bar is no attack
		var at = TestScene.Screen(enemy.transform.position + Vector3.up);
		Host.Click(0, at.x, at.y);
		Host.Wait(1.5f);
		// One arrow takes 14 to 15 health off the enemy worker.
		Assert.InRange(Hp(enemy), 85, 86);
		Host.Wait(1.5f);
		// No arrow is in flight afterwards, so one click fires one shot.
		Assert.Empty(TestScene.All<Arrow>());
		Host.Key("Q", 0);
		// Q switches to the camera named Aim, and a second Q switches back.
		Assert.Equal("Aim", Camera.main.name);
		Host.Key("Q", 0);
		Host.Key("Tab", 0);
		Assert.Equal("Main Camera", Camera.main.name);
		// Back in the strategic view, the spell bar is no longer drawn.
		Assert.DoesNotContain("TeleportSpell", Host.Show());

		// Death in third person brings the strategic view back.
		Tab(archer);
		archer.GetComponent<Healthbar>().Subtract(500);
		Host.Frames(2);
		Assert.Equal("Main Camera", Camera.main.name);
		TestScene.NoErrors();
	}
}
