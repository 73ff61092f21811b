/*
 * Per-object stat table keyed by name. SetStats stores only the first list given, so the stats set
 * in Awake stick. Bonus calls are routed by name to the matching BaseStat, using the passed
 * BaseStat's base value as the bonus. GetStat returns base plus bonuses. Every name passed must
 * exist in the list; otherwise Find yields null and the call throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stats : MonoBehaviour
{
	List<BaseStat> statsList;

	public void SetStats(List<BaseStat> stats)
	{
		if (statsList == null)
		{
			statsList = stats;
		}
	}

	public void AddStatBonuses(List<BaseStat> statBonuses)
	{

		foreach (var sb in statBonuses)
		{
			statsList.Find(x => x.statName == sb.statName).AddStatBonus(new StatBonus(sb.GetBaseValue()));
		}

	}

	public void RemoveStatBonuses(List<BaseStat> statBonuses)
	{

		foreach (var sb in statBonuses)
		{
			statsList.Find(x => x.statName == sb.statName).RemoveStatBonus(new StatBonus(sb.GetBaseValue()));
		}

	}

	public int GetStat(string name)
	{
		return statsList.Find(x => x.statName == name).GetCalculatedStatValue();
	}

	/// <summary>
	/// Each stat grows by its own modifier; stats with modifier 0 stay unchanged.
	/// </summary>
	public void LevelUp()
	{
		statsList.ForEach(x => x.LevelUp());
	}
}
