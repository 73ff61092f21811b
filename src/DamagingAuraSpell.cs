/*
 * Keeps a list of enemy units inside the aura's trigger and damages each by 10 every three
 * seconds, while draining one mana from the caster every half second. It asks the icon to stop the
 * spell once the caster's mana is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamagingAuraSpell : MonoBehaviour 
{
	private List<BasicUnitFunctions> enemies;
	public GameObject caster;
	public DamagingAuraSpellIcon icon;
	private const int power = 10;

	private void Awake () 
	{
		InvokeRepeating("Drain", 0.5f, 0.5f);
		enemies = new List<BasicUnitFunctions>();
		InvokeRepeating("DealDamage", 0.0f, 3.0f);
	}
	
	private void Update ()
	{
		if(caster.GetComponent<Manabar>().value <= 0)
		{
			icon.StopSpell();
		}
	}

	private void Drain()
	{
		caster.GetComponent<Manabar>().Subtract(1);
	}
	
	private void DealDamage()
	{
		// Destroyed units compare equal to null; they are removed and the index is stepped back so
		// the next entry is not skipped.
		for(int i = 0; i < enemies.Count; i++)
		{
			if(enemies[i] != null)
			{
				enemies[i].ReceiveDamage(power, caster);
			}
			else
			{
				enemies.Remove(enemies[i]);
				i--;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Transform otherTransform = other.transform.root;
		// Only a solid collider (not an aggro sphere) of a root tagged Unit of another team than the
		// caster's is added.
		if(!other.isTrigger && otherTransform.tag == "Unit" && !otherTransform.GetComponent<CommonFunctions>().CompareTeams(caster))
		{
			enemies.Add(otherTransform.GetComponent<BasicUnitFunctions>());
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		// Exits of colliders that are not in the list leave it unchanged.
		enemies.Remove(other.transform.root.GetComponent<BasicUnitFunctions>());
	}
}
