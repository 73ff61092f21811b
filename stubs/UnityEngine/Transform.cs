// A stand-in for the Unity engine: Transform and RectTransform (position and rotation under parents; scale is kept but not applied).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public Transform root => parentTransform is null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : (parentTransform.rotation * localRotation).Normalized();
			set => localRotation = parentTransform is null ? value : (Quaternion.Inverse(parentTransform.rotation) * value).Normalized();
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasRoot = parentTransform is null;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (!gameObject.isTemplate)
			{
				if (wasRoot && !(p is null)) Engine.RemoveRoot(gameObject);
				else if (!wasRoot && p is null) Engine.AddRoot(gameObject);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		/// <summary>
		/// Only direct children with this exact name are matched; unlike Unity's Find, a name with
		/// slashes is not read as a path to a deeper descendant.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (var c in children) if (c.gameObject.name == n) return c;
			return null;
		}

		public void Translate(Vector3 t) => Translate(t, Space.Self);

		public void Translate(Vector3 t, Space space) => position += space == Space.Self ? rotation * t : t;

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);

		public void Rotate(Vector3 euler, Space space)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = (localRotation * q).Normalized();
			else rotation = (q * rotation).Normalized();
		}

		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

		public void Rotate(Vector3 axis, float angle, Space space)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (space == Space.Self) localRotation = (localRotation * q).Normalized();
			else rotation = (q * rotation).Normalized();
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = (q * rotation).Normalized();
		}

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
		}
	}

	/// <summary>A UI transform: its rect's size is sizeDelta; position is the plain transform position.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition;
		/// <summary>
		/// The pivot is always the centre here, while Unity takes the rect's corner from the
		/// RectTransform's pivot.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
