/*
 * Base for all structures. After common setup it puts a destruction icon in the last of the nine
 * slots. Terminate removes the building from its owner's building list, and SetColor tints the
 * minimap icon and every child renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building : CommonFunctions
{
	public BuildingType type;

	protected new void Start()
	{
		base.Start();
		// slots.Count − 1 is index 8, the last slot created by CommonFunctions.Start.
		AddIconAtIndex(slots.Count - 1, new DestructionIcon(gameObject));
	}

	public override void Terminate()
	{
		strategicData.buildings.Remove(gameObject);
		Destroy(gameObject);
	}

	public override void SetColor(Color c)
	{
		color = c;
		transform.Find("MinimapIcon").GetComponent<SpriteRenderer>().color = c;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (var comp in renderers)
		{
			// Reading Renderer.material gives each renderer its own material instance, so the tint
			// stays off the shared asset.
			comp.material.color = GetNewColor(comp.material.color);
		}

	}
}
