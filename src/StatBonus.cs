/*
 * Immutable flat bonus. BaseStat sums it into its stat and matches it by value when removing.
 */
using UnityEngine;

public class StatBonus
{
	public readonly int bonusValue;

	public StatBonus(int bonusValue)
	{
		this.bonusValue = bonusValue;
	}
}
