using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's engine is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the opening scene with the host's code and drives it as the host does.</summary>
public static class TestScene
{
	/// <summary>The opening scene after its first frame (GameMaster.Start), with no match.</summary>
	public static void Open()
	{
		OpeningScene.Build();
		Host.Frames(1);
	}

	/// <summary>A match started with Play and run for a second.</summary>
	public static void Play()
	{
		Open();
		Host.Button("Play");
		Host.Wait(1);
	}

	public static StrategicData Agent(int team) =>
		Object.FindObjectsOfType<StrategicData>().First(s => s.team == team);

	public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

	/// <summary>The screen point of a world position, as the player would click it.</summary>
	public static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

	/// <summary>A unit of the team's agent, set up as a barracks makes it (UnitCreationProcess.MakeUnit).</summary>
	public static GameObject Spawn(string type, float x, float z, int team = 1)
	{
		var agent = Agent(team);
		var unit = Object.Instantiate(Resources.Load<GameObject>("Units/" + type), new Vector3(x, 0, z), Quaternion.identity);
		agent.units.Add(unit);
		var cf = unit.GetComponent<CommonFunctions>();
		(cf.team, cf.agent, cf.coreController) = (team, agent.agent, agent.gameObject);
		cf.SetColor(agent.color);
		unit.GetComponent<PlayerOrAISetup>().SetPlayerOrAI(team == 1);
		Host.Frames(2);
		return unit;
	}

	/// <summary>Selects the unit with a click and presses Tab.</summary>
	public static void Tab(GameObject unit)
	{
		var p = Screen(unit.transform.position + Vector3.up);
		Host.Click(0, p.x, p.y);
		Host.Key("Tab", 0);
	}

	/// <summary>No exception was logged.</summary>
	public static void NoErrors() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
}
