/*
 * Mage unit that sets its base stats and ranges and starts with a staff and two spells. Each frame
 * it switches the staff between melee and ranged by distance to its target.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mage : AdvancedUnitFunctions
{
    private void Awake()
    {
        // Stats and type are set before base.Awake runs and the ranges after it, so these values
        // are the ones that stand.
        SetStats();
        type = UnitType.Mage;
        base.Awake();
        attackDistance = 8f;
        aggroRadius = 14f;
        fleeRadius = 16f;
    }

    private void Start()
    {
        base.Start();
        GetComponent<Equipment>().Equip(new BasicStaffIcon(gameObject));
        GetComponent<Spellbar>().AddSpell(new HealSpellIcon(gameObject));
        GetComponent<Spellbar>().AddSpell(new SAndDBuffSpellIcon(gameObject));
        GetComponentInChildren<Death>().lootBox = Resources.Load<GameObject>("Loot Boxes/MageLootBox");
    }

    private void Update()
    {
        base.Update();
        if (target != null)
        {
            float distance = TrueDistance(target);
            // Under 2.5 units the staff goes melee; e.g. a target 2 units away gives
            // SwitchRHand(false), and one 5 units away gives ranged.
            if (distance < 2.5f)
            {
                GetComponent<Equipment>().SwitchRHand(false);
            }
            else
            {
                GetComponent<Equipment>().SwitchRHand(true);
            }
        }
    }

    public override void SetStats()
    {
        List<BaseStat> baseStats = new List<BaseStat>
        {
            new BaseStat(12, "Power", 0.3f),
            new BaseStat(12, "Armour", 0.1f),
            new BaseStat(102, "Health", 0.2f),
            new BaseStat(102, "Mana", 0.2f),
            new BaseStat(10, "Speed", 0.2f),
            new BaseStat(10, "HealRate", 0.2f),
            new BaseStat(12, "ManaRegRate", 0.3f),
            new BaseStat(100, "Cost"),
            new BaseStat(30, "BuildingTime"),
            new BaseStat(20, "Exp", 0.5f)            
        };
        GetComponent<Stats>().SetStats(baseStats);
    }
}
