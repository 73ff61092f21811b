/*
 * Runs the match lifecycle and the menus, and offers static camera and terrain helpers to the rest
 * of the game. Start finds the strategic camera, places the four starting points on the terrain
 * and records every root object then in the scene as an exception. Play spawns two agents and two
 * groups of monsters. Update syncs music volume to the slider, toggles pause on Escape and ends
 * the game once GameOver finds at most one team alive. PlayAgain destroys every root object not in
 * the exceptions and calls Play again. Pause and game over both set Time.timeScale to 0, which is
 * what Paused reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameMaster : MonoBehaviour 
{
	/// <summary>
	/// These static fields are set in Start and read by the static helpers below, so those helpers
	/// work only after Start has run.
	/// </summary>
	public static Terrain terrain;
	public static GameObject strategicCamera;
	public static GameObject currentCamera;
	private static Quaternion defaultCameraRotation;

	// Menus
	private GameObject mainMenu;
	private GameObject settings;
	private GameObject pauseMenu;
	private GameObject gameOverMenu;
	
	private Transform playerStartingPoint;
	private Transform enemyStartingPoint;
	private Transform monsterStartingPoint1;
	private Transform monsterStartingPoint2;

	// Booleans
	private bool playing;
	private bool gameOver;
	
	// Buttons for different purposes
	private Button playButton;
	private Button settingsButton;
	private Button quitButton;
	private Button returnButton;
	private Button continueButton;
	private Button settingsButton2;
	private Button quitButton2;
	private Button playAgainButton;
	private Button settingsButton3;
	private Button quitButton3;
	private Slider volume;

	private Transform music;

	private List <StrategicData> agents;
	private List <GameObject> exceptions;

	private bool cursorVisibility;

	private void Start() 
	{
		terrain = FindObjectOfType <Terrain>();
		Camera[] cameras = FindObjectsOfType <Camera>();
		// Takes the first camera if it is tagged MainCamera, otherwise the second, whose tag is
		// not checked; at least two cameras must exist when the first is untagged.
		strategicCamera = cameras [0].tag == "MainCamera" ? cameras [0].gameObject : cameras [1].gameObject;
		currentCamera = strategicCamera;
		InitializeMenus ();
		InitializeStartingPoints ();
		playing  = false;
		gameOver = false;
		InitializeButtons ();
		// Child 1 of the settings menu is the volume slider; child 0 is the return button bound in
		// InitializeButtons.
		volume = settings.transform.GetChild(1).GetComponent <Slider>();
		music = Instantiate (Resources.Load <Transform> ("OtherPrefabs/Music"), transform.position, Quaternion.identity);
		
		agents = new List <StrategicData>();
		// The music object instantiated above is a root object, so it is recorded too; anything
		// Play spawns later is not, and PlayAgain destroys it.
		InitializeExceptions ();
		defaultCameraRotation = strategicCamera.transform.rotation;
	}

	private void Update()
    {
		music.GetComponent <AudioSource>().volume = volume.value;
		if (Input.GetKeyDown (KeyCode.Escape))
        {
			// When time is running, Escape pauses, but Pause acts only during play. When already
			// paused, Escape resumes only during play, so on the game-over screen it does nothing.
			if (!Paused ())
            {
				Pause ();
            }
			else if (playing)
            {
				Continue ();
            }
        }

		// playing is cleared at once so the game-over menu is opened only on the first frame the
		// check passes.
		if (playing && GameOver ())
        {
			playing = false;
			gameOver = true;
			Time.timeScale = 0;
			gameOverMenu.SetActive (true);
        }
    }

	private void InitializeMenus()
    {
		mainMenu = transform.Find ("MainMenu").gameObject;
		settings = transform.Find ("Settings").gameObject;
		settings.SetActive (false);
		pauseMenu = transform.Find ("PauseMenu").gameObject;
		pauseMenu.SetActive (false);
		gameOverMenu = transform.Find ("GameOverMenu").gameObject;
		gameOverMenu.SetActive (false);
    }

	private void InitializeStartingPoints ()
    {
		playerStartingPoint = transform.Find ("PlayerStartingPoint");
		playerStartingPoint.position = OnTopOfTerrain (playerStartingPoint.position);
		enemyStartingPoint = transform.Find ("EnemyStartingPoint");
		enemyStartingPoint.position = OnTopOfTerrain (enemyStartingPoint.position);
		monsterStartingPoint1 = transform.Find ("MonsterStartingPoint1");
		monsterStartingPoint1.position = OnTopOfTerrain (monsterStartingPoint1.position);
		monsterStartingPoint2 = transform.Find ("MonsterStartingPoint2");
		monsterStartingPoint2.position = OnTopOfTerrain (monsterStartingPoint2.position);
	}

	private void InitializeButtons ()
    {
		// Buttons in the main and pause menus are found by child order, those in the game-over
		// menu by name.
		playButton = mainMenu.transform.GetChild(0).GetComponent <Button>();
		SetButtonTextParameters (playButton, "Play");
		playButton.onClick.AddListener (Play);
		settingsButton = mainMenu.transform.GetChild(1).GetComponent <Button>();
		SetButtonTextParameters (settingsButton, "Settings");
		settingsButton.onClick.AddListener (GoToSettings);
		quitButton = mainMenu.transform.GetChild(2).GetComponent <Button>();
		SetButtonTextParameters (quitButton, "Quit");
		quitButton.onClick.AddListener (Quit);
		returnButton = settings.transform.GetChild(0).GetComponent <Button>();
		SetButtonTextParameters (returnButton, "Return");
		returnButton.onClick.AddListener (Return);
		continueButton = pauseMenu.transform.GetChild(0).GetComponent <Button>();
		SetButtonTextParameters (continueButton, "Continue");
		continueButton.onClick.AddListener (Continue);
		settingsButton2 = pauseMenu.transform.GetChild(1).GetComponent <Button> ();
		SetButtonTextParameters (settingsButton2, "Settings");
		settingsButton2.onClick.AddListener (GoToSettings);
		quitButton2 = pauseMenu.transform.GetChild(2).GetComponent <Button>();
		SetButtonTextParameters (quitButton2, "Quit");
		quitButton2.onClick.AddListener (Quit);
		playAgainButton = gameOverMenu.transform.Find ("PlayAgainButton").GetComponent<Button>();
		SetButtonTextParameters (playAgainButton, "Play Again");
		playAgainButton.onClick.AddListener (PlayAgain);
		settingsButton3 = gameOverMenu.transform.Find ("SettingsButton").GetComponent<Button> ();
		SetButtonTextParameters (settingsButton3, "Settings");
		settingsButton3.onClick.AddListener (GoToSettings);
		quitButton3 = gameOverMenu.transform.Find ("QuitButton").GetComponent<Button> ();
		SetButtonTextParameters (quitButton3, "Quit");
		quitButton3.onClick.AddListener (Quit);
	}

	private void SetButtonTextParameters (Button b, string name)
    {
		b.GetComponentInChildren  <Text>().text = name;
		b.GetComponentInChildren  <Text>().fontSize = 40;
		b.GetComponentInChildren  <Text>().color = Color.white;
	}

	private void InitializeExceptions ()
    {
		exceptions = new List <GameObject> ();
		List <GameObject> allObjects = new List <GameObject> ();
		SceneManager.GetActiveScene().GetRootGameObjects (allObjects);
		allObjects.ForEach (x => exceptions.Add (x));
	}

	private void Play ()
	{
		if (!playing)
		{
			// The player-controlled agent is on team 1 and the AI agent on team 2, each with its
			// own agent number.
			CreateAgent (true, 1, 1, Color.blue, playerStartingPoint);
			CreateAgent (false, 2, 2, Color.red, enemyStartingPoint);
			MakeMonsters (monsterStartingPoint1.position, 5);
			MakeMonsters (monsterStartingPoint2.position, 5);
			mainMenu.SetActive (false);
			playing = true;
		}
	}

	private void GoToSettings ()
	{
		settings.SetActive (true);
		pauseMenu.SetActive (false);
		mainMenu.SetActive (false);
		gameOverMenu.SetActive (false);
	}

	private void Quit ()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Settings can be opened from the main, pause or game-over menu, so Return reopens the pause
	/// menu during play, otherwise the game-over or main menu depending on gameOver.
	/// </summary>
	private void Return () {
		if (!playing)
		{
			if (gameOver)
            {
				gameOverMenu.SetActive (true);
            }
			else
            {
				mainMenu.SetActive (true);
            }
			
		}
		else 
		{
			pauseMenu.SetActive (true);
		}
		
		settings.SetActive (false);
		
	}

	private void Continue () 
	{
		settings.SetActive (false);
		pauseMenu.SetActive (false);
		// Restores the cursor state that Pause saved before forcing the cursor visible.
		Time.timeScale = 1;
		Cursor.visible = cursorVisibility;
	}

	private void PlayAgain ()
    {
		// A unit played in third person hands the camera and MinimapLight back before it goes.
		foreach (PlayerControls pc in FindObjectsOfType <PlayerControls> ())
			if (pc.ThirdPersonMode ())
				pc.StrategicCamSwitch (false);
		List <GameObject> allObjects = new List <GameObject> ();
		SceneManager.GetActiveScene().GetRootGameObjects (allObjects);
		// Everything spawned at the root since Start is destroyed; the objects recorded in
		// InitializeExceptions stay.
		foreach (GameObject go in allObjects)
        {
			if (!exceptions.Contains (go))
            {
				Destroy (go);
            }
        }
		agents.Clear ();
		gameOverMenu.SetActive (false);
		// Game over left timeScale at 0, so time must be restarted before the new match.
		Time.timeScale = 1;
		Play ();
    }
	 
	private void CreateAgent (bool playerOrAI, int team, int player, Color c, Transform startingPoint)
	{
		// Create the core controller
		GameObject agent = Instantiate (Resources.Load <GameObject> ("OtherPrefabs/CoreController"), startingPoint);
		// Spawned under the starting point to take its position, then detached to be a root
		// object, which PlayAgain relies on to remove it.
		agent.transform.parent = null;
		agent.GetComponent <StrategicData>().agent = player;
		agent.GetComponent <StrategicData>().team = team;
		agent.GetComponent <StrategicData>().color = c;
		agent.GetComponent <PlayerOrAISetup>().SetPlayerOrAI (playerOrAI);
		agents.Add (agent.GetComponent <StrategicData>());
		
	}

	private void MakeMonsters (Vector3 startingPoint, int amount)
    {
		float x,z;
		GameObject toCopy = Resources.Load <GameObject> ("Units/Monster");
		// Each monster lands within 5 units on x and z of the point, at the point's height: a
		// point at (10, 0, 20) gives x in 5 to 15 and z in 15 to 25.
		for (int i = 0; i < amount; i++)
        {
			x = Random.Range (-5.0f, 5.0f) + startingPoint.x;
			z = Random.Range (-5.0f, 5.0f) + startingPoint.z;
			Instantiate (toCopy, new Vector3 (x, startingPoint.y, z), Quaternion.identity).GetComponent <Monster> ().startingPoint = startingPoint;
        }
    }

	/// <summary>
	/// Records the team of the first living agent and returns false as soon as a living agent of
	/// another team turns up. If every agent is dead, or the living ones share a team, it returns
	/// true: team 1 alive and team 2 dead gives true.
	/// </summary>
	private bool GameOver ()
    {
		int team = -1;
		foreach (StrategicData sc in agents)
		{
			if (team == -1)
            {
				if (!CheckIfDead (sc))
                {
					team = sc.team;
                }
            }
			else if (!CheckIfDead (sc) && team != sc.team)
            {
				return false;
            }
		}
		return true;
    }

	private bool CheckIfDead(StrategicData sc)
    {
		// An agent that is not yet AllSetUp never counts as dead, so an agent with no units or
		// buildings at the very start does not end the game.
		if (sc.AllSetUp () && sc.units.Count == 0 && sc.buildings.Count == 0)
        {
			return true;
        }
		return false;
    }

	private void Pause ()
    {
		if (playing)
        {
			Time.timeScale = 0;
			pauseMenu.SetActive (true);
			cursorVisibility = Cursor.visible;
			Cursor.visible = true;
        }
    }

	// Check if camera is on terrain (to quit strategic interface)
	public static bool CameraOnTerrain ()
	{
		Vector3 cameraPos = strategicCamera.transform.position;
		Vector3 terrainPos = terrain.transform.position;
		Vector3 terrainSize = terrain.terrainData.size;
		// The camera must be strictly inside the terrain's x and z bounds and at least 3 units up
		// in absolute height, not height above the terrain.
		if (cameraPos.x > terrainPos.x && cameraPos.x < terrainPos.x + terrainSize.x && cameraPos.z > terrainPos.z && cameraPos.z < terrainPos.z + terrainSize.z && cameraPos.y >= 3.0f) 
		{
			return true;
		}
		
		return false;
	}

	public static void PointStrategicCameraTowards (Transform target)
	{
		float newX, newZ, hypotenuse, adjacentSide;
		// Cos takes radians while eulerAngles.x is in degrees, so this line converts as the two
		// below do.
		hypotenuse = strategicCamera.transform.position.y / Mathf.Cos(Mathf.Deg2Rad * strategicCamera.transform.rotation.eulerAngles.x);
		// hypotenuse is the distance along the pitch down to the plane y 0, and adjacentSide its
		// horizontal length: at height 10 and pitch 60 degrees, hypotenuse is 20 and adjacentSide
		// about 17.3.
		adjacentSide = Mathf.Sqrt(Mathf.Pow(hypotenuse, 2) - Mathf.Pow(strategicCamera.transform.position.y, 2));
		// Moves the camera in the ground plane so that, along its yaw, it sits adjacentSide behind
		// the target.
		newX = target.position.x - Mathf.Sin (Mathf.Deg2Rad * strategicCamera.transform.rotation.eulerAngles.y) * adjacentSide;
		newZ = target.position.z - Mathf.Cos (Mathf.Deg2Rad * strategicCamera.transform.rotation.eulerAngles.y) * adjacentSide;
		// Only x and z change; height and rotation stay as they were.
		strategicCamera.transform.position = new Vector3(newX, strategicCamera.transform.position.y, newZ);
	}

	public static void ResetStrategicCameraRotation ()
    {
		strategicCamera.transform.rotation = defaultCameraRotation;
    }

	// Check if game is paused
	public static bool Paused ()
	{
		// Any timeScale of 0 counts as paused, including the game-over state.
		return Time.timeScale == 0;
	}
	
	// Combine original colour and agent's colour to reflect ownership
	public static Color GetNewColor (Color original, Color newCol)
	{
		// Weighted two to one toward the original: red (1,0,0) with blue (0,0,1) gives about
		// (0.67, 0, 0.33).
		return new Color ((2*original.r + newCol.r)/3, (2*original.g + newCol.g)/3, (2*original.b + newCol.b)/3, original.a);
	}

	// Get position at the top of the terrain
	public static Vector3 OnTopOfTerrain(Vector3 pos)
	{
		// Only y changes, to the terrain height sampled at x and z.
		return new Vector3 (pos.x, terrain.SampleHeight (pos), pos.z);
	}
}
