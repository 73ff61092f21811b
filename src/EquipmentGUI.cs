using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Third-person view of the unit's five worn slots, drawn right above the command menu; a left
/// click on a worn item takes it off into the inventory.
/// </summary>
public class EquipmentGUI : MonoBehaviour
{
	/// <summary>
	/// The slots form a plus in a 3x3 grid with the command menu's tile size and columns: top over
	/// body, the hands either side of it and the trinket under it. Everything is looked up here,
	/// since the GUI can be drawn on the frame it is enabled, before any Start.
	/// </summary>
	private void OnGUI()
	{
		var psc = GetComponent<BasicUnitFunctions>().coreController.GetComponent<PlayerStratControls>();
		List<IEquippable> parts = GetComponent<Equipment>().parts;
		float tile = psc.mapOutlineWidth / 3;
		float x = psc.menuX;
		// 5 is the margin between the grid and the menu, as between the menu and the spell bar.
		float y = psc.menuY - 5 - 3 * tile;
		DrawSlot(parts[(int)BodyPart.Top], new Rect(x + tile, y, tile, tile));
		DrawSlot(parts[(int)BodyPart.LHand], new Rect(x, y + tile, tile, tile));
		DrawSlot(parts[(int)BodyPart.Body], new Rect(x + tile, y + tile, tile, tile));
		DrawSlot(parts[(int)BodyPart.RHand], new Rect(x + 2 * tile, y + tile, tile, tile));
		DrawSlot(parts[(int)BodyPart.Trinket], new Rect(x + tile, y + 2 * tile, tile, tile));
	}

	private void DrawSlot(IEquippable worn, Rect rect)
	{
		GUI.Box(rect, string.Empty);
		if (worn != null)
		{
			GUI.DrawTexture(rect, worn.icon);
			Event e = Event.current;
			if (!GameMaster.Paused() && e.isMouse && e.type == EventType.MouseDown && e.button == 0 &&
				rect.Contains(e.mousePosition))
			{
				// A worn item's Click unequips it.
				worn.Click(true);
			}
		}
	}
}
