/*
 * Computer control for a worker. Each time the component is enabled it starts a 5-second loop.
 * While its navmesh agent is stopped, it picks Farm or Barracks, checks the cost, and searches
 * random points around the side's centre for a free spot. It then places an outline ghost there
 * and hands the site to Worker. The ghost is destroyed once the agent stops again or this
 * component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorkerAI : AI
{
	AIMain main;
	GameObject outline;

	void Start()
	{
		main = GetComponent<BasicUnitFunctions>().coreController.GetComponent<AIMain>();
	}

	void Update()
	{
		if (!GameMaster.Paused())
		{
			if (GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped && outline != null)
			{
				Destroy(outline);
				outline = null;
			}
		}
	}

	void OnEnable()
	{
		StartCoroutine(ActionCycle(5));
	}

	void OnDisable()
	{
		Destroy(outline);
	}

	IEnumerator ActionCycle(float t)
	{
		while (true)
		{
			if (GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped)
			{
				int farms = main.NumOfBuildingsOfType(BuildingType.Farm);
				int barracks = main.NumOfBuildingsOfType(BuildingType.Barracks);
				// Farm if there are 4 or fewer farms, or if barracks exist and the integer ratio
				// farms/barracks is under 5. For example, 9 farms and 2 barracks give 4, so a
				// farm; 10 and 2 give 5, so barracks. With no barracks and 5 or more farms,
				// barracks are built.
				if (farms <= 4 || (barracks != 0 && farms / barracks < 5))
				{
					Build("Farm");
				}
				else
				{
					Build("Barracks");
				}
			}
			yield return new WaitForSeconds(t);
		}
	}

	void Build(string type)
	{
		GameObject building = Resources.Load<GameObject>("Buildings/" + type);
		// The prefab's Awake has not run, so its stats are set here before its Cost is read.
		building.GetComponent<CommonFunctions>().SetStats();
		if (main.sc.CheckResources(building.GetComponent<Stats>().GetStat("Cost")))
		{
			GetComponent<Worker>().toBuild = building;
			Vector3 location = main.GetRandomLocation();
			int attempts = 20;
			// At most 21 random points can be accepted. The point drawn when attempts drops to −1
			// is discarded, and nothing is placed.
			while (!CheckAvailability(location) && attempts > -1)
			{
				location = main.GetRandomLocation();
				attempts--;
			}
			if (attempts != -1)
			{
				outline = Instantiate(Resources.Load<GameObject>("Buildings/Outlines/" + type + "Outline"), location, Quaternion.identity);
				GetComponent<Worker>().SetBuildingSite(location);
			}
		}
	}

	bool CheckAvailability(Vector3 pos)
	{
		Collider[] cols;
		// A 9-unit sphere is blocked by any solid building collider or any outline collider within
		// it.
		cols = Physics.OverlapSphere(pos, 9);
		foreach (var col in cols)
		{
			if ((!col.isTrigger && col.transform.root.tag == "Building") || col.transform.root.tag == "Outline")
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Widens the shared area used for all of this side's patrol and build points.
	/// </summary>
	public void IncreaseRadius()
	{
		main.IncreaseRadius();
	}
}
