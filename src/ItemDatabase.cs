using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items lying in a loot box, dropped by the unit that died there.
/// </summary>
public class ItemDatabase : MonoBehaviour
{
	public List<IIcon> items;

	private void Awake()
	{
		items = new List<IIcon>();
	}

	public void AddItems(List<IIcon> toAdd)
	{
		items.AddRange(toAdd);
	}
}
