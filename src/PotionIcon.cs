/*
 * Base for single-item potion icons. A left click removes the item from the owner's inventory and
 * applies the subclass effect. Any other click removes it without effect and sends a notice to
 * player-controlled owners.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public abstract class PotionIcon: IIcon
{
	public PotionIcon (string name, string description)
    {
		count = 1;
		entityName = name;
		this.description = description;
		// Spaces are dropped for the icon path, so "Health Potion" loads Icons/HealthPotion.
		icon = Resources.Load <Texture2D> ("Icons/" + Regex.Replace (entityName, " ", string.Empty));
    }

	public string entityName  { get; set; }
	public Texture2D icon     { get; set; }
	public string description { get; set; }
	public int count          { get; set; }
	public GameObject owner   { get; set; }

	public abstract void ApplyPotion ();

	public void Click (bool button)
    {
		if (button)
        {
			owner.GetComponent <AdvancedUnitFunctions>().RemoveItem (entityName);
			ApplyPotion ();
        }
		else
        {
			AdvancedUnitFunctions auf = owner.GetComponent <AdvancedUnitFunctions>();
			auf.RemoveItem (entityName);
			// Only a player-controlled owner gets the notice, through its core controller's
			// PlayerStratControls.
			if (auf.PlayerOrAI ())
            {
				auf.coreController.GetComponent <PlayerStratControls>().Notify ("Item destroyed.");
            }
        }
    }

}
