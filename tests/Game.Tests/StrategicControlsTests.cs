/*
 * Plays the strategic view with the mouse and keys. Clicks and drag boxes select units and fill
 * the three-by-three command menu, and right clicks send the selection to a point or set it on an
 * enemy. The screen edges, wheel, keys and minimap move the camera, which is kept over the
 * terrain. Helpers turn menu tiles, world points and minimap points into clicks, read back what
 * OnGUI drew on a tile, and train a warrior and an archer through the menu. GUI rows count from
 * the top, so several helpers subtract from Screen.height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StrategicControlsTests
{
	static PlayerStratControls Psc => TestScene.Agent(1).GetComponent<PlayerStratControls>();

	/// <summary>The screen point of command menu tile i (0..8), row by row from the top left.</summary>
	static Vector2 Tile(int i) => new Vector2(Psc.menuX + (i % 3 + 0.5f) * Psc.mapOutlineWidth / 3,
		Screen.height - (Psc.menuY + (i / 3 + 0.5f) * Psc.mapOutlineHeight / 3));

	/// <summary>
	/// For example, tile 4 has column 1 and row 1, so its centre lies half a menu width right of
	/// menuX and half a menu height down from menuY.
	/// </summary>
	static void ClickTile(int i) => Host.Click(0, Tile(i).x, Tile(i).y);

	static void ClickOn(GameObject go, int button = 0)
	{
		var p = TestScene.Screen(go.transform.position);
		Host.Click(button, p.x, p.y);
	}

	/// <summary>What OnGUI drew on tile i: the icon's texture name and the counter, or null.</summary>
	static string Drawn(string kind, int i) => GUI.Drawn.FirstOrDefault(d => d.kind == kind && Mathf.Abs(d.rect.center.x - Tile(i).x)
		< Psc.mapOutlineWidth / 6 && Mathf.Abs(Screen.height - d.rect.center.y - Tile(i).y) < Psc.mapOutlineHeight / 6).text;

	/// <summary>
	/// A unit counts as selected when its PlayerControls is marked.
	/// </summary>
	static GameObject[] Selected() => TestScene.Agent(1).units.Where(u => u.GetComponent<PlayerControls>().marked).ToArray();

	/// <summary>A warrior and an archer trained as the player does it, through the command menu.</summary>
	static GameObject[] Fighters()
	{
		TestScene.Play();
		Host.Click(0, 960, 540); // the Base
		ClickTile(0); // Worker
		// The wait covers the worker's training before the worker is clicked.
		Host.Wait(11);
		ClickOn(TestScene.Agent(1).units[0]);
		ClickTile(1); // Barracks
		// The mouse moves to the placement spot before the click that puts the Barracks there.
		Host.Command("mouse 700 600");
		Host.Click(0, 700, 600);
		// The wait covers the Barracks' construction, after which it is clicked at the same spot.
		Host.Wait(40);
		Host.Click(0, 700, 600); // the Barracks
		ClickTile(0); // Warrior
		ClickTile(1); // Archer
		Host.Wait(26);
		// Units without a Worker component are the two fighters just trained.
		var fighters = TestScene.Agent(1).units.Where(u => u.GetComponent<Worker>() == null).ToArray();
		Assert.Equal(2, fighters.Length);
		return fighters;
	}

	/// <summary>Moves the camera with a click on the minimap (turned by 180°) so that it looks at world.</summary>
	static void LookAt(Vector3 world)
	{
		// The minimap is turned by 180°, so world x = half maps to mapX and world x = -half maps
		// to the far edge. The 40 taken off z matches EdgesWheelKeysAndMinimapMoveTheCamera, where
		// looking at z 100 leaves the camera near z 60.
		float half = OpeningScene.TerrainSize / 2;
		float x = Psc.mapX + (half - world.x) / OpeningScene.TerrainSize * Psc.mapOutlineWidth;
		float y = Psc.mapY + (world.z - 40 + half) / OpeningScene.TerrainSize * Psc.mapOutlineHeight;
		Host.Click(0, x, Screen.height - y);
	}

	/// <summary>
	/// Instantiate appends "(Clone)" to a copy's name, so this finds a spawned marker among the
	/// scene's root objects.
	/// </summary>
	static bool Mark(string name) => Engine.Roots().Any(g => g.name == name + "(Clone)");

	[Fact]
	public void ClicksAndDragsSelectAndFillTheCommandMenu()
	{
		var fighters = Fighters();
		// The Base is near the screen centre at the start, so this click selects it.
		Host.Click(0, 960, 540);
		Assert.Equal("Worker", Drawn("texture", 0));
		Assert.Equal("DestroyBuilding", Drawn("texture", 8));
		Host.Command("mouse " + Tile(0).x + " " + Tile(0).y);
		Assert.Contains(GUI.Drawn, d => d.kind == "box" && d.text.StartsWith("Worker\n\nA unit capable of\ncreating"));
		Host.Click(0, 960, 300); // empty terrain
		Assert.Null(Drawn("texture", 0));

		ClickOn(fighters[0]);
		Assert.Equal(new[] { fighters[0] }, Selected());
		Assert.True(fighters[0].transform.Find("Highlight").gameObject.activeSelf);
		// A selected fighter shows its HealthPotion with a count of 1.
		Assert.Equal("HealthPotion", Drawn("texture", 0));
		Assert.Equal("1", Drawn("label", 0));
		var p = TestScene.Screen(fighters[0].transform.position);
		Host.Drag(p.x - 60, p.y - 60, p.x + 60, p.y + 60);
		Assert.Equal(2, Selected().Length);
		// With two units selected, the menu draws no icons.
		Assert.DoesNotContain(GUI.Drawn, d => d.kind == "texture");

		var worker = TestScene.Agent(1).units.First(u => u.GetComponent<Worker>() != null);
		var w = TestScene.Screen(worker.transform.position); // behind the Barracks: boxed alone
		Host.Drag(w.x + 50, w.y + 50, w.x - 20, w.y - 20);
		// The Base costs more than is left, so it is refused and the resources stay as they are.
		ClickTile(0); // Base, costing more than is left
		Assert.Contains("text Notifications \"Insufficient resources\"", Host.Show());
		Assert.Contains("Resources:\\n" + TestScene.Agent(1).resources, Host.Show());
		Host.Wait(1.1f);
		// The notification is gone after 1.1 seconds.
		Assert.DoesNotContain("Insufficient resources", Host.Show());
		// Pressed on the minimap and released on the terrain: the camera moves, the selection stays.
		Host.Drag(Psc.mapX + Psc.mapOutlineWidth / 2, Screen.height - Psc.mapY - Psc.mapOutlineHeight / 2, 960, 540);
		Assert.Equal(new[] { worker }, Selected());
		TestScene.NoErrors();
	}

	[Fact]
	public void RightClicksSendTheSelectionOrSetItOnAnEnemy()
	{
		var fighters = Fighters();
		var p = TestScene.Screen(fighters[0].transform.position);
		Host.Drag(p.x - 60, p.y - 60, p.x + 60, p.y + 60);
		var ground = new Vector3(-150, 0, -120);
		var g = TestScene.Screen(ground);
		Host.Click(1, g.x, g.y);
		// A right click on the ground spawns a green marker, which is gone within 8 seconds.
		Assert.True(Mark("GreenMapClick"));
		Host.Wait(8);
		Assert.False(Mark("GreenMapClick"));
		Assert.All(fighters, f => Assert.InRange(Vector3.Distance(f.transform.position, ground), 0, 3));

		var monster = TestScene.All<Monster>().First();
		LookAt(monster.transform.position);
		// A click on the minimap moves the camera and keeps the selection.
		Assert.Equal(2, Selected().Length);
		// A right click on an enemy spawns a red marker instead.
		ClickOn(monster.gameObject, 1);
		Assert.True(Mark("RedMapClick"));
		// Engaged from beyond their flee range, they walk to it.
		Assert.All(fighters, f => Assert.InRange(Vector3.Distance(f.GetComponent<UnityEngine.AI.NavMeshAgent>().destination, monster.transform.position), 0, 1));

		ClickOn(monster.gameObject);
		// A left click on a monster clears the selection.
		Assert.Empty(Selected());
		var enemyBase = TestScene.Agent(2).buildings[0];
		LookAt(enemyBase.transform.position);
		ClickOn(enemyBase);
		Assert.Null(Psc.selectedBuilding);
		// The enemy base cannot be selected, so the menu stays empty.
		Assert.Null(Drawn("texture", 8));
		TestScene.NoErrors();
	}

	[Fact]
	public void EdgesWheelKeysAndMinimapMoveTheCamera()
	{
		TestScene.Play();
		var cam = GameMaster.strategicCamera.transform;
		var start = cam.position;
		Host.Command("mouse 5 540");
		Host.Wait(1);
		// One second at the left edge moves the camera more than 30 units along -x; the right edge
		// then brings it back.
		Assert.True(cam.position.x < start.x - 30);
		Host.Command("mouse 1915 540");
		Host.Wait(1);
		Assert.InRange(cam.position.x, start.x - 2, start.x + 2);
		Host.Command("mouse 960 1075");
		Host.Wait(1);
		Assert.True(cam.position.z > start.z + 30);
		Host.Command("mouse 960 5");
		Host.Wait(1);
		Assert.InRange(cam.position.z, start.z - 2, start.z + 2);
		Host.Command("mouse 960 540");
		Host.Command("scroll 10");
		// A scroll of 10 lowers the camera by 7.0 to 7.2 units.
		Assert.InRange(cam.position.y, start.y - 7.2f, start.y - 7f);
		Host.Key("R+RightArrow", 0.4f);
		Assert.InRange(cam.eulerAngles.y, 60, 120);
		Host.Key("R+UpArrow", 0.1f);
		Assert.InRange(cam.eulerAngles.x, 15, 35);
		LookAt(new Vector3(100, 0, 100));
		Assert.InRange(cam.position.x, 98, 102);
		// Looking at (100, 0, 100) leaves the camera about 40 units short of the target along z.
		Assert.InRange(cam.position.z, 58, 62);
		TestScene.NoErrors();
	}

	[Fact]
	public void BoxesDraggedUpOrLeftSelectWhatTheyCover()
	{
		var fighters = Fighters();
		var p = TestScene.Screen(fighters[0].transform.position);
		Host.Drag(p.x + 60, p.y - 60, p.x - 60, p.y + 60); // up and left
		Assert.Equal(2, Selected().Length);
		Host.Drag(p.x + 60, p.y + 60, p.x - 60, p.y - 60); // left and down
		Assert.Equal(2, Selected().Length);
		Host.Drag(p.x - 60, p.y - 60, p.x + 60, p.y + 60); // right and up
		Assert.Equal(2, Selected().Length);
		// A box of the same size moved 100 pixels to the right covers neither fighter.
		Host.Drag(p.x + 160, p.y - 60, p.x + 40, p.y + 60); // up and left, right of them
		Assert.Empty(Selected());
	}

	/// <summary>
	/// A bare IIcon lets CreateDescr be called without a game object.
	/// </summary>
	class Icon : IIcon
	{
		public string entityName { get; set; }
		public Texture2D icon { get; set; }
		public string description { get; set; }
		public int count { get; set; }
		public GameObject owner { get; set; }
		public void Click(bool button) { }
	}

	[Fact]
	public void CreateDescrWrapsAtWordEndsKeepsBreaksAndCutsLongWords()
	{
		var icon = new Icon { entityName = "Name", description = "one two three four five six seven\n\nCost: 5 abcdefghijklmnopqrstuvwxyz0123" };
		// With width 25, "one two three four five" has 23 characters and adding " six" would make
		// 27, so the line breaks there. The blank line is kept. The 30-character word cannot fit
		// after "Cost: 5", so it starts its own line and is cut after 25 characters, leaving
		// "z0123".
		Assert.Equal("Name\n\none two three four five\nsix seven\n\nCost: 5\nabcdefghijklmnopqrstuvwxy\nz0123", new Player().CreateDescr(icon, 25));
	}

	[Fact]
	public void CameraStepsOffTheTerrainAreUndone()
	{
		TestScene.Play();
		var cam = GameMaster.strategicCamera.transform;
		Host.Command("mouse 5 540");
		Host.Wait(5);
		Host.Command("mouse 960 5");
		Host.Wait(5);
		Assert.InRange(cam.position.x, -249.99f, -248);
		// Held at the left and bottom edges, the camera stops between -249.99 and -248 on both
		// axes.
		Assert.InRange(cam.position.z, -249.99f, -248);
		Host.Command("mouse 960 540");
		var before = cam.position;
		Host.Command("scroll -50"); // back off the terrain
		Host.Command("scroll 60"); // down through the ground
		// Each scroll step that would leave the terrain is undone, so the camera ends within 0.01
		// of where it was.
		Assert.InRange(Vector3.Distance(before, cam.position), 0, 0.01f);
		Assert.True(GameMaster.CameraOnTerrain());
	}
}
