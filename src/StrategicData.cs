using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-team data: resources, buildings and units; each team starts with 1000 resources.
/// </summary>
public class StrategicData : PlayerOrAISetup
{
	public int team;
	public int agent;
	public Color color;
	public int resources;
	public List<GameObject> buildings;
	public List<GameObject> units;
	bool finishedSettingUp;

	void Start()
	{
		units = new List<GameObject>();
		resources = 1000;
		SetUpBase();
	}

	void SetUpBase()
	{
		// Spawned as a child for its position, then detached so it lives independently.
		var false_base = Instantiate(Resources.Load<GameObject>("Buildings/Base"), transform);
		false_base.transform.parent = null;
		false_base.transform.position = GameMaster.OnTopOfTerrain(false_base.transform.position);
		false_base.GetComponent<Building>().coreController = gameObject;
		false_base.GetComponent<Building>().team = team;
		false_base.GetComponent<Building>().agent = agent;
		false_base.GetComponent<Building>().SetColor(color);
		false_base.GetComponent<PlayerOrAISetup>().SetPlayerOrAI(PlayerOrAI());
		buildings.Add(false_base);
		finishedSettingUp = true;
	}

	public bool AllSetUp()
	{
		return finishedSettingUp;
	}

	/// <summary>
	/// Only checks; callers must call SubtractResources themselves.
	/// </summary>
	public bool CheckResources(int amount)
	{
		if (amount > resources)
		{
			if (GetComponent<PlayerStratControls>().enabled)
				GetComponent<PlayerStratControls>().Notify("Insufficient resources");
			return false;
		}
		else
		{
			return true;
		}
	}

	public void SubtractResources(int amount)
	{
		resources -= amount;
	}
}
