/*
 * Adds combat, levelling and inventory handling on top of basic unit movement. Awake builds the
 * level slider and disables the unit's cameras; subclasses then set the aggro, flee and attack
 * radii, and Start copies the aggro radius onto the trigger sphere. Each frame, Update turns the
 * unit toward its target and either chases it or starts the attack coroutine, which deals damage
 * every two seconds and, once the target is gone, engages the nearest enemy in aggro range. Engage
 * is reached from trigger contact, damage notifications and the coroutine, and takes a new target
 * only when the unit has none and onMyWay is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AdvancedUnitFunctions : BasicUnitFunctions, IDamageObserver, IEngage
{
	public int experience;
	public Slider levelSlider;
	private ParticleSystem levelUp;
	public Equipment equipment;
	public GameObject unitCamera;
	public GameObject aimCamera;

	/// <summary>
	/// Starts at 1 in Awake; AddExp and LevelUp stop changing it at maxLevel.
	/// </summary>
	private int level;
	private const int maxLevel = 10;

	protected float aggroRadius;
	protected float fleeRadius;
	protected float attackDistance;

	private Text levelText;
	private bool attacking;

	/// <summary>
	/// The radius fields stay zero here; subclasses such as Archer assign them after calling this.
	/// </summary>
	protected void Awake()
	{
		base.Awake();
		experience = 0;
		level = 1;
		// The slider and its text must exist before ToggleLevelSlider at the end writes to the
		// text.
		InstantiateLevelSlider();
		levelUp = Resources.Load<ParticleSystem>("OtherPrefabs/LevelUp");
		equipment = GetComponent<Equipment>();
		unitCamera = transform.Find("Camera").gameObject;
		unitCamera.SetActive(false);
		// Monsters have no aim camera or highlight child, so these lookups run only for other unit
		// types.
		if(type != UnitType.Monster)
		{
			aimCamera = transform.Find("RHand").gameObject;
			aimCamera = aimCamera.transform.Find("Aim").gameObject;
			aimCamera.SetActive(false);
			transform.Find("Highlight").gameObject.SetActive(false);
		}
		attacking = false;
		ToggleLevelSlider(false);
	}

	private void InstantiateLevelSlider()
	{
		levelSlider = transform.Find("LevelCanvas").Find("LevelSlider").GetComponent<Slider>();			
		// Size scales with screen width; the position then puts the slider's right edge at the
		// screen's right edge and its centre a quarter of its height below the top.
		levelSlider.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.17309205f, Screen.width * 0.070810385f);
		Rect sliderRect = levelSlider.GetComponent<RectTransform>().rect;
		levelSlider.GetComponent<RectTransform>().position = new Vector2(Screen.width - sliderRect.width/2, Screen.height - sliderRect.height/4);
		levelSlider.value = experience;
		levelText = levelSlider.transform.Find("Level").GetComponent<Text>();
		levelText.GetComponent<RectTransform>().sizeDelta = levelSlider.GetComponent<RectTransform>().sizeDelta;
		levelText.GetComponent<RectTransform>().position = new Vector2(Screen.width - sliderRect.width/2, Screen.height - sliderRect.height/4);
		// For example, a 1080-pixel-wide screen gives a font size of 40 by integer division.
		levelText.fontSize = Screen.width / 27;
	}

	protected void Start()
	{
		base.Start();
		AddIconAtIndex(0, new HealthPotionIcon(gameObject));
		RegisterObserver(this);
		// Only the first trigger sphere is resized; it is the aggro range that lets OnTriggerEnter
		// engage enemies.
		foreach(SphereCollider col in GetComponents<SphereCollider>())
		{
			if(col.isTrigger)
			{
				col.radius = aggroRadius;
				break;
			}
		}
	}

	protected void Update () 
	{
		base.Update();
		if(target != null)
		{
			Quaternion lookRotation = Quaternion.LookRotation(target.position - transform.position);
			// The lerp factor grows with Speed, so faster units turn faster; a factor of 1 or more
			// snaps straight to the target direction.
			float time = Time.deltaTime * GetComponent<Stats>().GetStat("Speed");
			transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, time);
			float dist = TrueDistance(target);
			// Within attack range the agent halts and one attack coroutine is started; the
			// attacking flag stops a second one from starting each frame.
			if(dist < attackDistance)
			{
				navMeshAgent.isStopped = true;
				if(!attacking)
				{
					Attack();
				}
			}
			else if(dist < fleeRadius)
			{
				GoToPoint(target.position); 
			}
			else if(!target.GetComponent<Building>())
			{
				StopAttacking();
			}
		}
	}

	private void LevelUp()
	{
		if(level < maxLevel)
		{
			ParticleSystem effect = Instantiate(levelUp, transform);
			Destroy(effect.gameObject, 2.0f);
			// Subtracting the threshold keeps any surplus; at level 1 with 130 experience, 100 is
			// removed, leaving 30 toward level 2.
			experience -= ((level * 50) + 50);
			level++;
			GetComponent<Stats>().LevelUp();
			GetComponent<Manabar>().Restart();
			GetComponent<Healthbar>().Restart();
			levelText.text = "Level: " + level;
		}
	}

	private void DealDamage()
	{
		// Units without a weapon never deal damage, though the attack coroutine keeps running.
		if(target != null && equipment.HasWeapon())
		{
			target.GetComponent<CommonFunctions>().ReceiveDamage(GetComponent<Stats>().GetStat("Power"), gameObject);
		}
	}

	/// <summary>
	/// Runs until StopAttacking stops it or the target becomes null; t is the delay between hits,
	/// which Attack sets to 2 seconds.
	/// </summary>
	private IEnumerator AttackEnumerator(float t) 
	{
		while(true) 
		{
			if(target != null)
			{
				float distance = TrueDistance(target);
				if(distance <= attackDistance)
				{
					DealDamage();
					equipment.Attack();
				}
				// The wait happens even when out of range, so a target that comes back into range
				// is hit at most once per interval.
				yield return new WaitForSeconds (t);
			}
			else // target died
			{
				attacking = false;
				// After the target dies, the unit engages the nearest non-trigger enemy within
				// aggroRadius, if there is one.
				Transform closestEnemy = FindClosestEnemyInRadius(aggroRadius);
                if(closestEnemy != null) {
                    GetComponent<IEngage>().Engage(closestEnemy);
                }
				yield break;
			}
		}
	}

	public void StopAttacking()
	{
		// Stopping by name matches the way Attack starts the coroutine by name.
		StopCoroutine("AttackEnumerator");
		target = null;
		attacking = false;
	}

	protected void Attack()
	{
		attacking = true;
		// Passing 2.0 as the argument sets a two-second interval between hits.
		StartCoroutine("AttackEnumerator", 2.0f);
	}

	/// <summary>
	/// Only the first slot with a matching name changes: a count of 1 empties the slot and higher
	/// counts drop by one; with no match nothing happens.
	/// </summary>
	public void RemoveItem(string itemName)
	{
		for(int i = 0; i < slots.Count; i++)
		{
			if(slots[i] != null && slots[i].entityName == itemName)
			{
				if(slots[i].count == 1)
				{
					slots[i] = null;
				}
				else
				{
					slots[i].count--;
				}
				break;
			}
		}
	}

	/// <summary>
	/// At maxLevel the call is ignored entirely.
	/// </summary>
	public void AddExp(int amount)
	{
		if(level < maxLevel)
		{
			experience += amount;
			DisplayText("+" + amount + "Exp", Color.yellow);
			// The threshold is level*50+50, so 100 at level 1 and 150 at level 2; one call raises
			// at most one level and leaves any surplus in experience.
			if(experience >= ((level * 50) + 50))
			{
				LevelUp();
			}
			if(level == maxLevel) experience = 0;
			// The slider shows the percentage of the threshold reached: at level 2 with 75
			// experience, val is 100/150 and the value is 50.
			float val = 100f/(level * 50 + 50);
			levelSlider.value = val * experience;
		}
	}

	public void Engage(Transform other) 
	{
        // Nothing happens while a target is already set, so the first enemy engaged is kept until
        // it dies or is dropped.
        if (!onMyWay && target == null && IsEnemy(other.gameObject))
        {
            if (TrueDistance(other) > attackDistance) {
                GoToPoint(other.position);
            }
            target = other;
			equipment.SetRTarget(target);
			equipment.SetLTarget(target);
		}
	}

	/// <summary>
	/// Damage observer callback registered in Start; in third-person mode the unit does not
	/// retaliate on its own.
	/// </summary>
	public void DamageReceived(int amount, GameObject attacker)
	{
		if(!ThirdPersonMode())
		{
			GetComponent<IEngage>().Engage(attacker.transform);
		}
	}

	public override void SetColor(Color c)
	{
		base.SetColor(c);
		// Besides the base tint, the body's first child gets the exact colour.
		transform.Find("Body").GetChild(0).GetComponent<Renderer>().material.color = c;
	}

	/// <summary>
	/// Empties every slot, clears each item's owner and returns the removed items; Death passes
	/// them to the loot box.
	/// </summary>
	public List<IIcon> RemoveAllItems() 
	{
		List<IIcon> toReturn = new List<IIcon>();
		for(int i = 0; i < slots.Count; i++)
		{
			if(slots[i] != null)
			{
				slots[i].owner = null;
				toReturn.Add(slots[i]);
				slots[i] = null;
			}
		}
		return toReturn;
	}

	public void ToggleLevelSlider(bool flag)
	{
		// Hiding the slider also blanks the level text.
		levelSlider.gameObject.SetActive(flag);
		if(flag)
		{
			levelText.text = "Level: " + level;
		}
		else
		{
			levelText.text = string.Empty;
		}
	}
}
