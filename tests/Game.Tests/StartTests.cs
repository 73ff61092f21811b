/*
 * Starts a match from the opening scene and checks the starting resources, the two agents, the ten
 * monsters, and the player base at (-150, 0, -150) drawn near the middle of a 1920 by 1080 screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayStartsAMatchFromTheOpeningScene()
	{
		TestScene.Play();
		var show = Host.Show();
		Assert.Contains("Resources:\\n1000", show);
		Assert.Equal(2, TestScene.All<StrategicData>().Length);
		Assert.Equal(10, TestScene.All<Monster>().Length);
		var playerBase = TestScene.Agent(1).buildings[0].transform.position;
		Assert.Equal(new Vector3(-150, 0, -150), playerBase);
		var onScreen = TestScene.Screen(playerBase);
		Assert.InRange(onScreen.x, 950, 970);
		Assert.InRange(onScreen.y, 530, 550);
		TestScene.NoErrors();
	}
}
