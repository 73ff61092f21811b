using UnityEngine;
using UnityEngine.AI;

public class PlayerControls : Player {

	public bool marked; // set in PlayerStratControls
	private AdvancedUnitFunctions advancedF;
	private GameObject highlight; // small green circle at player's feet
	private ItemDatabaseGUI displayedDatabase;
	private const float barAdjustment = 2f;
	private const float anchorAdjustment = 10f;

	private int speed;
	
	protected PlayerStratControls psc;
	
	protected void Start()
	{
		advancedF = GetComponent<AdvancedUnitFunctions>();
		psc = advancedF.coreController.GetComponent<PlayerStratControls>();
		// Throws if the unit has no child named Highlight.
		highlight = transform.Find("Highlight").gameObject;
		marked = false;
	}

	protected void Update()
	{
		// Only the marked unit reads input, and nothing happens while paused.
		if (!GameMaster.Paused() && marked)
		{
			// if no more health, disable this controller (if it isn't already) and be dead
			if (GetComponent<Healthbar>().Empty() && 
				!transform.Find("Body").GetComponent<Animator>().GetBool("Dead"))
			{
				// if 3rd person mode, switch to strat cam first
				if (ThirdPersonMode())
					StrategicCamSwitch(false);
				// Called after any switch back to the strategic view so slots are updated with the
				// camera already changed.
				psc.FillSlots(false, null);
			}

			if (GameMaster.strategicCamera.activeSelf)
			{
				// right click
				if (Input.GetMouseButtonDown(1))
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					BasicUnitFunctions baf = GetComponent<BasicUnitFunctions>();
					if (baf.target != null)
					{
						// Drop the old target and set onMyWay so the unit follows the new order
						// instead of chasing the old target.
						baf.target = null;
						baf.onMyWay = true;
					}
					GoToDestination(ray);
				}
			}
			else
			{
				ThirdPersonControls();
			}
		}
	}

	// read input for unit controls
	private void ThirdPersonControls()
	{
		// Speed is read every frame, so stat changes apply at once.
		speed = GetComponent<Stats>().GetStat("Speed");
		// W to go forward
		if (Input.GetKey(KeyCode.W))
			Forward();
		// A to rotate left
		if (Input.GetKey(KeyCode.A))
			Left();
		// S to go backward
		if (Input.GetKey(KeyCode.S))
			Back();
		// D to rotate right
		if (Input.GetKey(KeyCode.D))
			Right();
			
		// The current unitCamera state is passed as the flag, so Q enters aim mode from plain
		// third person and leaves it from the aim camera.
		if (Input.GetKeyDown(KeyCode.Q))
			AimSwitch(advancedF.unitCamera.activeSelf);
		
		// attack if left click
        if (Input.GetMouseButtonDown(0))
		{
			// if 3rd person and not clicking on menu gui or spell icons
			if (advancedF.unitCamera.activeSelf && !psc.menuClicked &&
				!GetComponent<SpellbarGUI>().clicked)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				bool lootBoxOpened = false;
				// if hit a loot box
				if (Physics.Raycast(ray, out hit, 15f) && hit.transform.root.tag == "LootBox")
				{
					// Only replace the shown loot database when none is open or the current one
					// isn't already clicked.
					if (displayedDatabase == null || !displayedDatabase.clicked)
					{
						displayedDatabase = hit.transform.root.gameObject.GetComponentInChildren<ItemDatabaseGUI>();
						displayedDatabase.showDatabase = true;
						displayedDatabase.clicked = true;
						displayedDatabase.playerControls = this;
						lootBoxOpened = true;
					}
				}
				// Attack only if this click opened no loot box and no database is on screen;
				// clicking while loot is shown does nothing.
				if (!lootBoxOpened && (displayedDatabase == null || !displayedDatabase.showDatabase))
				{
					displayedDatabase = null;
					AttackOnce();
				}
			}
			else if (advancedF.aimCamera.activeSelf)
			{
				// In the aim camera, left click always attacks, with no loot or menu checks.
				AttackOnce();
			}
		}
	}

	private void Forward()
	{
		// Scaled by deltaTime, so speed is in units per second whatever the frame rate.
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
	}
	
	private void Back()
	{
		transform.Translate(Vector3.back * Time.deltaTime * speed);
	}
	
	private void Left()
	{
		// Rotation is 20 degrees per second per speed point; speed 5 turns 100 degrees per second.
		transform.Rotate(Vector3.down * Time.deltaTime * 20f * speed);
	}
	
	private void Right()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 20f * speed);
	}

	public virtual void HighlightToggle(bool flag)
	{
		highlight.SetActive(flag);
	}

	// if an enemy, engage and attack it
	// if not, head to the direction of the cursor ray
	protected virtual void GoToDestination(Ray ray)
	{
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, 
			LayerMask.GetMask("Default", "Terrain")))
		{
			// get the root in case it hits a child object
			GameObject hitObj = hit.transform.root.gameObject;

			if (hitObj.tag == "Terrain")
			{
				GetComponent<BasicUnitFunctions>().GoToPoint(hit.point);
			}
			else if (advancedF != null && advancedF.IsEnemy(hitObj)) // if player didn' right click on an ally
			{
				// mainly to trigger the change of color of the enemy's outline
				advancedF.onMyWay = false;
				GetComponent<IEngage>().Engage(hitObj.transform);
			}
		}
	}
	
	// make smaller so they don't block screen in 3rd person mode
	private void ChangeHealthAndManaBarSizes(bool flag)
	{
		RectTransform hpRect = transform.Find("Canvas").Find(
			"HealthSlider").GetComponent<RectTransform>();
		RectTransform mpRect = transform.Find("Canvas").Find(
			"ManaSlider").GetComponent<RectTransform>();
			
		// scale down
		if (flag)
		{
			// reduce size
			hpRect.sizeDelta = new Vector2(hpRect.sizeDelta.x / barAdjustment, hpRect.sizeDelta.y / barAdjustment);
			// move up
			hpRect.anchoredPosition = new Vector2(hpRect.anchoredPosition.x, 
				hpRect.anchoredPosition.y - anchorAdjustment);
			// reduce size
			mpRect.sizeDelta = new Vector2(mpRect.sizeDelta.x / barAdjustment, mpRect.sizeDelta.y / barAdjustment);
		}
		else // scale up
		{
			// increase size
			hpRect.sizeDelta = new Vector2(hpRect.sizeDelta.x * barAdjustment, hpRect.sizeDelta.y * barAdjustment);
			// move down
			hpRect.anchoredPosition = new Vector2(hpRect.anchoredPosition.x, 
				hpRect.anchoredPosition.y + anchorAdjustment);
			// increase size
			mpRect.sizeDelta = new Vector2(mpRect.sizeDelta.x * barAdjustment, mpRect.sizeDelta.y * barAdjustment);
		}
	}


	// switch between 3rd person and strat view modes
	public void StrategicCamSwitch(bool flag)
	{
		// Leave aim mode first so the right-hand item goes back to RHand and currentCamera is
		// reset before the cameras below change.
		AimSwitch(false);

		// need to point it at camera each time camera is switched to or from
		Transform minimap = GameMaster.currentCamera.transform.Find(
			"MinimapLight");
		GameMaster.strategicCamera.gameObject.SetActive(!flag);
		advancedF.unitCamera.SetActive(flag);
		if (flag)
			GameMaster.currentCamera = advancedF.unitCamera;
		else
			GameMaster.currentCamera = GameMaster.strategicCamera;

		// move to new camera
		minimap.parent = GameMaster.currentCamera.transform;
		minimap.position = minimap.parent.position;
		minimap.rotation = minimap.parent.rotation;
			
			
		psc.strategicModeActive = !flag; // activate strategic cam if true (so flag false)
		HighlightToggle(!flag); // turn off highlight in third person mode
		GetComponent<SpellbarGUI>().draw = flag; // draw spellbar in 3rd person only
		ChangeHealthAndManaBarSizes(flag); // adjust hp and mp bar sizes and positions
		// The agent is stopped, so the unit stays put until it gets a new order.
		GetComponent<NavMeshAgent>().isStopped = true; // stop whatever this unit was doing when switching modes
	
		// enable/disable 3rd person equipment GUI
		GetComponent<EquipmentGUI>().enabled = flag;
		// enable/disable 3rd person items in hands
		advancedF.equipment.Toggle3rdPersonMode(flag);
		advancedF.ToggleLevelSlider(flag);
		
		// reset freelook camera if switching to strat for fresh start
		if (!flag)
		{
			// Reset the rotation before pointing, so the camera turns towards this unit from a
			// known start.
			GameMaster.ResetStrategicCameraRotation();
			GameMaster.PointStrategicCameraTowards(transform);
		}
		// stop attacking on mode switch
		advancedF.StopAttacking();
	}

	// flag is true if switching cameras to ranged aim cam
	public void AimSwitch(bool flag)
	{
		// Without a right-hand ranged weapon nothing changes, not even currentCamera.
		if (advancedF.equipment.HasRightRangeWeapon())
		{
			advancedF.aimCamera.SetActive(flag);
			advancedF.unitCamera.SetActive(!flag);
			GetComponent<SpellbarGUI>().draw = !flag; // draw spellbar in 3rd person only
			Cursor.visible = !flag;
			
			GameObject rHandObj = advancedF.equipment.GetRHandItem();

			// move the item in right hand to the pinpoint of the other cam
			if (flag) // aim camera
			{
				GameMaster.currentCamera = advancedF.aimCamera;
				rHandObj.transform.SetParent(advancedF.aimCamera.transform.GetChild(0));
				rHandObj.transform.position = advancedF.aimCamera.transform.GetChild(0).position;
			}
			else
			{
				if (ThirdPersonMode())
					GameMaster.currentCamera = advancedF.unitCamera;
				else
					GameMaster.currentCamera = GameMaster.strategicCamera;
				rHandObj.transform.SetParent(transform.Find("RHand"));
				rHandObj.transform.position = transform.Find("RHand").position;
			}
		}
	}

	// ATTACK ONCE WITH RIGHT HAND WEAPON
	private void AttackOnce()
	{
		advancedF.equipment.Attack();
	}
	
	// get state of game (3rd person mode or not)
	public bool ThirdPersonMode()
	{
		// advancedF is null before Start runs, and then this reports not third person.
		if (advancedF != null)
			return (marked && !(psc.strategicModeActive));
		else
			return false;
	}
}
