/*
 * Configures an archer: its stats are set before the base Awake runs, and then its long-range
 * attack, aggro and flee radii are assigned; Start equips a bow, adds two spells and sets the loot
 * box dropped on death.
 */
using UnityEngine;
using System.Collections.Generic;

public class Archer : AdvancedUnitFunctions 
{	
	private void Awake()
	{
		SetStats();
		type = UnitType.Archer;
		base.Awake();
		// Each radius exceeds the previous one, so the archer fires from 25, engages at 30 and
		// chases up to 35.
		attackDistance = 25.0f;
		aggroRadius = 30.0f;
		fleeRadius = 35.0f;
	}

	private void Start()
	{
		base.Start();
		GetComponent<Equipment>().Equip(new BasicBowIcon(gameObject));
		GetComponent<Spellbar>().AddSpell(new DamagingAuraSpellIcon(gameObject));
		GetComponent<Spellbar>().AddSpell(new TeleportSpellIcon(gameObject));
		GetComponentInChildren<Death>().lootBox = Resources.Load<GameObject>("Loot Boxes/ArcherLootBox");
	}

	public override void SetStats()
	{
		List<BaseStat> baseStats = new List<BaseStat>
		{
			new BaseStat(11, "Power", 0.2f),
			new BaseStat(10, "Armour", 0.1f),
			new BaseStat(100, "Health", 0.2f),
			new BaseStat(100, "Mana", 0.1f),
			new BaseStat(13, "Speed", 0.2f), 
			new BaseStat(12, "HealRate", 0.3f),
			new BaseStat(11, "ManaRegRate", 0.3f), 
			new BaseStat(75, "Cost"),
			new BaseStat(25, "BuildingTime"),
            new BaseStat(20, "Exp", 0.5f)
		};
		GetComponent<Stats>().SetStats(baseStats);
	}
}
