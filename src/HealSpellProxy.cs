/*
 * Acts as a targeting cursor for the heal spell: a left click on a unit of the proxy's team casts
 * the spell on it, while releasing the right button or pressing Tab cancels, and either way the
 * proxy is destroyed.
 */
using UnityEngine;

public class HealSpellProxy : MonoBehaviour 
{
	public HealSpellIcon icon;
	public int team;
	private Texture2D proxyIcon;

	private void Start()
	{
		proxyIcon = Resources.Load<Texture2D>("Icons/HealSpellProxy");
	}

	private void Update ()
	{
		if(!GameMaster.Paused())
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray unitRay = GameMaster.currentCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				RaycastHit unitHit;
				if(Physics.Raycast(unitRay, out unitHit, Mathf.Infinity))
				{
					Transform hitTransform = unitHit.transform.root;
					// Clicks on enemies or non-units leave the proxy active.
					if(hitTransform.tag == "Unit" && hitTransform.GetComponent<CommonFunctions>().team == team)
					{
						icon.target = unitHit.transform.root.gameObject;
						icon.CastSpell();
						StopSpell();
					}
				}
			}
			if(Input.GetMouseButtonUp(1) || Input.GetKeyDown(KeyCode.Tab))
			{
				StopSpell();
			}
		}
	}

	private void OnGUI()
	{
		if(!GameMaster.Paused())
		{
			// GUI y runs downward while mouse y runs upward, so the height is flipped and the
			// 10-pixel icon sits just above the cursor.
			GUI.DrawTexture(new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y - 10, 10, 10), proxyIcon);
		}
	}

	private void StopSpell()
	{
		// Clearing clicked lets the icon be used again.
		icon.clicked = false;
		Destroy(gameObject);
	}
}
