// A stand-in for the Unity engine: uGUI buttons, sliders, texts and images, and UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke()
		{
			foreach (var l in listeners.ToArray())
			{
				try { l(); }
				catch (System.Exception e) { Engine.LogException(l.Method.DeclaringType?.Name + "." + l.Method.Name, e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic { }

	public class Selectable : Behaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		[System.NonSerialized] ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => clicked; set => clicked = value; }
	}

	/// <summary>Its value is kept between minValue and maxValue.</summary>
	public class Slider : Selectable
	{
		float current;
		public float minValue;
		public float maxValue = 1;

		public float value
		{
			get => Mathf.Clamp(current, minValue, maxValue);
			set
			{
				// Setting value fires no onValueChanged here, unlike Unity's Slider.
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == current) return;
				current = v;
			}
		}
	}
}
