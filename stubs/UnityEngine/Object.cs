// Stand-in for the Unity engine's UnityEngine.Object: a plain single-threaded replacement, not Unity.
using System;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		internal bool m_destroyed;

		public string name { get; set; }
		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The first component of the given type on an active GameObject, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.s_objects.ToArray())
			{
				if (!go.activeSelf) continue;
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>
		/// The stand-in never loads another scene, so every object already survives.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static void Destroy(Object target)
		{
			if (ReferenceEquals(target, null) || target.m_destroyed) return;
			target.m_destroyed = true;
			GameObject go = target as GameObject;
			if (!ReferenceEquals(go, null))
			{
				foreach (Component c in go.m_components) c.m_destroyed = true;
				Host.s_objects.Remove(go);
			}
			Component component = target as Component;
			if (!ReferenceEquals(component, null)) component.gameObject.m_components.Remove(component);
		}
	}
}
