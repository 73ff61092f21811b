/*
 * Wild monster unit on team -1. When it has no target and its agent is stopped, it wanders to a
 * random point around startingPoint after a one-second delay. It sets its own stats and ranges,
 * drops a monster loot box and is set as AI-controlled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Monster : AdvancedUnitFunctions
{
    bool moveInvoked;
    float distance;
    public Vector3 startingPoint;

    private void Awake()
    {
        SetStats();
        type = UnitType.Monster;
        base.Awake();
        attackDistance = 2f;
        aggroRadius = 10f;
        fleeRadius = 12f;
    }

    private void Start()
    {
        base.Start();
        distance = 20f;
        // The agent starts stopped, so the first Update already schedules a wander.
        navMeshAgent.isStopped = true;
        moveInvoked = false;
        team = -1;
        GetComponentInChildren<Death>().lootBox = Resources.Load<GameObject>("Loot Boxes/MonsterLootBox");
        SetPlayerOrAI(false);
    }

    private void Update()
    {
        base.Update();
        // moveInvoked allows only one pending Move at a time during the one-second delay.
        if (!moveInvoked && target == null && navMeshAgent.isStopped)
        {
            moveInvoked = true;
            Invoke("Move", 1);
        }
        if (target == null)
        {
	    GetComponentInChildren<Animator>().SetBool("Attack", false);
        }

    }

    private void Move()
    {
        // The x and z offsets are each drawn from -20 to 20; e.g. startingPoint (5,0,5) with
        // offsets 12 and -7 gives (17,0,-2).
        GoToPoint(new Vector3(startingPoint.x + UnityEngine.Random.Range(-distance, distance), startingPoint.y, startingPoint.z + UnityEngine.Random.Range(-distance, distance)));
        moveInvoked = false;
    }

    public override void SetColor(Color c)
    {
        color = c;
        transform.Find("MinimapIcon").GetComponent<SpriteRenderer>().color = c;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            // Only materials with a _Color property are tinted, using GetNewColor on their current
            // colour.
            if (r.material.HasProperty("_Color"))
            {
                r.material.color = GetNewColor(r.material.color);
            }
        }
    }

    public override void SetStats()
    {
        List<BaseStat> baseStats = new List<BaseStat>
        {
            new BaseStat(30, "Power", 0.2f),
            new BaseStat(5, "Armour", 0.2f),
            new BaseStat(100, "Health", 0.2f),
            new BaseStat(0, "Mana"),
            new BaseStat(3, "Speed", 0.2f),
            new BaseStat(10, "HealRate", 0.2f),
            new BaseStat(0, "ManaRegRate"),
            new BaseStat(0, "Cost"),
            new BaseStat(0, "BuildingTime"),
            new BaseStat(20, "Exp", 0.5f)

        };
        GetComponent<Stats>().SetStats(baseStats);
    }
}
