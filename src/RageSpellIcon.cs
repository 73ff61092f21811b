using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each cast adds the Power bonus for duration seconds; its own SpellTimer takes it off again.
/// </summary>
public class RageSpellIcon : ISpellIcon, IIcon
{
	private const int duration = 10;
	public RageSpellIcon (GameObject caster)
    {
		this.cost = 25;
		this.stats = new List <BaseStat> ();
		this.stats.Add (new BaseStat (8, "Power"));
		this.entityName = "Rage";
		this.icon = Resources.Load <Texture2D>("Icons/RageSpell");
		this.description = "Raises the unit's power by " + stats[0].GetBaseValue () +
			" for " + duration + " seconds." +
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
		if (button)
        {
			CastSpell ();
        }
    }

    public void CastSpell ()
    {
		if (owner.GetComponent <Manabar> ().Subtract (cost))
        {
			owner.GetComponent <Stats> ().AddStatBonuses (stats);
			// The timer destroys its own GameObject, so it gets a new one, under the caster so that
			// it goes with a caster that dies first.
			GameObject timer = new GameObject ("RageTimer");
			timer.transform.SetParent (owner.transform);
			timer.AddComponent <SpellTimer> ().StopAfterTime (this, duration);
		}
    }

	public void StopSpell ()
    {
		owner.GetComponent <Stats> ().RemoveStatBonuses (stats);
    }
}
