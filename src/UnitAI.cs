/*
 * Computer control for one combat unit. While patrolling, it walks to a random point around the
 * side's centre whenever it is stopped with no target. Once GoToClosest sends it off, it stops
 * patrolling and heads for the nearest enemy position again each time it has no target. Below a
 * fifth of its health it uses a Health Potion if one of its slots holds one.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitAI : AI
{
	AIMain main;
	bool patrol;
	BasicUnitFunctions buf;

	void Start()
	{
		main = GetComponent<BasicUnitFunctions>().coreController.GetComponent<AIMain>();
		patrol = true;
		buf = GetComponent<BasicUnitFunctions>();
	}

	void Update()
	{
		// Patrol only switches from true to false, in GoToClosest; nothing in this class sets it
		// back.
		if (patrol && GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped && buf.target == null)
		{
			buf.GoToPoint(main.GetRandomLocation());
		}
		else
		{
			if (buf.target == null && !patrol)
			{
				GoToClosest(main.GetEnemyPositions());
			}
		}
		// Integer division: maxValue 1000 gives a threshold of 200.
		if (GetComponent<Healthbar>().value < GetComponent<Healthbar>().maxValue / 5 && ContainsItem("Health Potion"))
		{
			UseItem("Health Potion");
		}
	}

	public void GoToClosest(List<Vector3> positions)
	{
		// With an empty list the destination stays Vector3.zero, and the unit still leaves patrol.
		float minDist = float.MaxValue;
		float dist;
		var toGo = new Vector3();
		foreach (var pos in positions)
		{
			dist = Vector3.Distance(transform.position, pos);
			if (dist < minDist)
			{
				toGo = pos;
				minDist = dist;
			}
		}
		patrol = false;
		buf.GoToPoint(toGo);
	}

	public bool Patrolling()
	{
		return patrol;
	}

	public bool ContainsItem(string itemName)
	{
		foreach (var i in GetComponent<AdvancedUnitFunctions>().slots)
		{
			if (i != null && i.entityName == itemName)
			{
				return true;
			}
		}
		return false;
	}

	public void UseItem(string itemName)
	{
		// ContainsItem is checked first, so Find locates a slot here.
		GetComponent<AdvancedUnitFunctions>().slots.Find(x => x != null && x.entityName == itemName).Click(true);
	}
}
