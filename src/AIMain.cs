/*
 * Runs one computer-controlled side from its StrategicData. Every 15 seconds it sends a random
 * group of patrolling non-worker units toward enemy positions. It also supplies unit and building
 * counts, enemy lookup and random patrol points to the per-building and per-unit AI scripts. Enemy
 * positions are enemy buildings, or enemy non-monster units only when no enemy building is found
 * among scene roots. Random points fall in a disc around the side's first building, and
 * IncreaseRadius widens that disc.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AIMain : AI
{
	public StrategicData sc;
	public Vector3 centre;
	public float radius;

	void Start()
	{
		sc = GetComponent<StrategicData>();
		// Requires sc.buildings to hold at least one building when this runs; that building
		// becomes the centre of every patrol and build point.
		centre = sc.buildings[0].transform.position;
		radius = 15f;
		StartCoroutine(ActionCycle(15));
	}

	IEnumerator ActionCycle(float t)
	{
		while (true)
		{

			int needed = 5;
			// Attacks only with enough non-workers: units.Count must reach 5 plus the worker
			// count, e.g. 3 workers need 8 units.
			if (sc.units.Count >= needed + NumOfUnitsOfType(UnitType.Worker))
			{
				List<GameObject> availableUnits = GetAvailableUnits();
				int available = availableUnits.Count;
				int added = 0;
				List<Vector3> enemyPositions = GetEnemyPositions();
				if (enemyPositions.Count > 0)
				{
					if (available >= needed)
					{
						foreach (var unit in availableUnits)
						{
							float rand = Random.Range(0f, 1f);
							// The chance rises as available counts down while needed stays at 5.
							// With 8 available the first chance is 5/8, then 5/7, and so on. Once
							// five or fewer unvisited units remain, each is taken, so exactly
							// needed units are always sent.
							if (rand <= (float)needed / available)
							{
								unit.GetComponent<UnitAI>().GoToClosest(enemyPositions);
								added++;
							}
							if (added == needed)
							{
								break;
							}
							available--;
						}
					}
				}
			}
			yield return new WaitForSeconds(t);
		}
	}

	public int NumOfBuildingsOfType(BuildingType type)
	{
		int num = 0;
		foreach (var building in sc.buildings)
		{
			if (building.GetComponent<Building>().type == type)
			{
				num++;
			}
		}
		return num;
	}

	public int NumOfUnitsOfType(UnitType type)
	{
		int num = 0;
		foreach (var unit in sc.units)
		{
			if (unit.GetComponent<BasicUnitFunctions>().type == type)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Units sent by UnitAI.GoToClosest stop patrolling, so they are not picked again in a later
	/// cycle.
	/// </summary>
	List<GameObject> GetAvailableUnits()
	{
		List<GameObject> available = new List<GameObject>();
		foreach (var unit in sc.units)
		{
			if (!unit.GetComponent<Worker>() && unit.GetComponent<UnitAI>().Patrolling())
			{
				available.Add(unit);
			}
		}
		return available;
	}

	/// <summary>
	/// Scans only root objects. Every root tagged Building is expected to carry a Building
	/// component.
	/// </summary>
	public List<Vector3> GetEnemyPositions()
	{
		List<Vector3> positions = new List<Vector3>();
		List<GameObject> rootObjects = new List<GameObject>();
		SceneManager.GetActiveScene().GetRootGameObjects(rootObjects);

		foreach (var obj in rootObjects)
		{
			if (obj.tag == "Building")
			{
				if (obj.GetComponent<Building>().team != sc.team)
				{
					positions.Add(obj.transform.position);
				}
			}
		}
		if (positions.Count != 0)
		{
			return positions;
		}
		else
		{
			foreach (var obj in rootObjects)
			{
				var scr = obj.GetComponent<BasicUnitFunctions>();
				if (scr != null && scr.team != sc.team && scr.type != UnitType.Monster)
				{
					positions.Add(obj.transform.position);
				}
			}
			return positions;
		}
	}

	/// <summary>
	/// xPos acts as a cosine and sign·sqrt(1−xPos²) as the matching sine, giving a direction scaled
	/// by a uniform distance. For example, xPos 0.6, sign −1 and distance 10 give an offset of (6,
	/// −8). The height is sampled from the terrain.
	/// </summary>
	public Vector3 GetRandomLocation()
	{
		float xPos = Random.Range(-1f, 1f);
		int sign = (Random.Range(0, 2) == 1) ? 1 : -1;
		float distFromCentre = Random.Range(0f, radius);
		float newX = centre.x + xPos * distFromCentre;
		float newZ = centre.z + sign * Mathf.Sqrt(1 - (xPos * xPos)) * distFromCentre;
		return new Vector3(newX, GameMaster.terrain.SampleHeight(new Vector3(newX, 0f, newZ)), newZ);
	}

	/// <summary>
	/// Reached through WorkerAI.IncreaseRadius; each call widens the shared area by 2 units.
	/// </summary>
	public void IncreaseRadius()
	{
		radius += 2;
	}
}
