/*
 * Spell icon for a toggled aura. A left click pays the mana cost and spawns an aura effect
 * parented to the caster, wired back to the caster and this icon. Any other click removes the
 * oldest aura still listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamagingAuraSpellIcon : ISpellIcon, IIcon
{
	private readonly GameObject aura;
	/// <summary>
	/// Auras spawned and not yet stopped, oldest first; repeated casts stack several auras.
	/// </summary>
	List <GameObject> auraList;
	public DamagingAuraSpellIcon (GameObject caster)
    {
		this.cost = 20;
		this.stats = new List <BaseStat> ();
		this.stats.Add (new BaseStat (10, "Power"));
		this.entityName = "Damaging Aura";
		this.icon = Resources.Load <Texture2D>("Icons/DamagingAuraSpell");
		this.description = "Creates an aura around the unit" +
			" which damages nearby enemies. Keeps draining mana while active." +
			"\n\nCost: " + cost + "MP";
		this.owner = caster;
		this.aura = Resources.Load <GameObject> ("Spells/DamagingAuraEffect");
		this.auraList = new List <GameObject> ();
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
		else
        {
			StopSpell ();
        }
    }

    public void CastSpell ()
    {
        // Subtract serves as the check: no aura is made when it returns false.
        if (owner.GetComponent <Manabar> ().Subtract (cost))
        {
			GameObject newAura = Object.Instantiate (aura, owner.transform);
			newAura.GetComponent <DamagingAuraSpell> ().caster = owner;
			newAura.GetComponent <DamagingAuraSpell> ().icon = this;
			auraList.Add (newAura);
		}
    }

	public void StopSpell ()
    {
		// With no aura listed, a stop does nothing.
		if (auraList.Count != 0)
        {
			// Removes the oldest aura, so a stack of auras needs one stop per cast to clear.
			Object.Destroy (auraList[0]);
			auraList.Remove (auraList[0]);
        }
    }
}
