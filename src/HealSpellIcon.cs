using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A primary click starts a HealSpellProxy that follows the cursor; the proxy sets target and
/// casts when a unit of the caster's team is clicked. The Health stat holds the amount healed.
/// </summary>
public class HealSpellIcon : ISpellIcon, IIcon
{
	public GameObject target;
	public bool clicked;
	public HealSpellIcon (GameObject caster)
    {
		this.cost = 25;
		this.stats = new List <BaseStat> ();
		this.stats.Add (new BaseStat (30, "Health"));
		this.entityName = "Heal";
		this.icon = Resources.Load <Texture2D>("Icons/HealSpell");
		this.description = "Heals a friendly unit for " + stats[0].GetBaseValue () + " HP." +
			"\n\nCost: " + cost + "MP";
		this.owner = caster;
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
		// Only one proxy at a time; the proxy clears clicked when it is done.
		if (button && !clicked)
        {
			clicked = true;
			HealSpellProxy proxy = new GameObject ("HealSpellProxy").AddComponent <HealSpellProxy> ();
			proxy.icon = this;
			proxy.team = owner.GetComponent <CommonFunctions> ().team;
        }
    }

    public void CastSpell ()
    {
		if (owner.GetComponent <Manabar> ().Subtract (cost))
        {
			target.GetComponent <Healthbar> ().Replenish (stats[0].GetBaseValue ());
		}
    }

	public void StopSpell ()
    {

    }
}
