using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Job 14: the enemy AI plays its side.</summary>
public class AITests
{
	[Fact]
	public void TheEnemyBuildsTrainsAndSendsFiveAtThePlayersBaseWhileThePlayerIdles()
	{
		TestScene.Play();
		var ai = TestScene.Agent(2);
		var main = ai.GetComponent<AIMain>();
		var player = TestScene.Agent(1);
		var playerBase = player.buildings[0].transform.position;
		var workerTimes = new List<float>();
		var sites = new HashSet<Smoke>();
		var sent = new List<GameObject>();
		for (int res = ai.resources; sent.Count == 0 && Time.time < 240; res = ai.resources)
		{
			Host.Frames(1);
			if (main.NumOfUnitsOfType(UnitType.Worker) > workerTimes.Count) workerTimes.Add(Time.time);
			// Each construction site is paid for as it starts (give or take a payout or a unit that frame).
			foreach (var site in TestScene.All<Smoke>().Where(s => s.team == 2 && sites.Add(s)))
				Assert.InRange(res - ai.resources - site.GetComponent<Stats>().GetStat("Cost"), -50, 100);
			sent = ai.units.Where(u => u.GetComponent<UnitAI>() && Dest(u) == playerBase).ToList();
		}
		Assert.Equal(3, workerTimes.Count);
		Assert.All(workerTimes.Zip(workerTimes.Skip(1), (a, b) => b - a), gap => Assert.True(gap > 10.95f));
		int farms = main.NumOfBuildingsOfType(BuildingType.Farm), barracks = main.NumOfBuildingsOfType(BuildingType.Barracks);
		Assert.Equal(5, farms);
		Assert.InRange(barracks, 1, 2);
		Assert.Equal(15 + 2 * (farms + barracks), main.radius);
		Assert.Equal(5, sent.Count);
		Assert.All(ai.units.Concat(ai.buildings), go =>
		{
			Assert.Equal(2, go.GetComponent<CommonFunctions>().team);
			Assert.Equal(Color.red, go.transform.Find("MinimapIcon").GetComponent<SpriteRenderer>().color);
		});
		Assert.Contains("unit Archer(Clone) team 2", Host.Show());
		// The player's side is untouched.
		Assert.Equal(1000, player.resources);
		Assert.Empty(player.units);
		Assert.Single(player.buildings);
		TestScene.NoErrors();
	}

	[Fact]
	public void BarracksAIKeepsWarriorsAheadOfArchersAheadOfMagesWhileResourcesLast()
	{
		TestScene.Play();
		var ai = TestScene.Agent(2);
		Assert.Equal(UnitType.Warrior, Trained(ai, 0, 0, 0, 1000));
		Assert.Equal(UnitType.Archer, Trained(ai, 1, 0, 0, 1000));
		Assert.Equal(UnitType.Mage, Trained(ai, 2, 1, 0, 1000));
		Assert.Equal(UnitType.Archer, Trained(ai, 2, 1, 1, 1000));
		Assert.Equal(UnitType.Warrior, Trained(ai, 2, 2, 2, 1000));
		// An archer is due but short of its 75: nothing, not a cheaper warrior.
		Assert.Null(Trained(ai, 1, 0, 0, 74));
		TestScene.NoErrors();
	}

	[Fact]
	public void WorkerAIBuildsFiveFarmsThenBarracksFiveToOneAtFreeSpotsOnly()
	{
		TestScene.Play();
		var ai = TestScene.Agent(2);
		var main = ai.GetComponent<AIMain>();
		var free = main.centre + new Vector3(30, 0, 0);
		main.radius = 0;
		Assert.Equal("Farm", Choice(ai, 4, 0, out bool sent));
		Assert.False(sent);
		// Neither a unit nor a building's trigger (a tower's range) blocks a spot.
		main.centre = free;
		Own(Make("Units/Warrior", free), ai);
		Own(Make("Buildings/Tower", free + new Vector3(12, 0, 0)), ai);
		Assert.Equal("Barracks", Choice(ai, 5, 0, out sent));
		Assert.True(sent);
		Assert.Contains(TestScene.All<Outline>(), o => o.transform.position == free);
		// That worker's outline now keeps the spot.
		Assert.Equal("Farm", Choice(ai, 9, 2, out sent));
		Assert.False(sent);
		main.centre = free + new Vector3(0, 0, 20);
		Assert.Equal("Barracks", Choice(ai, 10, 2, out sent));
		Assert.True(sent);
		TestScene.NoErrors();
	}

	[Fact]
	public void AIMainSendsFiveOfEightPatrollersAtTheClosestEnemy()
	{
		TestScene.Play();
		var ai = TestScene.Agent(2);
		var main = ai.GetComponent<AIMain>();
		var player = TestScene.Agent(1);
		var farm = Own(Make("Buildings/Farm", new Vector3(100, 0, 100)), player);
		player.buildings.Add(farm);
		var soldiers = Soldiers(ai, 8);
		Host.Frames(1);
		// A soldier drinks its Health Potion below a fifth of its maximum health only.
		soldiers[0].GetComponent<Healthbar>().value = 19;
		soldiers[1].GetComponent<Healthbar>().value = 20;
		Host.Frames(1);
		Assert.Equal(39, soldiers[0].GetComponent<Healthbar>().value);
		Assert.False(soldiers[0].GetComponent<UnitAI>().ContainsItem("Health Potion"));
		Assert.True(soldiers[1].GetComponent<UnitAI>().ContainsItem("Health Potion"));
		// They patrol inside the circle until the next pass picks five of the eight.
		Assert.All(soldiers, s => Assert.InRange(Vector3.Distance(Dest(s), main.centre), 0, main.radius));
		Host.Wait(15);
		var sent = soldiers.Where(s => !s.GetComponent<UnitAI>().Patrolling()).ToList();
		Assert.Equal(5, sent.Count);
		Assert.All(sent, s => Assert.Equal(farm.transform.position, Dest(s)));
		// The three left patrolling are fewer than five: nobody is sent.
		Host.Wait(15);
		Assert.Equal(5, soldiers.Count(s => !s.GetComponent<UnitAI>().Patrolling()));
		// With no enemy building left, the closest non-monster enemy unit is the goal.
		player.buildings.ForEach(Object.Destroy);
		player.buildings.Clear();
		var guard = Own(Make("Units/Warrior", new Vector3(0, 0, 50)), player);
		player.units.Add(guard);
		Host.Frames(2);
		Assert.Equal(new[] { guard.transform.position }, main.GetEnemyPositions());
		Assert.All(sent, s => Assert.Equal(guard.transform.position, Dest(s)));
		TestScene.NoErrors();
	}

	static GameObject Make(string prefab, Vector3 at) => Object.Instantiate(Resources.Load<GameObject>(prefab), at, Quaternion.identity);

	static Vector3 Dest(GameObject unit) => unit.GetComponent<NavMeshAgent>().destination;

	/// <summary>Gives an object to a side as UnitCreationProcess and Worker.FinishBuilding do.</summary>
	static GameObject Own(GameObject go, StrategicData side)
	{
		var cf = go.GetComponent<CommonFunctions>();
		cf.coreController = side.gameObject;
		cf.team = side.team;
		cf.agent = side.agent;
		cf.SetColor(side.color);
		go.GetComponent<PlayerOrAISetup>().SetPlayerOrAI(side.PlayerOrAI());
		return go;
	}

	static List<GameObject> Soldiers(StrategicData ai, int n)
	{
		var made = Enumerable.Range(0, n).Select(i => Own(Make("Units/Warrior", ai.GetComponent<AIMain>().centre), ai)).ToList();
		ai.units.AddRange(made);
		return made;
	}

	/// <summary>Only counted by the AI.</summary>
	static T Counted<T>() where T : Component
	{
		var go = new GameObject("counted");
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>What a new AI barracks trains (and pays) on its first pass with these counts.</summary>
	static UnitType? Trained(StrategicData ai, int warriors, int archers, int mages, int resources)
	{
		var kinds = new[] { UnitType.Warrior, UnitType.Archer, UnitType.Mage };
		ai.units.Clear();
		foreach (var (kind, n) in kinds.Zip(new[] { warriors, archers, mages }))
			for (int i = 0; i < n; i++) { var u = Counted<BasicUnitFunctions>(); u.type = kind; ai.units.Add(u.gameObject); }
		ai.resources = resources;
		var b = Own(Make("Buildings/Barracks", new Vector3(0, 0, 50)), ai).GetComponent<Barracks>();
		Host.Frames(1);
		var queued = kinds.Where((_, i) => b.slots[i].count > 0).ToList();
		Assert.InRange(queued.Count, 0, 1);
		Assert.Equal(resources - queued.Sum(b.GetCost), ai.resources);
		Object.Destroy(b.gameObject);
		return queued.Count == 0 ? null : queued[0];
	}

	/// <summary>What a stopped AI worker picks with these counts, as when it comes out of a site.</summary>
	static string Choice(StrategicData ai, int farms, int barracks, out bool sent)
	{
		ai.buildings.RemoveAll(b => !b.activeSelf);
		for (int i = 0; i < farms + barracks; i++)
		{
			var b = Counted<Building>();
			b.type = i < farms ? BuildingType.Farm : BuildingType.Barracks;
			ai.buildings.Add(b.gameObject);
		}
		ai.resources = 1000;
		var centre = ai.GetComponent<AIMain>().centre;
		var worker = Own(Make("Units/Worker", centre + new Vector3(0, 0, -25)), ai);
		Host.Frames(1);
		worker.SetActive(false);
		worker.SetActive(true);
		sent = worker.GetComponent<Worker>().buildingInitiated && Dest(worker) == centre;
		return worker.GetComponent<Worker>().toBuild.name;
	}
}
