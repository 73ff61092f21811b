/*
 * Every 11 seconds, orders a worker from the Base while the side has fewer than 3 workers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseAI : AI
{
	AIMain main;

	void Start()
	{
		main = GetComponent<Building>().coreController.GetComponent<AIMain>();
		StartCoroutine(ActionCycle(11));
	}

	IEnumerator ActionCycle(float t)
	{
		while (true)
		{
			// Counts workers through AIMain, so units missing from StrategicData.units are not
			// counted.
			if (main.NumOfUnitsOfType(UnitType.Worker) < 3)
			{
				GetComponent<Base>().CreateWorker();
			}
			yield return new WaitForSeconds(t);
		}
	}
}
