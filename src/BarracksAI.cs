/*
 * Every 5 seconds, asks the barracks to train one unit chosen from the side's current warrior,
 * archer and mage counts. The order is skipped when resources fall short of that unit's cost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarracksAI : AI
{
	AIMain main;
	Barracks barracksScript;

	void Start()
	{
		main = GetComponent<Building>().coreController.GetComponent<AIMain>();
		barracksScript = GetComponent<Barracks>();
		StartCoroutine(ActionCycle(5));
	}

	IEnumerator ActionCycle(float t)
	{
		while (true)
		{
			int warriors = main.NumOfUnitsOfType(UnitType.Warrior);
			int archers = main.NumOfUnitsOfType(UnitType.Archer);
			int mages = main.NumOfUnitsOfType(UnitType.Mage);
			// Counts 3/2/2 give an archer, 3/2/1 a mage, and 3/3/1 a warrior. Warriors are made
			// whenever they don't outnumber archers.
			if (warriors > archers)
			{
				if (archers > mages)
				{
					MakeUnit(UnitType.Mage);
				}
				else
				{
					MakeUnit(UnitType.Archer);
				}
			}
			else
			{
				MakeUnit(UnitType.Warrior);
			}


			yield return new WaitForSeconds(t);
		}
	}

	void MakeUnit(UnitType type)
	{
		if (main.sc.CheckResources(barracksScript.GetCost(type)))
		{
			GetComponent<Barracks>().CreateUnit(type);
		}
	}
}
