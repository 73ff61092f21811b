/*
 * Worker unit that walks to a chosen site, turns into a construction smoke object and then into
 * the finished building. SetBuildingSite sends it off. Update calls Build once the worker is
 * within reach, or drops the job if the agent was sent elsewhere. Build pays the cost, spawns the
 * smoke with the worker's team and colour, and hides the worker. FinishBuilding places the
 * building, carries over the damage the smoke took and brings the worker back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Worker : BasicUnitFunctions, IEngage
{
    public GameObject toBuild;
    public bool buildingInitiated;
    private Vector3 buildingSite;
    private GameObject smoke;

    private void Awake()
    {
        SetStats();
        base.Awake();
        type = UnitType.Worker;
    }

    private void Start()
    {
        base.Start();
        AddIcon(new BuildingIcon("Base", "The sturdiest building, allows player to create Workers.", gameObject));
        AddIcon(new BuildingIcon("Barracks", "The building which produces fighter units.", gameObject));
        AddIcon(new BuildingIcon("Farm", "The building which produces resources.", gameObject));
        AddIcon(new BuildingIcon("Tower", "An offensive structure capable of attacking from a distance.", gameObject));


    }

    private void Update()
    {
        base.Update();
        if (!GameMaster.Paused())
        {
            if (buildingInitiated)
            {
                // The site counts as reached within 1 unit on both x and z, ignoring height; e.g.
                // site (10,0,10) and worker (10.8,3,9.5) builds.
                if (Mathf.Abs(buildingSite.x - transform.position.x) <= 1)
                {
                    if (Mathf.Abs(buildingSite.z - transform.position.z) <= 1)
                    {
                        Build();
                        return;
                    }
                }
            }
            if (buildingInitiated)
            {
                // A destination that no longer matches the site on x or z means the worker was
                // redirected, so the job is dropped.
                if (GetComponent<NavMeshAgent>().destination.x != buildingSite.x || GetComponent<NavMeshAgent>().destination.z != buildingSite.z)
                {
                    buildingInitiated = false;
                }

            }
        }
    }

    public void SetBuildingSite(Vector3 point)
    {
        buildingSite = point;
        GoToPoint(point);
        buildingInitiated = true;
    }

    private void Build()
    {
        int buildingTime = toBuild.GetComponent<Stats>().GetStat("BuildingTime");
        int cost = toBuild.GetComponent<Stats>().GetStat("Cost");
        // Nothing is built or paid for when resources fall short.
        if (GetComponent<CommonFunctions>().strategicData.CheckResources(cost))
        {
            smoke = Instantiate(Resources.Load<GameObject>("Buildings/Smoke"), transform.position, Quaternion.identity);

            GameObject miniMapIcon = toBuild.transform.Find("MinimapIcon").gameObject;
            // A copy of the building's minimap icon is shown on the smoke while it stands.
            Instantiate(miniMapIcon, smoke.transform);
            Smoke smokeScript = smoke.GetComponent<Smoke>();
            smokeScript.coreController = coreController;
            smokeScript.team = team;
            smokeScript.agent = agent;
            smokeScript.SetColor(color);
            smokeScript.SetPlayerOrAI(PlayerOrAI());
            smokeScript.SetWorker(gameObject);
            // The smoke gets the building's time and health, and carries its cost and Exp as stat
            // bonuses.
            smokeScript.SetParameters(buildingTime, toBuild.GetComponent<Stats>().GetStat("Health"));
            smokeScript.AddStatBonus(cost, "Cost");
            smokeScript.AddStatBonus(toBuild.GetComponent<Stats>().GetStat("Exp"), "Exp");
            GetComponent<BasicUnitFunctions>().strategicData.SubtractResources(cost);
            if (PlayerOrAI())
            {
                coreController.GetComponent<PlayerStratControls>().ToggleUnitSelection(gameObject, false);
            }
            // The worker is hidden, and so stops updating, until FinishBuilding reactivates it.
            gameObject.SetActive(false);
        }
        // Cleared even when resources were short, so the worker must be given the site again.
        buildingInitiated = false;
    }

    public void FinishBuilding()
    {
        if (smoke != null)
        {
            buildingSite = GameMaster.OnTopOfTerrain(buildingSite);
            GameObject createdBuilding = Instantiate(toBuild, buildingSite, Quaternion.identity);
            Building buildingScript = createdBuilding.GetComponent<Building>();
            buildingScript.coreController = coreController;
            buildingScript.team = team;
            buildingScript.agent = agent;
            buildingScript.SetColor(color);
            buildingScript.SetPlayerOrAI(PlayerOrAI());
            // The building starts with the smoke's max health minus the damage the smoke took;
            // e.g. 300 max and 40 damage gives 260.
            createdBuilding.GetComponent<Healthbar>().SetStartValue(smoke.GetComponent<Healthbar>().maxValue - smoke.GetComponent<Smoke>().damage);
            smoke.transform.Find("Canvas").gameObject.SetActive(false);
            // The smoke's canvas is hidden now, and DestroySmoke half a second later removes the
            // smoke only if that canvas is still hidden.
            Invoke("DestroySmoke", .5f);
            // The worker reappears 5 units further along z from where it was hidden.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5);
            gameObject.SetActive(true);
            strategicData.buildings.Add(createdBuilding);
            if (!PlayerOrAI())
            {
                // AI-controlled workers call IncreaseRadius on their WorkerAI after each building.
                GetComponent<WorkerAI>().IncreaseRadius();
            }
        }
    }
    
    private void DestroySmoke()
    {
        if (!smoke.transform.Find("Canvas").gameObject.activeSelf)
        {
            Destroy(smoke);
        }
    }

    public void Engage(Transform t)
    {
        
    }

    public override void SetColor(Color c)
    {
        base.SetColor(c);
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
        var col = particles.colorOverLifetime;
        col.enabled = true;
        Gradient grad = new Gradient();
        // Particles fade from black to the team colour moved two-thirds toward white, with alpha
        // going from 1 to 0; e.g. red (1,0,0) ends at (1,0.67,0.67).
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(new Color(((2 + c.r) / 3), ((2 + c.g) / 3), ((2 + c.b) / 3), 0), 1f) }, new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(0f, 1f) });
        col.color = grad;
    }

    public override void SetStats()
    {
        List<BaseStat> baseStats = new List<BaseStat>
        {
            new BaseStat(0, "Power"),
            new BaseStat(0, "Armour"),
            new BaseStat(100, "Health"),
            new BaseStat(0, "Mana"),
            new BaseStat(10, "Speed"),
            new BaseStat(25, "HealRate"),
            new BaseStat(0, "ManaRegRate"),
            new BaseStat(20, "Cost"),
            new BaseStat(10, "BuildingTime"),
            new BaseStat(10, "Exp")
        };
        GetComponent<Stats>().SetStats(baseStats);
    }
}
