/*
 * Building that trains units. AddUnitType registers a unit type with its cost, an icon in a given
 * slot and its own UnitCreationProcess. CreateUnit pays the cost up front and queues one unit on
 * that process. Each UnitType can be added only once, since the dictionaries reject duplicate
 * keys, and looking up an unregistered type throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCreatorBuilding : Building
{

	private Dictionary <UnitType,int>           unitCosts;
	private Dictionary <UnitType,UnitCreationProcess> unitCreationProcesses;

	// Start is called before the first frame update
	protected new void Start()
	{
		base.Start();
		unitCosts = new Dictionary <UnitType, int> ();
		unitCreationProcesses = new Dictionary <UnitType, UnitCreationProcess> ();
		transform.Find ("SpawnDestination").GetChild(0).gameObject.SetActive (false);
	}

	public void AddUnitType (UnitType id, GameObject go, int index, string name, string description, GameObject building)
	{
		// Stats are set on the prefab so its Cost can be read below.
		go.GetComponent <CommonFunctions>().SetStats ();
		unitCosts.Add (id, GetStat (go, "Cost"));
		AddIconAtIndex (index, new UnitIcon (name, description, id, building, GetStat(go,"Cost")));
		unitCreationProcesses.Add (id, Instantiate (Resources.Load <UnitCreationProcess> ("OtherPrefabs/UnitCreationProcess"), transform));
		// The slot just filled by AddIconAtIndex becomes the process's icon, so that icon's count
		// is the queue length.
		unitCreationProcesses [id].SetParams (go, this, slots[index]);
	}

	public void CreateUnit (UnitType id)
	{
		// Resources are taken when a unit is queued, not when it spawns; StopCreating gives them
		// back through ReturnResources.
		if (strategicData.CheckResources (unitCosts [id]))
		{
			strategicData.SubtractResources (unitCosts[id]);
			unitCreationProcesses [id].AddUnit();
		}

	}

	public void StopCreating (UnitType id)
	{
		unitCreationProcesses [id].StopCreating();
	}

	public int GetCost (UnitType id)
	{
		return unitCosts [id];
	}

	public void ReturnResources (int amount)
	{
		strategicData.resources += amount;
	}
}
