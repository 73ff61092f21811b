/*
 * Hit-point bar: its maximum comes from the Health stat, it regenerates by HealRate and shows
 * green "HP" text. Subtract clamps at zero and always returns true. Restart rereads Health so a
 * levelled-up maximum takes effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class Healthbar : Valuebar
{
	void Start()
	{
		maxValue = GetComponent<Stats>().GetStat("Health");
		slider = transform.Find("Canvas").Find("HealthSlider").GetComponent<Slider>();
		statName = "HealRate";
		pointsType = "HP";
		textColor = Color.green;
		// Called last because Valuebar.Start reads the slider, statName and maxValue set above.
		base.Start();
	}

	public override bool Subtract(int amount)
	{
		if (amount > value)
		{
			value = 0;
		}
		else
		{
			value -= amount;
		}
		return true;
	}

	public void Restart()
	{
		maxValue = GetComponent<Stats>().GetStat("Health");
		base.Restart();
	}
}
