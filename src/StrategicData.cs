/*
 * Per-side controller state: team, agent, colour, resources (starting at 1000), and the lists of
 * buildings and units. Start spawns the side's Base at this object's position lifted onto the
 * terrain. It links the Base back here as coreController, passes on team, agent, colour and
 * control mode, and adds it to buildings. AllSetUp reports when that is done. CheckResources only
 * compares, and SubtractResources deducts separately.
 */
using System.Collections.Generic;
using UnityEngine;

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
		var newBase = Instantiate(Resources.Load<GameObject>("Buildings/Base"), transform);
		// Spawned under this transform to take its position, then detached so the Base does not
		// move with the controller.
		newBase.transform.parent = null;
		newBase.transform.position = GameMaster.OnTopOfTerrain(newBase.transform.position);
		newBase.GetComponent<Building>().coreController = gameObject;
		newBase.GetComponent<Building>().team = team;
		newBase.GetComponent<Building>().agent = agent;
		newBase.GetComponent<Building>().SetColor(color);
		// The Base copies this object's human or AI flag, so the matching Player or AI scripts are
		// enabled on it.
		newBase.GetComponent<PlayerOrAISetup>().SetPlayerOrAI(PlayerOrAI());
		buildings.Add(newBase);
		finishedSettingUp = true;
	}

	public bool AllSetUp()
	{
		return finishedSettingUp;
	}

	public bool CheckResources(int amount)
	{
		if (amount > resources)
		{
			// Shows the message only when PlayerStratControls is enabled, i.e. for a human side.
			// The component must exist on every controller.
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
