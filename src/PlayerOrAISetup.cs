/*
 * Switches an object between human and computer control. A true flag enables every Player in it
 * and its children and disables every AI; false does the reverse. The flag is kept for PlayerOrAI.
 */
using UnityEngine;

public class PlayerOrAISetup : MonoBehaviour
{
	bool playerOrAI;

	public void SetPlayerOrAI(bool flag)
	{
		this.playerOrAI = flag;
		var players = GetComponentsInChildren<Player>();
		foreach (var player in players)
		{
			player.enabled = flag;
		}
		var ais = GetComponentsInChildren<AI>();
		foreach (var ai in ais)
		{
			ai.enabled = !flag;
		}
	}

	public bool PlayerOrAI()
	{
		return playerOrAI;
	}
}
