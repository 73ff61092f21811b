/*
 * Potion icon whose effect replenishes 20 health on the owner's Healthbar; the owner defaults to
 * null and can be set later.
 */
using UnityEngine;

public class HealthPotionIcon : PotionIcon
{
	const int healthBonus = 20;

	public HealthPotionIcon (GameObject owner = null) : base ("Health Potion", "Regenerates " + healthBonus + " HP.")
    {
		this.owner = owner;
    }

	public override void ApplyPotion ()
    {
		owner.GetComponent <Healthbar> ().Replenish (healthBonus);
    }

}
