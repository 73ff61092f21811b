/*
 * Puts a worker into building-placement mode. The constructor loads the building prefab to add its
 * cost to the description. A left click clears any placement already under way and checks the
 * agent's resources against that cost. If there is enough, it hands the worker the prefab and
 * shows a placement outline.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class BuildingIcon : IIcon {

	public BuildingIcon (string name, string descr, GameObject worker)
	{
		this.entityName = name;	
		this.icon = Resources.Load <Texture2D> ("Icons/" + name);
		GameObject building = Resources.Load <GameObject> ("Buildings/" + name);
		// SetStats is called on the loaded prefab so its Stats component has values before Cost is
		// read, as Click also does.
		building.GetComponent <CommonFunctions>().SetStats ();
		this.description = descr + "\n\nCost: " + building.GetComponent <Stats> ().GetStat ("Cost");
		this.owner = worker;
	}

	public string entityName  {get; set;}
	public Texture2D icon     {get; set;}
	public string description {get; set;}
	public int count          {get; set;}
	public GameObject owner   {get; set;}

	public void Click (bool button)
	{
		if (button)
		{
			// New building, removes the old one
			if (owner.GetComponent <Worker> ().buildingInitiated) 
			{ 
				Object.Destroy (owner.GetComponent <WorkerControls>().outline);
				owner.GetComponent <WorkerControls>().outline = null;
				owner.GetComponent <UnityEngine.AI.NavMeshAgent>().isStopped = true; 
				owner.GetComponent <Worker> ().buildingInitiated = false;
			}
			// Entered when no outline is showing; if buildingInitiated was set, the block above
			// has just cleared the outline.
			if (owner.GetComponent <WorkerControls> ().outline == null)
			{
				// Unlike the constructor, spaces are removed from the name here, so a name "A B"
				// loads Buildings/AB.
				GameObject building = Resources.Load <GameObject> ("Buildings/" + Regex.Replace (entityName, " ", string.Empty));
				building.GetComponent <CommonFunctions>().SetStats ();
				// Resources are only checked here; nothing is subtracted.
				if (owner.GetComponent <CommonFunctions>().strategicData.CheckResources (building.GetComponent <Stats>().GetStat ("Cost")))
				{
					owner.GetComponent <Worker>().toBuild = building;
					owner.GetComponent <WorkerControls>().
					SetOutline (Resources.Load <GameObject> ("Buildings/Outlines/" + Regex.Replace (entityName, " ", string.Empty) + "Outline"));
				}
				
			}
		}
		
	}
}
