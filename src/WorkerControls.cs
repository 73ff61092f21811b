/*
 * Handles a worker's building placement: SetOutline spawns a preview that follows the terrain
 * under the mouse until a left click on a buildable spot fixes it and sends the worker to build,
 * while a right click or deselection discards it. While a preview is pending, ordinary move orders
 * are ignored. The worker's particle aura switches to a green gradient when highlighted.
 */
using UnityEngine;

public class WorkerControls : PlayerControls 
{
	public GameObject outline;
	private LayerMask hitlayers;
	private bool canPlace;

	private Gradient highlightGrad;
	private ParticleSystem.MinMaxGradient normalGrad;

	private void Start () 
	{
		marked = false;
		psc = GetComponent<BasicUnitFunctions>().coreController.GetComponent<PlayerStratControls>();
		// Only terrain hits position the outline, so units or buildings under the cursor do not
		// catch it.
		hitlayers = LayerMask.GetMask("Terrain");

		normalGrad = GetComponentInChildren<ParticleSystem>().colorOverLifetime.color;
		highlightGrad = new Gradient();
		// Dark green fading to a brighter green, with alpha running from opaque to clear.
		highlightGrad.SetKeys(
			new GradientColorKey[] 
			{ 
				new GradientColorKey(
					new Color32(0,
					50,
					0,
					255),
					0.0f),

				new GradientColorKey(
					new Color32(0,
					150,
					0,
					0),
					1.0f)
			},
			new GradientAlphaKey[] 
			{ 
				new GradientAlphaKey(1.0f, 0.0f), 
				new GradientAlphaKey(0, 1.0f)
			});

	}

	private void Update () 
	{
		if(!GameMaster.Paused()) 
		{
			base.Update();

			if(outline != null)
			{
				if(!GetComponent<Worker>().buildingInitiated)
				{
					Vector3 mousePos = Input.mousePosition;
					RaycastHit terrainHit;
					Ray terrainRay = Camera.main.ScreenPointToRay(mousePos);
					if(Physics.Raycast(terrainRay, out terrainHit, Mathf.Infinity, hitlayers))
					{
						outline.transform.position = GameMaster.OnTopOfTerrain(terrainHit.point);
					}
					// canPlace is false on the frame the outline is created, so the click that
					// chose the building cannot also place it.
					if(Input.GetMouseButtonDown(0) && canPlace && outline.GetComponent<Outline>().Buildable())
					{
						PlayerStratControls stratControls = GetComponent<Worker>().coreController.GetComponent<PlayerStratControls>();
						// Clicks on the menu or minimap never place the building.
						if(!stratControls.menuClicked && !stratControls.mapClicked)
						{
							// With Outline removed the preview counts as placed; the kinematic
							// Rigidbody is not moved by physics forces.
							Destroy(outline.GetComponent<Outline>());
							outline.AddComponent<Rigidbody>().isKinematic = true;
							canPlace = false;
							GetComponent<Worker>().SetBuildingSite(outline.transform.position);
							return;
						}
					}
					// An unselected worker drops its pending outline, as does one whose placed
					// building was dropped or cancelled (its Outline was removed on placement).
					if(!marked || outline.GetComponent<Outline>() == null)
					{
						Destroy(outline);
						outline = null;
					}

					canPlace = true;
				}
	
				// A right click while selected discards the preview, even after it has been
				// placed.
				if(Input.GetMouseButtonDown(1) && marked)
				{
					Destroy(outline);
					canPlace = false;
					return;
				}
			}
		}
	}

	public override void HighlightToggle(bool flag)
	{
		ParticleSystem.ColorOverLifetimeModule aura = GetComponentInChildren<ParticleSystem>().colorOverLifetime;
		if(flag)
		{
			aura.color = highlightGrad;
		}
		else
		{
			aura.color = normalGrad;
		}
	}
	
	/// <summary>
	/// The preview appears at the prefab's default position, and Update moves it to the mouse.
	/// </summary>
	public void SetOutline(GameObject prefab)
	{
		outline = Instantiate(prefab);
	}

	protected override void GoToDestination(Ray ray)
	{
		// Move orders pass through only when there is no pending preview or once building has
		// begun.
		if(outline == null || GetComponent<Worker>().buildingInitiated)
			base.GoToDestination(ray);
	}

	private void OnDisable()
	{
		// Disabling the worker removes any preview with it.
		Destroy(outline);
	}
}
