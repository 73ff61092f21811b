/*
 * Construction-site placeholder. SetParameters gives it a Health bonus equal to the target
 * building's maximum, starts its bar at 1, and runs a coroutine that adds 10 HP per step. Filling
 * takes about the given time. Because it registers itself as a damage observer, damage taken
 * lowers the finish threshold. Once reached, the owning Worker's FinishBuilding is called. The
 * minimap icon pulses between about 0.2 and 0.8 alpha, and destroying the site reactivates the
 * stored worker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Smoke : Building, IDamageObserver
{
    int amount;
    Healthbar health;
    public GameObject worker;
    SpriteRenderer sr;
    bool fadeDirection;
    public int damage;

    void Awake()
    {
        SetStats();
    }

    void Start()
    {
        base.Start();
        fadeDirection = true;
        damage = 0;
        // The icon here is a child named "MinimapIcon(Clone)", which is why SetColor is overridden
        // instead of using Building's lookup of "MinimapIcon".
        sr = transform.Find("MinimapIcon(Clone)").GetComponent<SpriteRenderer>();
        RegisterObserver(this);
        type = BuildingType.Smoke;
    }

    void Update()
    {
        base.Update();
        ChangeColorAlpha(fadeDirection);
        // Alpha falls 0.5 per second while fadeDirection is true and rises otherwise. It flips
        // below 0.2 and above 0.8, taking roughly 1.2 seconds each way.
        if (sr.color.a < 0.2f)
        {
            fadeDirection = false;
        }
        else if (sr.color.a > 0.8f)
        {
            fadeDirection = true;
        }
    }

    void OnDestroy()
    {
        if (worker != null)
        {
            worker.SetActive(true);
        }
    }

    IEnumerator HealthFillUp(float t)
    {
        while (true)
        {
            health.Replenish(amount);
            // Started() guards the first steps: before the bar's Start, maxValue is 0 and the
            // check would pass at once. For example, with maxHealth 1000 and 100 damage taken, the
            // site finishes at 900.
            if (health.Started() && health.value >= health.maxValue - damage)
            {
                worker.GetComponent<Worker>().FinishBuilding();
                break;
            }
            yield return new WaitForSeconds(t);
        }
    }

    void ChangeColorAlpha(bool flag)
    {
        float invert;
        if (flag)
        {
            invert = -0.5f;
        }
        else
        {
            invert = 0.5f;
        }
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a + (invert * Time.deltaTime));
    }

    public void SetParameters(float time, int maxHealth)
    {
        amount = 10;
        // Step interval: time 25 with maxHealth 1000 gives 25·10/1000 = 0.25 seconds. That makes
        // 100 steps, about 25 seconds in total.
        time = time * amount / maxHealth;
        // The base Health is 0, so this bonus makes the Health stat equal to maxHealth. It and
        // SetStartValue only shape the bar if called before the Healthbar's Start reads them.
        AddStatBonus(maxHealth, "Health");
        health = GetComponent<Healthbar>();
        health.SetStartValue(1);
        StartCoroutine(HealthFillUp(time));
    }

    public override void SetColor(Color c)
    {
        color = c;
        transform.Find("MinimapIcon(Clone)").GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, 0.8f);
    }

    public void SetWorker(GameObject worker)
    {
        this.worker = worker;
    }

    /// <summary>
    /// Receives the armour-reduced amount from CommonFunctions.ReceiveDamage.
    /// </summary>
    public void DamageReceived(int amount, GameObject attacker)
    {
        damage += amount;
    }

    public override void SetStats()
    {
        var stats = new List<BaseStat>();
        stats.Add(new BaseStat(0, "Armour"));
        stats.Add(new BaseStat(0, "Health"));
        stats.Add(new BaseStat(0, "HealRate"));
        stats.Add(new BaseStat(0, "Cost"));
        stats.Add(new BaseStat(0, "BuildingTime"));
        stats.Add(new BaseStat(0, "Exp"));
        GetComponent<Stats>().SetStats(stats);
    }
	
    /// <summary>
    /// Wraps one value as a BaseStat so Stats.AddStatBonuses adds it as a flat bonus to the stat
    /// with that name.
    /// </summary>
    public void AddStatBonus(int value, string name)
    {
        Stats stats = GetComponent<Stats>();
        var bonuses = new List<BaseStat>();
        bonuses.Add(new BaseStat(value, name));
        stats.AddStatBonuses(bonuses);
    }
}
