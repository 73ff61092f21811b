/*
 * Builds in code the starting scene for the host, in place of a scene file. It places a 500 by 500
 * terrain centred on the origin and the main and minimap cameras. It then builds a GameMaster
 * object whose children are four menus of buttons (one also holds a volume slider) and four named
 * starting points. The GameMaster component is added last and its object is returned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the opening scene, which Unity would load from the scene file: the terrain, the
/// strategic and minimap cameras, and the GameMaster with its menus and starting points.
/// </summary>
public static class OpeningScene
{
	public const float TerrainSize = 500f;

	public static GameObject Build()
	{
		Engine.Reset();
		// NameToLayer returns -1 for a layer name that is not defined, so the "Terrain" layer must
		// exist.
		var terrain = new GameObject("Terrain") { tag = "Terrain", layer = LayerMask.NameToLayer("Terrain") };
		// Centred on the origin in x, as PlayerStratControls.MinimapToWorld mirrors x.
		terrain.transform.position = new Vector3(-TerrainSize / 2, 0, -TerrainSize / 2);
		// With the position above, a 500 by 500 terrain covers x and z from -250 to 250, so all
		// four starting points lie inside it.
		terrain.AddComponent<Terrain>().terrainData.size = new Vector3(TerrainSize, 50, TerrainSize);
		terrain.AddComponent<TerrainCollider>();

		var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
		mainCamera.AddComponent<Camera>();
		// At 40 up and 40 back, pitched 45 degrees down, the view centre meets the ground at the
		// origin: forward is (0, -0.71, 0.71), so y drops 40 just as z reaches 0.
		mainCamera.transform.position = new Vector3(0, 40, -40);
		mainCamera.transform.rotation = Quaternion.Euler(45, 0, 0);
		// Passing false keeps the child's local values, so the light sits exactly on the camera
		// and moves with it.
		new GameObject("MinimapLight").transform.SetParent(mainCamera.transform, false);

		var minimapCamera = new GameObject("Minimap Camera");
		minimapCamera.AddComponent<Camera>();
		minimapCamera.transform.position = new Vector3(0, 300, 0);
		// Pitch 90 looks straight down; the 180 yaw then turns the view so screen right is world
		// -x and screen up is world -z.
		minimapCamera.transform.rotation = Quaternion.Euler(90, 180, 0);

		var master = new GameObject("GameMaster");
		Menu(master, "MainMenu", Button(), Button(), Button());
		var volume = new GameObject("Volume", typeof(RectTransform), typeof(Slider));
		volume.GetComponent<Slider>().value = 1;
		Menu(master, "Settings", Button(), volume);
		Menu(master, "PauseMenu", Button(), Button(), Button());
		Menu(master, "GameOverMenu", Button("PlayAgainButton"), Button("SettingsButton"), Button("QuitButton"));
		Point(master, "PlayerStartingPoint", -150, -150);
		Point(master, "EnemyStartingPoint", 150, 150);
		Point(master, "MonsterStartingPoint1", -100, 100);
		Point(master, "MonsterStartingPoint2", 100, -100);
		master.AddComponent<GameMaster>();
		return master;
	}

	static GameObject Button(string name = "Button")
	{
		var button = new GameObject(name, typeof(RectTransform), typeof(Button));
		// Host.Button finds buttons by this child's Text, so each button needs one.
		new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(button.transform, false);
		return button;
	}

	static void Menu(GameObject master, string name, params GameObject[] children)
	{
		var menu = new GameObject(name, typeof(RectTransform));
		menu.transform.SetParent(master.transform, false);
		foreach (var child in children) child.transform.SetParent(menu.transform, false);
	}

	static void Point(GameObject master, string name, float x, float z)
	{
		var point = new GameObject(name);
		point.transform.SetParent(master.transform, false);
		point.transform.position = new Vector3(x, 0, z);
	}
}
