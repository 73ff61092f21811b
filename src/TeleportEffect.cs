/*
 * Performs the teleport through the icon when this effect is destroyed.
 */
using UnityEngine;

public class TeleportEffect : MonoBehaviour 
{
	public TeleportSpellIcon icon;

	private void OnDestroy()
	{
		icon.Port();
	}
}
