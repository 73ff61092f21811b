/*
 * Shows the shield with its transparency set each frame from the animator's alphaValue, and drains
 * one mana from the caster every half second until the caster's mana reaches zero and the icon
 * stops it.
 */
using UnityEngine;

public class ShieldSpell : MonoBehaviour 
{
	public GameObject caster;
	public ShieldSpellIcon icon;
	private Color color;

	private void Awake()
	{
		InvokeRepeating("Drain", 0.5f, 0.5f);
		color = GetComponent<Renderer>().material.color;
	}

	private void Update () 
	{
		color.a = GetComponent<Animator>().GetFloat("alphaValue");
		GetComponent<Renderer>().material.color = color;
		if(caster.GetComponent<Manabar>().value <= 0)
		{
			icon.StopSpell();
		}
	}

	private void Drain()
	{
		caster.GetComponent<Manabar>().Subtract(1);
	}

	public void Terminate()
	{
		Destroy(transform.gameObject);
	}
}
