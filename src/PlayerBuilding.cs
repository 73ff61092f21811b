using UnityEngine;

/// <summary>
/// The player's side of a building: while it is selected, its icons fill the command menu.
/// </summary>
public class PlayerBuilding : Player
{
	protected PlayerStratControls psc;
	protected bool selected;

	protected new void Start()
	{
		base.Start();
		psc = GetComponent<Building>().coreController.GetComponent<PlayerStratControls>();
		selected = false;
	}

	/// <summary>
	/// Deselecting leaves the menu as it is; PlayerStratControls empties it once nothing is
	/// selected.
	/// </summary>
	public virtual void Select(bool flag)
	{
		selected = flag;
		if (flag)
		{
			// The list is shared, not copied, so queue counts stay current in the menu.
			psc.FillSlots(true, GetComponent<Building>().slots);
		}
	}
}
