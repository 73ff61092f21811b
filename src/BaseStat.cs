/*
 * One named stat: a fixed base value plus a list of flat bonuses that are summed on every read. A
 * non-zero modifier makes LevelUp add a bonus of baseValue·modifier, truncated to an int. For
 * example, base 100 with modifier 0.15 gains +15 per level.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseStat
{
	public List<StatBonus> baseAdditives;
	readonly int baseValue;
	public readonly string statName;
	readonly float modifier;

	public BaseStat(int baseValue, string statName)
	{
		baseAdditives = new List<StatBonus>();
		this.baseValue = baseValue;
		this.statName = statName;
		modifier = 0;
	}

	public BaseStat(int baseValue, string statName, float modifier)
	{
		baseAdditives = new List<StatBonus>();
		this.baseValue = baseValue;
		this.statName = statName;
		this.modifier = modifier;
	}

	public void AddStatBonus(StatBonus statBonus)
	{
		baseAdditives.Add(statBonus);
	}

	public void RemoveStatBonus(StatBonus statbonus)
	{
		// Matches by value, not by reference, and removes the first bonus with that value. If none
		// matches, Find yields null and nothing is removed.
		baseAdditives.Remove(baseAdditives.Find(x => x.bonusValue == statbonus.bonusValue));
	}

	public int GetBaseValue()
	{
		return baseValue;
	}

	public int GetCalculatedStatValue()
	{
		int finalValue = 0;
		// Example: base 50 with bonuses 15 and 15 returns 80.
		baseAdditives.ForEach(x => finalValue += x.bonusValue);
		finalValue += baseValue;
		return finalValue;
	}

	public void LevelUp()
	{
		if (modifier != 0)
		{
			AddStatBonus(new StatBonus((int)(baseValue * modifier)));
		}
	}
}
