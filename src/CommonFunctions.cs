/*
 * Shared state and behaviour for units and buildings: team, owning controller and its
 * StrategicData, nine icon slots, and damage observers. Update terminates the object once its
 * health bar has started and is empty. ReceiveDamage reduces the hit by armour, credits the
 * killing unit with experience, and notifies observers.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CommonFunctions : PlayerOrAISetup
{
	public GameObject coreController;
	public int team;
	public int agent;
	public Color color;
	public List<IIcon> slots;
	public StrategicData strategicData;
	List<IDamageObserver> observers;

	/// <summary>
	/// Slots and observers are created here, so subclasses must call base.Start before AddIcon,
	/// AddIconAtIndex or RegisterObserver.
	/// </summary>
	protected void Start()
	{
		slots = new List<IIcon>();
		for (int i = 0; i < 9; i++)
		{
			slots.Add(null);
		}
		if (coreController != null)
		{
			strategicData = coreController.GetComponent<StrategicData>();
		}
		observers = new List<IDamageObserver>();
	}

	protected void Update()
	{
		if (GetComponent<Healthbar>().Empty() && GetComponent<Healthbar>().Started())
		{
			Terminate();
		}
	}

	public abstract void Terminate();

	public void ReceiveDamage(int dmg, GameObject attacker)
	{
		// Armour is subtracted flat: 30 damage against 10 armour deals 20. If armour is at least
		// the damage, nothing happens and no observer is told.
		int res = dmg - GetComponent<Stats>().GetStat("Armour");
		if (res > 0)
		{
			// Kill credit goes only to the hit that brings a non-empty bar to zero, and only when
			// the attacker is tagged Unit. The attacker gains this object's Exp stat.
			if (!GetComponent<Healthbar>().Empty() && res >= GetComponent<Healthbar>().value && attacker.tag == "Unit")
			{
				attacker.GetComponent<AdvancedUnitFunctions>().AddExp(GetComponent<Stats>().GetStat("Exp"));
			}
			GetComponent<Healthbar>().Subtract(res);

			foreach (var obs in observers)
			{
				if (obs != null)
				{
					obs.DamageReceived(res, attacker);
				}
			}
		}
	}

	/// <summary>
	/// Fills the first empty slot; returns false when all slots are taken.
	/// </summary>
	protected bool AddIcon(IIcon toAdd)
	{
		for (var i = 0; i < slots.Count; i++)
		{
			if (slots[i] == null)
			{
				slots[i] = toAdd;
				return true;
			}
		}
		return false;
	}

	protected bool AddIconAtIndex(int index, IIcon toAdd)
	{
		if (index < slots.Count && slots[index] == null)
		{
			slots[index] = toAdd;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns −1 when the entity has no Stats component.
	/// </summary>
	public int GetStat(GameObject entity, string name)
	{
		if (entity.GetComponent<Stats>() == null)
		{
			return -1;
		}
		else
		{
			return entity.GetComponent<Stats>().GetStat(name);
		}
	}

	/// <summary>
	/// Only Unit- or Building-tagged objects can be enemies, and they must carry a CommonFunctions
	/// component.
	/// </summary>
	public bool IsEnemy(GameObject go)
	{
		if (go.tag == "Unit" || go.tag == "Building")
		{
			return (team != go.GetComponent<CommonFunctions>().team);
		}
		return false;
	}

	public void RegisterObserver(IDamageObserver obs)
	{
		observers.Add(obs);
	}

	protected Color GetNewColor(Color original)
	{
		return GameMaster.GetNewColor(original, color);
	}

	public virtual void SetStats()
	{
	}

	/// <summary>
	/// Objects without CommonFunctions count as being on a different team.
	/// </summary>
	public bool CompareTeams(GameObject other)
	{
		if (!other.GetComponent<CommonFunctions>())
		{
			return false;
		}
		return other.GetComponent<CommonFunctions>().team == team;
	}
	public abstract void SetColor(Color c);
}
