using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only one shield is up at a time; while it is up the caster has the Armour bonus and the
/// shield keeps draining mana.
/// </summary>
public class ShieldSpellIcon : ISpellIcon, IIcon
{
	private readonly GameObject shieldEffect;
	private GameObject shield;
	public ShieldSpellIcon (GameObject caster)
    {
		this.cost = 20;
		this.stats = new List <BaseStat> ();
		this.stats.Add (new BaseStat (10, "Armour"));
		this.entityName = "Shield";
		this.icon = Resources.Load <Texture2D>("Icons/ShieldSpell");
		this.description = "Surrounds the unit with a shield which raises its armour by " +
			stats[0].GetBaseValue () + ". Keeps draining mana while active." +
			"\n\nCost: " + cost + "MP";
		this.owner = caster;
		this.shieldEffect = Resources.Load <GameObject> ("Spells/ShieldEffect");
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
		if (shield == null && owner.GetComponent <Manabar> ().Subtract (cost))
        {
			// Shield is parented to the caster so it follows the unit.
			shield = Object.Instantiate (shieldEffect, owner.transform);
			shield.GetComponent <ShieldSpell> ().caster = owner;
			shield.GetComponent <ShieldSpell> ().icon = this;
			owner.GetComponent <Stats> ().AddStatBonuses (stats);
		}
    }

	public void StopSpell ()
    {
		// ShieldSpell calls this every frame while mana is gone; clearing the field keeps the
		// bonus from being removed twice.
		if (shield != null)
        {
			shield.GetComponent <ShieldSpell> ().Terminate ();
			owner.GetComponent <Stats> ().RemoveStatBonuses (stats);
			shield = null;
        }
    }
}
