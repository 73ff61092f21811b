using UnityEngine;

/// <summary>
/// Command-menu icon of a unit type trained by a building; count is the number queued. A
/// primary click queues one, the other click cancels one while any are queued.
/// </summary>
public class UnitIcon : IIcon
{
	private UnitType id;

	public UnitIcon(string name, string description, UnitType id, GameObject building, int cost)
	{
		this.entityName = name;
		this.icon = Resources.Load<Texture2D>("Icons/" + name);
		this.description = description + "\n\nCost: " + cost;
		this.id = id;
		this.owner = building;
	}

	public string entityName  { get; set; }
	public Texture2D icon     { get; set; }
	public string description { get; set; }
	public int count          { get; set; }
	public GameObject owner   { get; set; }

	public void Click(bool button)
	{
		if (button)
		{
			owner.GetComponent<UnitCreatorBuilding>().CreateUnit(id);
		}
		else if (count > 0)
		{
			owner.GetComponent<UnitCreatorBuilding>().StopCreating(id);
		}
	}
}
