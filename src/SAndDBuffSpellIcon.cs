using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Speed and defence buff: each cast adds the Speed and Armour bonuses for duration seconds; its
/// own SpellTimer takes them off again.
/// </summary>
public class SAndDBuffSpellIcon : ISpellIcon, IIcon
{
	private const int duration = 15;
	public SAndDBuffSpellIcon (GameObject caster)
    {
		this.cost = 30;
		this.stats = new List <BaseStat> ();
		this.stats.Add (new BaseStat (5, "Speed"));
		this.stats.Add (new BaseStat (5, "Armour"));
		this.entityName = "Speed and Defence";
		this.icon = Resources.Load <Texture2D>("Icons/SAndDBuffSpell");
		this.description = "Raises the unit's speed by " + stats[0].GetBaseValue () +
			" and armour by " + stats[1].GetBaseValue () + " for " + duration + " seconds." +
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
			GameObject timer = new GameObject ("SAndDBuffTimer");
			timer.transform.SetParent (owner.transform);
			timer.AddComponent <SpellTimer> ().StopAfterTime (this, duration);
		}
    }

	public void StopSpell ()
    {
		owner.GetComponent <Stats> ().RemoveStatBonuses (stats);
    }
}
