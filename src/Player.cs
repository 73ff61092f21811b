using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the human player's components; PlayerOrAISetup enables these only on the player's
/// side. Also writes icon tooltips and draws icon counters for the GUIs built on it.
/// </summary>
public class Player : MonoBehaviour
{
	/// <summary>
	/// Nothing is shared to set up yet; subclasses call it first from their own Start.
	/// </summary>
	protected void Start()
	{
	}

	/// <summary>
	/// The icon's name, a blank line, then its description wrapped at word ends into lines of at
	/// most lineLength characters. Line breaks already in the description, such as the "\n\n"
	/// before a cost, are kept; a word longer than a line is cut.
	/// </summary>
	public string CreateDescr(IIcon icon, int lineLength)
	{
		var lines = new List<string>();
		foreach (string paragraph in icon.description.Split('\n'))
		{
			string line = string.Empty;
			foreach (string word in paragraph.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (line.Length == 0)
				{
					line = word;
				}
				else if (line.Length + 1 + word.Length <= lineLength)
				{
					line += " " + word;
				}
				else
				{
					lines.Add(line);
					line = word;
				}
				while (line.Length > lineLength)
				{
					lines.Add(line.Substring(0, lineLength));
					line = line.Substring(lineLength);
				}
			}
			lines.Add(line);
		}
		return icon.entityName + "\n\n" + string.Join("\n", lines);
	}

	/// <summary>
	/// Writes the icon's count, e.g. units queued or potions stacked, in the bottom right corner
	/// of its tile; a count of zero writes nothing.
	/// </summary>
	public void CreateCounter(IIcon icon, Rect tile)
	{
		if (icon.count > 0)
		{
			GUI.Label(new Rect(tile.x + tile.width - 25, tile.y + tile.height - 20, 25, 20), icon.count.ToString());
		}
	}
}
