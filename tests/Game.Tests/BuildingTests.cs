/*
 * Drives the player's base, workers, farms and towers through the test host's clicks, mouse
 * commands and frame or time steps, then checks resources, health, positions and what is drawn.
 * ClickAt turns a world point into a screen click, ClickIcon clicks a command icon found among the
 * textures drawn in the last frame, and Count reads the queue count from the first drawn label.
 * Place and the tower set-up in the farm test give a building or worker its owner by hand, the way
 * a finished site would. Each test starts from TestScene.Play, so helpers can take the player's
 * first building as the base.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7 to 9: training units, building with a worker, farms, towers and Destroy Building.</summary>
public class BuildingTests
{
	/// <summary>
	/// Button 0 selects or places; the tests use button 1 to cancel a queued unit or an outline, or
	/// to give a move or target order.
	/// </summary>
	static void ClickAt(Vector3 world, int button = 0)
	{
		var p = TestScene.Screen(world);
		Host.Click(button, p.x, p.y);
	}

	/// <summary>Clicks the command-menu icon drawn with this texture, as the player would.</summary>
	static void ClickIcon(string name, int button = 0)
	{
		// First throws if no texture of that name was drawn, so the right object must already be
		// selected.
		var r = GUI.Drawn.First(d => d.kind == "texture" && d.text == name).rect;
		// The drawn rect's y counts from the top, while Host.Click takes y from the bottom, so the
		// centre's y is flipped against Screen.height.
		Host.Click(button, r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
	}

	/// <summary>
	/// Null when no label is drawn, which the tests read as an empty queue.
	/// </summary>
	static string Count() => GUI.Drawn.Where(d => d.kind == "label").Select(d => d.text).FirstOrDefault();

	/// <summary>A building of the player's, set up as Worker.FinishBuilding sets one up.</summary>
	static GameObject Place(string name, Vector3 at)
	{
		var sd = TestScene.Agent(1);
		var go = Object.Instantiate(Resources.Load<GameObject>("Buildings/" + name), at, Quaternion.identity);
		var b = go.GetComponent<Building>();
		b.coreController = sd.gameObject; b.team = 1; b.agent = sd.agent; b.SetColor(sd.color); b.SetPlayerOrAI(true);
		sd.buildings.Add(go);
		Host.Frames(1);
		return go;
	}

	static Worker TrainWorker()
	{
		ClickAt(TestScene.Agent(1).buildings[0].transform.position);
		ClickIcon("Worker");
		// Long enough for one queued worker to be trained and come out.
		Host.Wait(11);
		return TestScene.All<Worker>().First(w => w.team == 1);
	}

	[Fact]
	public void BaseTrainsAndCancelsWorkersThatWalkToTheSpawnDestination()
	{
		TestScene.Play();
		var sd = TestScene.Agent(1);
		var home = sd.buildings[0].transform;
		var destination = home.Find("SpawnDestination");
		ClickAt(home.position);
		ClickIcon("Worker");
		ClickIcon("Worker");
		// Two workers at 20 each: 1000 - 40 = 960; the right-click then refunds one, giving 980
		// and a count of 1.
		Assert.Equal(960, sd.resources);
		Assert.Equal("2", Count());
		ClickIcon("Worker", 1);
		Assert.Equal(980, sd.resources);
		Assert.Equal("1", Count());
		Assert.Equal(home.position + new Vector3(0, 0, -10), destination.position);
		var spot = home.position + new Vector3(15, 0, -5);
		// A right-click on the ground with the base selected moves the spawn destination there.
		ClickAt(spot, 1);
		Assert.True(Vector3.Distance(spot, destination.position) < 0.5f);
		Host.Wait(12);
		var worker = TestScene.All<Worker>().Single(w => w.team == 1);
		Assert.True(Vector3.Distance(spot, worker.transform.position) < 1.5f);
		Assert.Null(Count());
		TestScene.NoErrors();
	}

	[Fact]
	public void WorkerBuildsAFarmFromOutlineToBuilding()
	{
		TestScene.Play();
		var worker = TrainWorker();
		var controls = worker.GetComponent<WorkerControls>();
		ClickAt(worker.transform.position);
		ClickIcon("Farm");
		Assert.NotNull(controls.outline);
		// Unity's == makes a destroyed object equal null, so the cancelled outline passes this
		// check once it is destroyed.
		ClickAt(worker.transform.position, 1);
		Assert.True(controls.outline == null);
		ClickIcon("Farm");
		var onBase = TestScene.Screen(TestScene.Agent(1).buildings[0].transform.position);
		Host.Command($"mouse {onBase.x} {onBase.y}");
		Host.Frames(1);
		Assert.False(controls.outline.GetComponent<Outline>().Buildable());
		var site = worker.transform.position + new Vector3(20, 0, 0);
		var p = TestScene.Screen(site);
		Host.Command($"mouse {p.x} {p.y}");
		Assert.True(controls.outline.GetComponent<Outline>().Buildable());
		ClickAt(site);
		Host.Wait(3);
		Assert.False(worker.gameObject.activeSelf);
		// 1000 less the farm's 200 and the first worker's 20.
		Assert.Equal(780, TestScene.Agent(1).resources);
		Host.Wait(10);
		var farm = TestScene.All<Farm>().Single(f => f.team == 1);
		Assert.True(Vector3.Distance(site, farm.transform.position) < 0.5f);
		Assert.Equal(500, farm.GetComponent<Healthbar>().value);
		Assert.True(worker.gameObject.activeSelf);
		Assert.DoesNotContain(TestScene.All<Smoke>(), s => s.team == 1);
		// Placed with the cursor off the terrain, the site is still the outline's; short of
		// resources on arrival, the build is dropped with its outline, and clicks go on.
		ClickAt(worker.transform.position + new Vector3(0, 1.5f, 0));
		ClickIcon("Farm");
		site = worker.transform.position + new Vector3(20, 0, 0);
		p = TestScene.Screen(site);
		Host.Command($"mouse {p.x} {p.y}");
		TestScene.Agent(1).resources = 10;
		// The placing click lands at this screen point while the mouse command above still holds
		// the outline at site.
		Host.Click(0, 30, 1050);
		ClickAt(worker.transform.position + new Vector3(0, 1.5f, 0));
		Host.Wait(3);
		// With 10 of the 200 the worker still walks to the site, but the test expects no build and
		// no outline left.
		Assert.True(Vector3.Distance(site, worker.transform.position) < 1.5f);
		Assert.True(controls.outline == null);
		ClickAt(site);
		TestScene.NoErrors();
	}

	[Fact]
	public void FarmPaysTowerShootsAndDestroyBuildingRefundsAThird()
	{
		TestScene.Play();
		var sd = TestScene.Agent(1);
		var farm = Place("Farm", sd.buildings[0].transform.position + new Vector3(15, 0, 0));
		// The farm is expected to pay its first +50 twenty seconds after it is placed.
		float paid = Time.time + 20;
		// A tower raised by a worker, as Worker.FinishBuilding raises it, with a monster led near it.
		var worker = Object.Instantiate(Resources.Load<GameObject>("Units/Worker"), farm.transform.position + new Vector3(0, 0, 20), Quaternion.identity).GetComponent<Worker>();
		worker.coreController = sd.gameObject; worker.team = 1; worker.agent = sd.agent; worker.SetPlayerOrAI(true);
		Host.Frames(1);
		worker.toBuild = Resources.Load<GameObject>("Buildings/Tower");
		worker.SetBuildingSite(worker.transform.position);
		Host.Frames(2);
		var monster = TestScene.All<Monster>()[0];
		// Both the position and startingPoint move, so the monster stays 12 from the worker and
		// does not roam back to its old point.
		monster.startingPoint = monster.transform.position = worker.transform.position + new Vector3(12, 0, 0);
		for (int i = 0; i < 1000 && TestScene.All<Arrow>().Length == 0; i++) Host.Frames(1);
		Assert.Single(TestScene.All<Tower>());
		// One arrow of 30 less an armour of 5 leaves 75.
		Assert.Equal(100 - (30 - 5), monster.GetComponent<Healthbar>().value);
		// Its aggro sphere touches the tower, then leaves it while its body stays in range: it is still shot.
		var tower = TestScene.All<Tower>()[0].transform.position;
		monster.transform.position = tower + new Vector3(11, 0, 0);
		Host.Frames(1);
		for (int i = 0; i < 100; i++)
		{
			// Pinned at 12.5 every frame for 100 frames, so nothing moves it out of range.
			monster.transform.position = tower + new Vector3(12.5f, 0, 0);
			Host.Frames(1);
		}
		// A second arrow, less what the monster healed since.
		Assert.InRange(monster.GetComponent<Healthbar>().value, 100 - 2 * (30 - 5), 60);
		// Place and Instantiate charge nothing here, so the 200 gone from 1000 is the tower
		// site's.
		Assert.Equal(800, sd.resources);
		Host.Wait(paid + 0.1f - Time.time);
		Assert.Equal(850, sd.resources);
		Assert.Contains("\"+50\"", Host.Show());
		ClickAt(farm.transform.position);
		ClickIcon("DestroyBuilding");
		// A third of the farm's 200 is 66.67, taken down to 66.
		Assert.Equal(850 + 66, sd.resources);
		Assert.True(farm == null);
		TestScene.NoErrors();
	}

	[Fact]
	public void QueueCountsRefundsAndRefusesWhenShort()
	{
		TestScene.Play();
		var sd = TestScene.Agent(1);
		ClickAt(sd.buildings[0].transform.position);
		// A right-click with nothing queued refunds nothing and changes no count.
		ClickIcon("Worker", 1);
		Assert.Equal(1000, sd.resources);
		Assert.Null(Count());
		ClickIcon("Worker");
		Host.Wait(5);
		ClickIcon("Worker", 1);
		Assert.Equal(1000, sd.resources);
		// Five seconds plus six passes the eleven a worker takes, so a worker would have appeared
		// had the cancel failed.
		Host.Wait(6);
		Assert.DoesNotContain(TestScene.All<Worker>(), w => w.team == 1);
		// Below the worker's 20, the click is refused: nothing is paid and nothing is queued.
		sd.resources = 10;
		ClickIcon("Worker");
		Assert.Equal(10, sd.resources);
		Assert.Null(Count());
		Assert.Contains("Insufficient resources", Host.Show());
	}

	[Fact]
	public void SiteDamageCarriesOverToTheBuilding()
	{
		TestScene.Play();
		var worker = TrainWorker();
		worker.toBuild = Resources.Load<GameObject>("Buildings/Farm");
		worker.SetBuildingSite(worker.transform.position + new Vector3(10, 0, 0));
		Host.Wait(5);
		var smoke = TestScene.All<Smoke>().Single(s => s.team == 1);
		// The site takes 120 of damage while the worker is inside.
		smoke.ReceiveDamage(120, worker.gameObject);
		// Steps up to 600 frames until the farm replaces the site, then one more frame.
		for (int i = 0; i < 600 && TestScene.All<Farm>().Length == 0; i++) Host.Frames(1);
		Host.Frames(1);
		// 500 less the 120 the site took; the first regeneration tick comes at once.
		Assert.InRange(TestScene.All<Farm>().Single().GetComponent<Healthbar>().value, 380, 381);
	}

	[Fact]
	public void OutlineStaysRedUntilItLeavesEveryBuilding()
	{
		TestScene.Play();
		var at = TestScene.Agent(1).buildings[0].transform.position + new Vector3(20, 0, 0);
		Place("Farm", at);
		// Farms 7 apart: the outline at 3.5 overlaps both, at 10 only the second, at 30 neither.
		Place("Farm", at + new Vector3(7, 0, 0));
		var outline = Object.Instantiate(Resources.Load<GameObject>("Buildings/Outlines/FarmOutline"), at + new Vector3(3.5f, 0, 0), Quaternion.identity);
		Host.Frames(2);
		Assert.False(outline.GetComponent<Outline>().Buildable());
		outline.transform.position = at + new Vector3(10, 0, 0);
		Host.Frames(1);
		Assert.False(outline.GetComponent<Outline>().Buildable());
		outline.transform.position = at + new Vector3(30, 0, 0);
		Host.Frames(1);
		Assert.True(outline.GetComponent<Outline>().Buildable());
		// The Color32 is converted to a Color, each channel divided by 255, before the exact
		// comparison.
		Assert.Equal((Color)new Color32(102, 255, 71, 98), outline.GetComponent<Renderer>().material.color);
	}
}
