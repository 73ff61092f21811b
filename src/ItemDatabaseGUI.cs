using UnityEngine;

/// <summary>
/// Shows a loot box's items as a list in the middle of the screen while showDatabase is set; a
/// left click on an item moves it into the inventory of playerControls' unit, and a press
/// outside the list closes it.
/// </summary>
public class ItemDatabaseGUI : MonoBehaviour
{
	public bool showDatabase;
	public bool clicked; // whether the last press was taken by the list, like SpellbarGUI.clicked
	public PlayerControls playerControls;

	private ItemDatabase database;
	private bool opened; // set once the press that opened the list has passed

	private void Start()
	{
		database = GetComponentInChildren<ItemDatabase>();
	}

	private void OnGUI()
	{
		if (showDatabase)
		{
			// One row per item: a square icon tile with the name in a box three tiles wide beside
			// it, e.g. 90px rows at 1080p, starting a fifth of the way down the screen.
			float tile = Screen.height / 12f;
			float x = (Screen.width - tile * 4) / 2;
			float y = Screen.height / 5f;
			var list = new Rect(x, y, tile * 4, tile * database.items.Count);

			Event e = Event.current;
			if (!GameMaster.Paused() && e.isMouse && e.type == EventType.MouseDown)
			{
				if (!opened)
				{
					// PlayerControls opened the list on this very press and already set clicked,
					// so this press neither takes an item nor closes the list.
					opened = true;
				}
				else if (list.Contains(e.mousePosition))
				{
					clicked = true;
					int i = (int)((e.mousePosition.y - y) / tile);
					// The item stays in the box when the inventory is full.
					if (e.button == 0 && i < database.items.Count &&
						playerControls.GetComponent<BasicUnitFunctions>().AddItem(database.items[i]))
					{
						database.items.RemoveAt(i);
					}
				}
				else
				{
					clicked = false;
					showDatabase = false;
					opened = false;
					return;
				}
			}

			for (int i = 0; i < database.items.Count; i++)
			{
				var iconRect = new Rect(x, y + i * tile, tile, tile);
				GUI.Box(iconRect, string.Empty);
				GUI.DrawTexture(iconRect, database.items[i].icon);
				GUI.Box(new Rect(x + tile, y + i * tile, tile * 3, tile), database.items[i].entityName);
			}
		}
	}
}
