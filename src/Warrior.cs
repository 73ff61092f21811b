/*
 * Warrior unit that sets its base stats and short melee range, then starts with a sword, shield
 * and rage spells, and a warrior loot box.
 */
using System.Collections.Generic;
using UnityEngine;

public class Warrior : AdvancedUnitFunctions
{
    private void Awake()
    {
        // Stats and type come before base.Awake and the ranges after it, as in the other fighter
        // units.
        SetStats();
        type = UnitType.Warrior;
        base.Awake();
        attackDistance = 2f;
        aggroRadius = 12f;
        fleeRadius = 16f;
    }

    private void Start()
    {
        base.Start();
        // Equip runs in Start, after Awake has built the Equipment dictionaries and set the unit
        // type that the item is checked against.
        GetComponent<Equipment>().Equip(new BasicSwordIcon(gameObject));
        GetComponent<Spellbar>().AddSpell(new ShieldSpellIcon(gameObject));
        GetComponent<Spellbar>().AddSpell(new RageSpellIcon(gameObject));
        GetComponentInChildren<Death>().lootBox = Resources.Load<GameObject>("Loot Boxes/WarriorLootBox");
    }

    public override void SetStats()
    {
        List<BaseStat> baseStats = new List<BaseStat>
        {
            new BaseStat(13, "Power", 0.3f),
            new BaseStat(12, "Armour", 0.1f),
            new BaseStat(100, "Health", 0.3f),
            new BaseStat(100, "Mana", 0.3f),
            new BaseStat(10, "Speed", 0.1f),
            new BaseStat(12, "HealRate", 0.2f),
            new BaseStat(10, "ManaRegRate", 0.1f),
            new BaseStat(50, "Cost"),
            new BaseStat(20, "BuildingTime"),
            new BaseStat(20, "Exp", 0.5f)

        };
        GetComponent<Stats>().SetStats(baseStats);
    }
}
