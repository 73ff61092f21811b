/*
 * Per-unit-type production queue on a building. The icon's count is the number of queued units.
 * AddUnit raises it and starts MakeUnit if idle, and MakeUnit spawns one unit every BuildingTime
 * seconds until the count reaches zero. SetParams must run before AddUnit.
 */
using UnityEngine;
using System.Collections;

public class UnitCreationProcess : MonoBehaviour 
{
	private bool inProgress;
	private GameObject unitPrefab;
	private UnitCreatorBuilding ucb;
	private int creationTime;
	private IIcon icon;

	public void SetParams (GameObject unitPrefab, UnitCreatorBuilding ucb, IIcon icon)
	{
		this.ucb = ucb;
		this.unitPrefab = unitPrefab;
		this.icon = icon;
		inProgress = false;
		// BuildingTime is read once here and used as the delay, in seconds, for every unit.
		creationTime = ucb.GetStat (unitPrefab, "BuildingTime");
	}

	public void AddUnit ()
	{
		icon.count++;
		if (!inProgress) 
		{ 
			inProgress = true;
			StartCoroutine ("MakeUnit");
		}
	}
	
	IEnumerator MakeUnit ()
	{
		while (icon.count > 0) {
			yield return new WaitForSeconds (creationTime);
			// Rechecked after the wait because StopCreating may have lowered the count meanwhile;
			// a cancelled last unit then spawns nothing.
			if (icon.count > 0) {
				icon.count--;
				GameObject newUnit = Instantiate (unitPrefab, transform.root.Find ("SpawnPoint"));
				ucb.strategicData.units.Add (newUnit);
				// Spawned under the SpawnPoint to take its position, then detached from the
				// building.
				newUnit.transform.parent = null;
				newUnit.GetComponent <CommonFunctions> ().team = ucb.team;
				newUnit.GetComponent <CommonFunctions> ().agent = ucb.agent;
				newUnit.GetComponent <CommonFunctions> ().coreController = ucb.coreController;
				newUnit.GetComponent <CommonFunctions> ().SetColor (ucb.color);
				newUnit.GetComponent <PlayerOrAISetup>().SetPlayerOrAI (ucb.PlayerOrAI());
				newUnit.GetComponent <BasicUnitFunctions>().GoToPoint (ucb.transform.Find ("SpawnDestination").transform.position);
			}
		}
		inProgress = false;
	}

	public void StopCreating ()
	{
		// Cancels one queued unit and refunds its full Cost; the running coroutine sees the lower
		// count after its current wait.
		icon.count--;
		ucb.ReturnResources (ucb.GetStat (unitPrefab, "Cost"));
	}
}
