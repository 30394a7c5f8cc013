// Stand-in for UnityEngine's objects: Object, GameObject and the components that the game and its scenes use
// (Transform with its hierarchy, RectTransform, Renderer, Material, Texture, Camera, BoxCollider, Animation, Canvas).
// Not Unity: only the members that are called, behaving as the engine does. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";

		internal bool destroyed;

		internal virtual bool isNull { get { return destroyed; } }

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// As Unity: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.isNull, bNull = (object)b == null || b.isNull;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && isNull; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							return c;
			return null;
		}

		// A deep copy of the original's hierarchy and components, placed in the scene at a world pose.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject copy = Copy(source, null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (original is GameObject)
				return copy;
			foreach (Component c in copy.components)
				if (c.GetType() == original.GetType())
					return c;
			return null;
		}

		static GameObject Copy(GameObject source, Transform parent)
		{
			GameObject go = new GameObject(source.name, source.transform.GetType());
			go.transform.SetParent(parent, false);
			go.tag = source.tag;
			go.active = source.active;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			for (int i = 1; i < source.components.Count; i++)
			{
				// MemberwiseClone keeps every reference as it was, so a copied script still points
				// at objects of the original hierarchy; Unity's Instantiate remaps references
				// inside the copied hierarchy to the new copies.
				Component c = source.components[i].Copy();
				c.gameObject = go;
				go.components.Add(c);
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, go.transform);
			return go;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			Engine.destroyQueue.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";

		public bool active = true;

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			Attach((Component)Activator.CreateInstance(transformType));
			foreach (Type t in components)
				if (t != transformType)
					Attach((Component)Activator.CreateInstance(t));
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Attach(new T());
		}

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// "Name" finds an active object by name; "/A/B" or "A/B" walks the hierarchy by path.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.isNull || go.name != path[0] || (name.StartsWith("/") && go.transform.parent != null))
					continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++)
					t = t.Find(path[i]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool isNull { get { return gameObject.destroyed; } }

		public Transform transform { get { return gameObject.transform; } }

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour)
				((MonoBehaviour)c).started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public enum Space { World, Self }

	// Enumerates its children, as Unity's.
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;

		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform value, bool keepWorldPose)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			if (!keepWorldPose)
				return;
			position = p;
			rotation = r;
			Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
			localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = localRotation * Quaternion.Euler(eulers);
			else
				rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>
		/// Matches direct children by exact name only; Unity's Transform.Find also accepts a path
		/// such as "A/B".
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
				if (child.name == name && !child.isNull)
					return child;
			return null;
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}

	public class Texture : Object
	{
	}

	// A blank placeholder: no pixels.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field here; Unity's Renderer.material getter hands back a per-renderer instance
		/// of the shared material.
		/// </summary>
		public Material material;
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Canvas : Behaviour
	{
	}

	// Every clip lasts half a second.
	public class Animation : Behaviour
	{
		float end = float.NegativeInfinity;

		public bool isPlaying { get { return Time.time < end; } }

		/// <summary>
		/// The name is not looked up: any name plays and true is returned, where Unity returns
		/// false for a clip the component does not hold.
		/// </summary>
		public bool Play(string animation)
		{
			end = Time.time + 0.5f;
			return true;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		float tanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		// Screen pixels from the bottom-left corner, as Unity's.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = new Vector3((2 * position.x / Screen.width - 1) * tanHalf * aspect, (2 * position.y / Screen.height - 1) * tanHalf, 1);
			// The ray starts at the camera's own position; Unity's starts on the near clip plane.
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((v.x / (v.z * tanHalf * aspect) + 1) / 2 * Screen.width, (v.y / (v.z * tanHalf) + 1) / 2 * Screen.height, v.z);
		}
	}

	public static class Resources
	{
		// No assets are bundled with the stand-in: nothing is found, as Unity answers for a missing path.
		public static Object Load(string path)
		{
			return null;
		}
	}
}
