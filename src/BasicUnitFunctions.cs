/*
 * Provides the movement, floating text, inventory slots and enemy detection shared by all units.
 * GoToPoint drives the NavMeshAgent at the unit's Speed stat, and Update halts it once it is
 * within one unit of the destination on the ground plane. Trigger contact with an enemy hands off
 * to the unit's IEngage component, and the distance helpers measure to collider surfaces rather
 * than pivots.
 */
using UnityEngine;

public class BasicUnitFunctions : CommonFunctions
{
	protected UnityEngine.AI.NavMeshAgent navMeshAgent;
	private GameObject text;
	private Transform canvas;
	public Transform target;
	public UnitType type;
	public bool onMyWay;

	protected void Awake()
	{
		navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		canvas = transform.Find("Canvas");
		text = (GameObject)Resources.Load("OtherPrefabs/UnitTextParent");
		target = null;
		onMyWay = false;
	}

	protected void Update()
	{
		base.Update();
		// Only x and z are compared, so height differences never keep the agent moving;
		// destination (10,5,10) and position (9.5,0,10.8) count as arrived.
		if(Mathf.Abs(navMeshAgent.destination.x - transform.position.x) <= 1 &&
			Mathf.Abs(navMeshAgent.destination.z - transform.position.z) <= 1)
		{
			navMeshAgent.isStopped = true;
			// needs to stop onMyWay otherwise attack behaviour gets stuck
			if(target == null)
			{
				onMyWay = false;
			}
		}
	}

	/// <summary>
	/// Deselects player or AI units, removes non-monsters from the strategic unit list, then
	/// removes the body collider and plays the death animation.
	/// </summary>
	public override void Terminate()
	{
		if(PlayerOrAI())
		{	
			coreController.GetComponent<PlayerStratControls>().ToggleUnitSelection(gameObject, false);
		}
        if (type != UnitType.Monster) {
            coreController.GetComponent<StrategicData>().units.Remove(gameObject);
        }
		Destroy(transform.Find("Body").GetComponent<Collider>());
		transform.Find("Body").GetComponent<Animator>().SetBool("Dead", true);
	}

	public void GoToPoint(Vector3 p)
	{
		navMeshAgent.isStopped = false;
		navMeshAgent.speed = GetComponent<Stats>().GetStat("Speed");
		navMeshAgent.destination = p;
	}

	public void DisplayText(string toDisplay, Color color)
	{
		GameObject newText = Instantiate(text, canvas);
		newText.transform.GetChild(0).LookAt(GameMaster.currentCamera.transform);
		// LookAt points the text's forward axis at the camera; the half turn about its own up axis
		// makes the readable side face the camera.
		newText.transform.GetChild(0).RotateAround(newText.transform.GetChild(0).position, newText.transform.GetChild(0).up, 180f);
		UnityEngine.UI.Text txt = newText.GetComponentInChildren<UnityEngine.UI.Text>();
		txt.color = color;
		txt.text = toDisplay;
		// Each text lives just under a second.
		Destroy(newText, 0.95f);
	}

	/// <summary>
	/// Only the first nine slots are searched: an item with the same name is stacked by adding
	/// counts, otherwise the first empty slot takes it and its owner is set; false means all nine
	/// are full.
	/// </summary>
	public bool AddItem(IIcon icon)
	{
		for(int i = 0; i < 9; i++)
		{
			if(slots[i] != null && slots[i].entityName == icon.entityName)
			{
				slots[i].count += icon.count;
				return true;
			}
		}
		for(int i = 0; i < 9; i++)
		{
			if(slots[i] == null)
			{
				slots[i] = icon;
				icon.owner = gameObject;
				return true;
			}
		}
		if(PlayerOrAI())
		{
			coreController.GetComponent<PlayerStratControls>().Notify("Inventory is full.");
		}
		return false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(!ThirdPersonMode())
		{
			// Child colliders report their root, so the whole unit is engaged.
			Transform root = other.transform.root;
			if(IsEnemy(root.gameObject))
			{
				GetComponent<IEngage>().Engage(root);
			}
		}
	}

	public override void SetColor(Color c)
	{
		color = c;
        transform.Find("MinimapIcon").GetComponent<SpriteRenderer>().color = c;
		Material mt = transform.Find("Body").GetComponent<Renderer>().material;
		// The minimap icon gets the exact colour, while the body material is blended through
		// GetNewColor.
		mt.color = GetNewColor(mt.color);
	}

	/// <summary>
	/// Trigger colliders are skipped so aggro spheres do not count, and distance is measured to
	/// each root's pivot; returns null when no enemy is inside.
	/// </summary>
	protected Transform FindClosestEnemyInRadius(float radius)
	{
		Transform closestTarget = null;
		float distance = float.MaxValue;
		Collider[] enemiesInRange = Physics.OverlapSphere(transform.position, radius);
		foreach(Collider col in enemiesInRange)
		{
			Transform root = col.transform.root;
			if(!col.isTrigger && IsEnemy(root.gameObject))
			{
				float thisDist = Vector3.Distance(transform.position, root.position);
				if(thisDist < distance)
				{
					closestTarget = root;
					distance = thisDist;
				}
			}
		}
		return closestTarget;
	}

	/// <summary>
	/// Measures to the nearest surface point of the first solid collider on other itself, so large
	/// targets are reached at their edge; without such a collider it falls back to pivot distance.
	/// </summary>
	public float TrueDistance(Transform other)
	{
		Collider[] cols = other.GetComponents<Collider>();
		foreach(Collider col in cols)
		{
			if(!col.isTrigger)
			{
				return Vector3.Distance(col.ClosestPoint(transform.position), transform.position);
			}
		}
		return Vector3.Distance(other.position, transform.position);
	}
	
	/// <summary>
	/// Only player or AI units have their PlayerControls consulted; all other units report false.
	/// </summary>
	public bool ThirdPersonMode()
	{
		if(PlayerOrAI())
		{
			return GetComponent<PlayerControls>().ThirdPersonMode();
		}
		return false;
	}
}
