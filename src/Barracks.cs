/*
 * Barracks building whose fixed stats are set in Awake, so they exist before any Start reads them.
 * Start registers warrior, archer and mage as trainable units from Resources prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barracks : UnitCreatorBuilding
{
	void Awake()
	{
		SetStats();
	}

	void Start()
	{
		// Base setup must run first; it builds the icon slots that the registered unit types fill.
		base.Start();
		type = BuildingType.Barracks;
		AddUnitType(UnitType.Warrior, Resources.Load<GameObject>("Units/Warrior"), 0, "Warrior", "A strong melee range fighter unit.", gameObject);
		AddUnitType(UnitType.Archer, Resources.Load<GameObject>("Units/Archer"), 1, "Archer", "A long range fighter unit.", gameObject);
		AddUnitType(UnitType.Mage, Resources.Load<GameObject>("Units/Mage"), 2, "Mage", "A mid-range fighter and support unit.", gameObject);
	}

	/// <summary>
	/// WorkerAI also calls this on the unspawned prefab to read its Cost. Stats keeps only the
	/// first list it receives, so repeat calls change nothing.
	/// </summary>
	public override void SetStats()
	{
		var stats = new List<BaseStat>();
		stats.Add(new BaseStat(0, "Armour"));
		stats.Add(new BaseStat(1000, "Health"));
		stats.Add(new BaseStat(25, "HealRate"));
		stats.Add(new BaseStat(400, "Cost"));
		stats.Add(new BaseStat(25, "BuildingTime"));
		stats.Add(new BaseStat(100, "Exp"));
		GetComponent<Stats>().SetStats(stats);
	}
}
