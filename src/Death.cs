/*
 * When Die runs, it spawns the unit's loot box at the unit's position and tints the box and its
 * particles by the unit's colour. It then moves the unit's equipment and inventory into the box
 * and destroys the unit's parent object.
 */
using UnityEngine;

public class Death : MonoBehaviour 
{
	public GameObject lootBox;

	private void Die()
	{
		GameObject deathClone = GameObject.Instantiate(lootBox, transform.position, transform.rotation);
		Material deathMat = deathClone.transform.Find("LootBox").GetComponent<Renderer>().material;
		Color deathColor = transform.root.GetComponent<CommonFunctions>().color;
		deathMat.color = GameMaster.GetNewColor(deathMat.color, deathColor);
		ParticleSystem ps = deathClone.GetComponentInChildren<ParticleSystem>();
		ParticleSystem.ColorOverLifetimeModule psColor = ps.colorOverLifetime;
		psColor.enabled = true;
		Gradient psGradient = new Gradient();
		// Particle colour runs from black to the unit colour moved two-thirds toward white while
		// fading out; a red of 0 becomes 0.67 and a red of 1 stays 1.
		psGradient.SetKeys(
			new GradientColorKey[] 
			{ 
				new GradientColorKey(Color.black, 0.0f), 
				new GradientColorKey(new Color((2+deathColor.r)/3,(2+deathColor.g)/3,(2+deathColor.b)/3,0.0f), 1.0f)
			},
			new GradientAlphaKey[] 
			{ 
				new GradientAlphaKey(1.0f, 0.0f), 
				new GradientAlphaKey(0, 1.0f) 
			});
		psColor.color = psGradient;
		TransferItems(deathClone.transform.Find("LootBox").GetComponent<ItemDatabase>());
		Destroy(transform.parent.gameObject);
	}

	private void TransferItems(ItemDatabase lootBox)
	{
		// Equipment goes into the box before inventory items.
		lootBox.AddItems(transform.root.GetComponent<Equipment>().RemoveAllEquipment());
		lootBox.AddItems(transform.root.GetComponent<AdvancedUnitFunctions>().RemoveAllItems());
	}
}
