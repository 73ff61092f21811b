/*
 * Abstract integer bar mirrored to a UI slider every frame, with the slider turned toward the
 * camera. Start uses startValue if one was set, otherwise the maximum. It then regenerates one
 * point every 10/stat seconds. Subclasses assign slider, statName and maxValue before calling
 * base.Start, and Empty stays false until Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Valuebar : MonoBehaviour
{
	public int maxValue;
	public int value;
	protected Slider slider;
	protected string statName;
	protected Color textColor;
	protected string pointsType;
	bool started;
	bool lookAtCamera;
	/// <summary>
	/// −1 marks "unset"; SetStartValue takes effect only if called before Start.
	/// </summary>
	int startValue = -1;

	protected void Start()
	{
		lookAtCamera = true;
		if (startValue > -1)
		{
			value = startValue;
		}
		else
		{
			value = maxValue;
		}
		slider.value = value;
		slider.maxValue = maxValue;
		slider.minValue = 0;
		// HealRate 25 gives one point every 0.4 seconds, i.e. 2.5 points per second.
		InvokeRepeating("Regenerate", 0.0f, 10f / GetComponent<Stats>().GetStat(statName));
		started = true;
	}

	protected void Update()
	{
		slider.value = value;
		if (lookAtCamera)
		{
			slider.transform.LookAt(GameMaster.currentCamera.transform.position);
		}
	}
	private void Regenerate()
	{
		if (value < maxValue)
		{
			value += 1;
		}
	}

	public void Replenish(int amount)
	{
		if (GetComponent<BasicUnitFunctions>())
		{
			// Floating text appears only on objects with BasicUnitFunctions and shows the
			// requested amount, even if the value is clamped.
			GetComponent<BasicUnitFunctions>().DisplayText("+" + amount + pointsType, textColor);
		}
		if (value + amount <= maxValue)
		{
			value += amount;
		}
		else
		{
			value = maxValue;
		}
	}

	/// <summary>
	/// CancelInvoke drops the old schedule first so regeneration does not run twice.
	/// </summary>
	protected void Restart()
	{
		value = maxValue;
		slider.value = value;
		slider.maxValue = maxValue;
		slider.minValue = 0;
		CancelInvoke();
		InvokeRepeating("Regenerate", 0.0f, 10f / GetComponent<Stats>().GetStat(statName));
	}

	public bool Empty()
	{
		if (started)
			return value == 0;
		return false;
	}

	public abstract bool Subtract(int amount);

	public bool Started()
	{
		return started;
	}

	public void SetStartValue(int sv)
	{
		startValue = sv;
	}
}
