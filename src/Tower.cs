/*
 * Defence building that shoots a random enemy in range every two seconds. Trigger enter and exit
 * keep two lists: every enemy collider inside, and the distinct root objects they belong to, which
 * are the targets. Attack picks a random target and drops destroyed ones. ShootAt applies damage
 * at once and spawns an arrow toward the target. Stats are set in Awake, before Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tower : Building
{
	private GameObject arrow;

	private List <GameObject> targets;
	// Each enemy collider inside, so that a root leaves targets only with the last of them.
	private List <Collider> inRange;
	private Transform shootingPoint;

	private void Awake()
	{
		SetStats ();
	}

	private void Start () 
	{
		base.Start();
		type = BuildingType.Tower;
		arrow = Resources.Load <GameObject> ("Weapons/BasicArrow");
		targets = new List <GameObject> ();
		inRange = new List <Collider> ();
		shootingPoint = transform.Find ("Head").Find ("Center");
		// The first attempt is immediate, then one every 2 seconds; the call is by name, so Attack
		// must keep that name.
		InvokeRepeating ("Attack", 0.0f, 2.0f);
	}

	private void OnTriggerEnter (Collider other)
	{
		// Colliders are grouped by their root, so a unit with several colliders is one target.
		Transform root = other.transform.root;
		if (IsEnemy (root.gameObject))
		{
			// The Contains checks keep both lists free of duplicates when the same collider enters
			// again.
			if (!inRange.Contains (other))
				inRange.Add (other);
			if (!targets.Contains (root.gameObject))
				targets.Add (root.gameObject);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		// A root stays while another of its colliders is inside; destroyed colliders send no exit
		// and are dropped here. Removing a root that is not listed does nothing.
		inRange.RemoveAll (c => c == null || c == other);
		if (!inRange.Exists (c => c.transform.root == other.transform.root))
			targets.Remove (other.transform.root.gameObject);
	}

	private void Attack ()
	{
		if (targets.Count != 0)
			{
				// Picks random target
				GameObject target = targets [Random.Range (0, targets.Count)];
			// Removes from lists destroyed targets
			while (target == null)
			{
				// target == null is also true for a destroyed Unity object, which is how destroyed
				// targets are caught and dropped.
				targets.Remove (target);
				if (targets.Count != 0)
                    {
					target = targets [Random.Range (0, targets.Count)];
                    }
                    else
                    {
						break;
                    }
			}

			// Shoots
			if (target != null)
                {
					ShootAt (target);
                }
			}
	}

	private void ShootAt (GameObject target)
		{
			// Damage, from the tower's Power stat, is dealt before the arrow is spawned, so the
			// hit does not wait for the arrow to arrive.
			DealDamage (target);
			shootingPoint.LookAt (target.transform);
			// The -90 degree yaw turns the arrow model relative to the shooting point; its travel
			// direction is set separately from the point's first child.
			GameObject newArrow = Instantiate (arrow, shootingPoint.position, shootingPoint.rotation * Quaternion.Euler(0,-90,0));
			newArrow.transform.parent = null;
			newArrow.GetComponent<Arrow>().direction = shootingPoint.GetChild(0).forward;
			newArrow.transform.Find("Tip1").GetComponent<ArrowTip>().exception = this.gameObject;
			newArrow.GetComponentInChildren<WeaponEnd>().enabled = false;
			// Each arrow is removed after two seconds, the same as the attack interval.
			Destroy (newArrow, 2.0f);
		}

	private void DealDamage (GameObject target)
	{
		target.GetComponent <CommonFunctions>().ReceiveDamage (GetComponent <Stats> ().GetStat ("Power"), this.gameObject);
	}
	
	public override void SetStats ()
	{
		List <BaseStat> stats = new List <BaseStat>();
		stats.Add (new BaseStat (30,  "Power"));
		stats.Add (new BaseStat (0,   "Armour"));
		stats.Add (new BaseStat (600, "Health"));
		stats.Add (new BaseStat (25,  "HealRate"));
		// BuildingIcon checks this Cost against resources, and DestructionIcon refunds a third of
		// it.
		stats.Add (new BaseStat (200, "Cost"));
		stats.Add (new BaseStat (15,  "BuildingTime"));
		stats.Add (new BaseStat (40,  "Exp"));
		GetComponent <Stats>().SetStats (stats);
	}
}
