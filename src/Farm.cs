/*
 * Farm that adds 50 resources to its owner's StrategicData every 20 seconds, starting 20 seconds
 * after Start. Each payout shows a white "+50" label under the farm's canvas and destroys it after
 * 0.95 seconds. The canvas is turned toward the current camera every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Farm : Building
{
	GameObject text;
	Transform canvas;
	const int toGenerate = 50;

	void Awake()
	{
		SetStats();
	}

	void Start()
	{
		base.Start();
		type = BuildingType.Farm;
		text = Resources.Load<GameObject>("OtherPrefabs/FarmTextParent");
		canvas = transform.Find("Canvas");
		InvokeRepeating("MakeResources", 20.0f, 20.0f);
	}

	/// <summary>
	/// Hides the base Update, so it calls base.Update itself to keep the empty-health termination
	/// check running.
	/// </summary>
	void Update()
	{
		base.Update();
		canvas.LookAt(GameMaster.currentCamera.transform.position);
	}

	void MakeResources()
	{
		// Goes through coreController, so the farm must have an owner assigned before the first
		// payout.
		coreController.GetComponent<StrategicData>().resources += toGenerate;
		var label = Instantiate(text, canvas);
		label.GetComponentInChildren<Text>().color = Color.white;
		label.GetComponentInChildren<Text>().text = "+" + toGenerate;
		Destroy(label, 0.95f);
	}

	public override void SetStats()
	{
		var stats = new List<BaseStat>();
		stats.Add(new BaseStat(0, "Armour"));
		stats.Add(new BaseStat(500, "Health"));
		stats.Add(new BaseStat(0, "Speed"));
		stats.Add(new BaseStat(25, "HealRate"));
		stats.Add(new BaseStat(200, "Cost"));
		stats.Add(new BaseStat(10, "BuildingTime"));
		stats.Add(new BaseStat(20, "Exp"));
		GetComponent<Stats>().SetStats(stats);
	}
}
