using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An archer's bow, held in the right hand.
/// A primary click equips it from the inventory, or puts it back there when it is worn.
/// </summary>
public class BasicBowIcon : IEquippable, IIcon
{
	public BasicBowIcon (GameObject owner)
    {
		this.count = 1;
		this.stats = new List <BaseStat> ();
		this.stats.Add (new BaseStat (4, "Power"));
		this.entityName = "Basic Bow";
		this.icon = Resources.Load <Texture2D>("Icons/BasicBow");
		this.description = "A simple bow. Only archers can wield it." +
			"\n\nPower: +" + stats[0].GetBaseValue ();
		this.owner = owner;
		this.item = Resources.Load <GameObject> ("Weapons/BasicBow");
		this.bodyPart = (int)BodyPart.RHand;
		this.unitTypes = (int)UnitType.Archer;
    }

	public string entityName       { get; set; }
	public Texture2D icon          { get; set; }
	public string description      { get; set; }
	public List <BaseStat> stats   { get; set; }
	public GameObject item         { get; set; }
	public int bodyPart            { get; set; }
	public int unitTypes           { get; set; }
	public bool equipped           { get; set; }
	public GameObject owner        { get; set; }
	public int count               { get; set; }

    public void Click (bool button)
    {
		if (button)
        {
			if (equipped)
            {
				owner.GetComponent <Equipment> ().Unequip (bodyPart);
            }
			else
            {
				// The item leaves the inventory first; Equip hands it back if the unit cannot wear it.
				owner.GetComponent <AdvancedUnitFunctions> ().RemoveItem (entityName);
				owner.GetComponent <Equipment> ().Equip (this);
            }
        }
    }
}
