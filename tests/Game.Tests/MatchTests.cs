using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 3: a match from Play to game over, the menus, pause and Play Again.</summary>
public class MatchTests
{
	static GameObject Menu(string name) => Object.FindObjectOfType<GameMaster>().transform.Find(name).gameObject;

	static float Volume() => TestScene.All<AudioSource>().Single().volume;

	static Vector3[] Positions() => TestScene.All<Monster>().Select(m => m.transform.position).ToArray();

	/// <summary>Selects the player's base and clicks its Destroy Building icon, the last of the 3x3 menu.</summary>
	static void DestroyOwnBase()
	{
		var onScreen = TestScene.Screen(TestScene.Agent(1).buildings[0].transform.position);
		Host.Click(0, onScreen.x, onScreen.y);
		var icon = GUI.Drawn.Single(d => d.text == "DestroyBuilding").rect;
		Host.Click(0, icon.center.x, Screen.height - icon.center.y);
	}

	static void AssertGameOver()
	{
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("menu GameOverMenu: [Play Again] [Settings] [Quit]", Host.Show());
	}

	/// <summary>Clicks the Play button from inside a frame, as Unity's event system does in its Update.</summary>
	class EventSystem : MonoBehaviour
	{
		void Update()
		{
			var play = Menu("MainMenu").GetComponentsInChildren<Button>().First();
			if (play.gameObject.activeInHierarchy) play.onClick.Invoke();
		}
	}

	[Fact]
	public void PlayClickedTwiceStartsOneMatch()
	{
		TestScene.Open();
		var play = Menu("MainMenu").GetComponentsInChildren<Button>().First();
		play.onClick.Invoke();
		play.onClick.Invoke();
		Host.Wait(1);
		Assert.False(Menu("MainMenu").activeSelf);
		Assert.Equal(new[] { 1, 2 }, TestScene.All<StrategicData>().Select(s => s.team).OrderBy(t => t));
		Assert.Contains("Resources:\\n1000", Host.Show());
		Assert.Equal(2, TestScene.All<Base>().Length);
		Assert.Equal(10, TestScene.All<Monster>().Length);
		TestScene.NoErrors();
	}

	[Fact]
	public void SettingsSetsTheVolumeAndEscapePausesTheMatch()
	{
		TestScene.Open();
		Host.Button("Settings");
		Host.Command("slider 0.3");
		Assert.Equal(0.3f, Volume());
		Host.Button("Return");
		Assert.Contains("menu MainMenu:", Host.Show());
		Host.Button("Play");
		Host.Wait(2);
		Host.Key("Escape", 0);
		var time = Time.time;
		var positions = Positions();
		Host.Wait(3);
		Assert.Equal(time, Time.time);
		Assert.Equal(positions, Positions());
		Host.Button("Settings");
		Host.Command("slider 0.6");
		Assert.Equal(0.6f, Volume());
		Host.Button("Return");
		Assert.Contains("menu PauseMenu: [Continue] [Settings] [Quit]", Host.Show());
		Host.Button("Continue");
		Host.Wait(3);
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(positions, Positions());
		Assert.DoesNotContain("menu ", Host.Show());
		Host.Key("Escape", 0);
		Host.Button("Quit");
		Assert.True(Engine.QuitRequested);
		TestScene.NoErrors();
	}

	[Fact]
	public void GameOverThenPlayAgainEndsWhicheverSideWins()
	{
		TestScene.Play();
		DestroyOwnBase();
		AssertGameOver();
		Host.Key("Escape", 0);
		AssertGameOver();
		Host.Button("Settings");
		Host.Command("slider 0.2");
		Assert.Equal(0.2f, Volume());
		Host.Button("Return");
		AssertGameOver();

		Host.Button("Play Again");
		Host.Wait(1);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("menu ", Host.Show());
		Assert.Equal(2, TestScene.All<StrategicData>().Length);
		Assert.Equal(10, TestScene.All<Monster>().Length);
		Assert.NotNull(Object.FindObjectOfType<GameMaster>());
		Assert.NotNull(Object.FindObjectOfType<Terrain>());
		Assert.Equal(0.2f, Volume());
		// This time the player wins, with a warrior played in third person: the enemy's base falls to damage.
		var warrior = TestScene.Spawn("Warrior", -130, -150);
		TestScene.Tab(warrior);
		Assert.True(warrior.GetComponent<PlayerControls>().ThirdPersonMode());
		var enemyBase = TestScene.Agent(2).buildings[0];
		enemyBase.GetComponent<Healthbar>().Subtract(enemyBase.GetComponent<Healthbar>().value);
		Host.Wait(1);
		AssertGameOver();
		Host.Button("Play Again");
		Host.Wait(1);
		// The new match starts in the strategic view, and a click on the terrain logs nothing.
		Assert.Same(GameMaster.strategicCamera, Camera.main.gameObject);
		Assert.NotNull(GameMaster.strategicCamera.transform.Find("MinimapLight"));
		Host.Click(0, 960, 800);
		TestScene.NoErrors();
		DestroyOwnBase();
		AssertGameOver();
		TestScene.NoErrors();
	}

	[Fact]
	public void GameOverWaitsForSetUpAndEndsWhenNoSideIsLeft()
	{
		// Clicked during a frame, the agents exist before their Start: not set up, so not dead.
		TestScene.Open();
		Object.FindObjectOfType<Terrain>().gameObject.AddComponent<EventSystem>();
		Host.Frames(2);
		Assert.False(Menu("MainMenu").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Menu("GameOverMenu").activeSelf);
		TestScene.NoErrors();

		// Both sides gone in the same frame: no agent alive also ends the match.
		TestScene.Play();
		foreach (var s in TestScene.All<StrategicData>()) s.buildings[0].GetComponent<Building>().Terminate();
		Host.Frames(1);
		AssertGameOver();
		TestScene.NoErrors();
	}
}
