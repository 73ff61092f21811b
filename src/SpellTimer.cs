/*
 * Stops the given spell after a delay in seconds, then destroys the timer's own object.
 */
using UnityEngine;

public class SpellTimer : MonoBehaviour 
{
	private ISpellIcon icon;

	public void StopAfterTime(ISpellIcon icon, int time)
	{
		this.icon = icon;
		Invoke("StopSpell", time);
	}

	private void StopSpell()
	{
		icon.StopSpell();
		Destroy(gameObject);
	}
}
