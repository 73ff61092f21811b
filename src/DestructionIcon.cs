/*
 * Icon that, on left click, refunds a third of the owning building's Cost to its agent and then
 * terminates the building; other clicks do nothing.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class DestructionIcon : IIcon
{
	public DestructionIcon (GameObject owner)
	{
		entityName = "Destroy Building";
		icon = Resources.Load <Texture2D> ("Icons/" + Regex.Replace (entityName, " ", string.Empty));
		description = "Destroys the building returning 1/3 of the resources used to build it.";
		count = 0;
		this.owner = owner;
	}

	public string entityName { get; set; }
	public Texture2D icon { get; set; }
	public string description { get; set; }
	public int count { get; set; }
	public GameObject owner { get; set; }

	public void Click(bool button)
    {
		if (button)
        {
			// The refund is read from the building's own Stats before Terminate is called on it.
			owner.GetComponent <CommonFunctions>().strategicData.resources += owner.GetComponent <Stats> ().GetStat ("Cost")/3;
			owner.GetComponent <Building> ().Terminate ();
        }
    }
}
