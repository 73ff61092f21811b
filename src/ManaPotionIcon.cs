/*
 * Potion icon whose effect replenishes 20 mana on the owner's Manabar; the owner defaults to null
 * and can be set later.
 */
using UnityEngine;

public class ManaPotionIcon: PotionIcon
{
	const int manaBonus = 20;

	public ManaPotionIcon (GameObject owner = null) : base ("Mana Potion", "Regenerates " + manaBonus + " MP.")
	{
		this.owner = owner;
	}

	public override void ApplyPotion ()
    {
		owner.GetComponent <Manabar> ().Replenish (manaBonus);
    }
	
}
