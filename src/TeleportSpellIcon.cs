/*
 * Teleport spell icon. A left click pays 50 mana and spawns a first effect on the caster, which is
 * handed this icon. Port does the move: it sends the caster near the closest building of its
 * agent, or keeps it near where it stands when there is none. A second effect is spawned at both
 * the departure and the arrival point.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportSpellIcon : ISpellIcon, IIcon
{
	private readonly GameObject effect1, effect2;
	public TeleportSpellIcon (GameObject caster)
    {
		this.cost = 50;
		this.entityName = "Teleport";
		this.icon = Resources.Load <Texture2D>("Icons/TeleportSpell");
		this.description = "Teleports the caster to the closest building owned by this player." +
			"\n\nCost: " + cost + "MP";
		this.owner = caster;
		this.effect1 = Resources.Load <GameObject> ("Spells/TeleportEffect1");
		this.effect2 = Resources.Load <GameObject> ("Spells/TeleportEffect2");
    }

	public string entityName       { get; set; }
	public Texture2D icon          { get; set; }
	public string description      { get; set; }
	public List <BaseStat> stats   { get; set; }
	public int cost                { get; set; }
	public GameObject owner        { get; set; }
	public int count               { get; set; }

    public void Click (bool button)
    {
		if (button)
        {
			CastSpell ();
        }
    }

    public void CastSpell ()
    {
		if (owner.GetComponent <Manabar> ().Subtract (cost))
        {
			
			GameObject teleport = Object.Instantiate (effect1, owner.transform);
			teleport.GetComponent<TeleportEffect> ().icon = this;
			// The first effect is destroyed after one second whatever it does.
			Object.Destroy (teleport, 1.0f);
		}
    }

	/// <summary>
	/// Teleport has no ongoing effect, so stopping does nothing; Click never calls it.
	/// </summary>
	public void StopSpell ()
    {

    }

	public void Port ()
	{
		// Find closest building
		Vector3 teleport = FindClosestBuilding ();
		
		// This copy stays at the departure point; the one after the move is parented to the caster
		// so it follows it.
		Object.Destroy (Object.Instantiate (effect2, owner.transform.position, Quaternion.identity), 2.0f);
		// The NavMeshAgent is switched off while the transform is set directly, then switched back
		// on at the new spot.
		owner.GetComponent <UnityEngine.AI.NavMeshAgent> ().enabled = false;
		// Lands at a random offset of up to 5 units on x and z around the building, at the
		// building's exact height.
		owner.transform.position = new Vector3 (Random.Range (-5.0f, 5.0f) + teleport.x, teleport.y, Random.Range (-5.0f, 5.0f) + teleport.z);
		Object.Destroy (Object.Instantiate (effect2, owner.transform), 2.0f);
		owner.GetComponent <UnityEngine.AI.NavMeshAgent> ().enabled = true;		
	}

	private Vector3 FindClosestBuilding ()
	{
		float bestDistance = float.MaxValue;
		float currentDistance;
		GameObject closestBuilding = null;
		
		foreach (GameObject building in owner.GetComponent <CommonFunctions> ().strategicData.buildings)
		{
			currentDistance = Vector3.Distance (owner.transform.position, building.transform.position);
			if (currentDistance < bestDistance)
			{
				bestDistance = currentDistance;
				closestBuilding = building;
			}
		}

		// With no buildings, the caster's own position is returned, so Port only shifts the caster
		// by up to 5 units on x and z.
		if (closestBuilding == null)
        {
			return owner.transform.position;
        }

		return closestBuilding.transform.position;
	}


}
