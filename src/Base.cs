/*
 * Main building of a side. Its stats are set in Awake, and Start registers the worker as its only
 * trainable unit. CreateWorker is the entry point BaseAI uses to order one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Base : UnitCreatorBuilding
{
	void Awake()
	{
		SetStats();
	}

	void Start()
	{
		base.Start();
		type = BuildingType.Base;
		// Slot index 0 is taken by the worker entry.
		AddUnitType(UnitType.Worker, Resources.Load<GameObject>("Units/Worker"), 0, "Worker", "A unit capable of creating buildigs. The player cannot play for this unit in 3rd person mode.", gameObject);
	}

	public void CreateWorker()
	{
		CreateUnit(UnitType.Worker);
	}

	public override void SetStats()
	{
		var stats = new List<BaseStat>();
		stats.Add(new BaseStat(0, "Armour"));
		stats.Add(new BaseStat(15000, "Health"));
		stats.Add(new BaseStat(25, "HealRate"));
		stats.Add(new BaseStat(1000, "Cost"));
		stats.Add(new BaseStat(40, "BuildingTime"));
		stats.Add(new BaseStat(50, "Exp"));
		GetComponent<Stats>().SetStats(stats);
	}
}
