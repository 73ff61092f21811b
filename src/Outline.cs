/*
 * Placement ghost for a building. It counts overlapping solid colliders and other outlines,
 * ignoring anything whose root is tagged Unit. While the count is above zero, its children turn
 * red and Buildable reports false. When the count returns to zero they turn green and it becomes
 * buildable again.
 */
using UnityEngine;

public class Outline : MonoBehaviour
{
	Renderer[] renderableChildren;
	Color red;
	Color green;
	int triggerCounter;
	bool buildable = true;

	void Start()
	{
		triggerCounter = 0;
		green = new Color32(102, 255, 71, 98);
		red = new Color32(255, 102, 71, 98);
		renderableChildren = GetComponentsInChildren<Renderer>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.tag != "Unit")
		{
			// Trigger colliders count only when they belong to another outline.
			if (!other.isTrigger || other.transform.root.tag == "Outline")
			{
				// Recolours only on the change from 0 to 1 overlaps; further overlaps just raise
				// the count.
				if (triggerCounter == 0)
				{
					foreach (var child in renderableChildren)
					{
						child.material.color = red;
					}
					buildable = false;
				}
				triggerCounter++;
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.transform.root.tag != "Unit")
		{
			if (!other.isTrigger || other.transform.root.tag == "Outline")
			{
				triggerCounter--;
				if (triggerCounter == 0)
				{
					foreach (var child in renderableChildren)
					{
						child.material.color = green;
					}
					buildable = true;
				}
			}
		}
	}

	public bool Buildable()
	{
		return buildable;
	}
}
