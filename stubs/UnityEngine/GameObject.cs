// Stand-in for the Unity engine's GameObject and components: a plain single-threaded replacement, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		private bool m_active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Host.s_objects.Add(this);
		}

		public bool activeSelf { get { return m_active; } }

		/// <summary>
		/// Adds the component; on an active GameObject its Awake runs at once, as in Unity.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			T component = (T)Activator.CreateInstance(typeof(T));
			component.m_gameObject = this;
			m_components.Add(component);
			if (m_active) Host.Awake(component);
			return component;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_components)
				if (c is T) found.Add((T)(object)c);
			return found.ToArray();
		}

		/// <summary>
		/// Activating runs Awake on every component not yet awoken, as a scene load does.
		/// </summary>
		public void SetActive(bool value)
		{
			m_active = value;
			if (value)
				foreach (Component c in m_components.ToArray()) Host.Awake(c);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.s_objects.ToArray())
				if (go.activeSelf && go.name == name) return go;
			return null;
		}

		/// <summary>
		/// Calls the named method, with the argument, on every component that has it.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_components.ToArray())
			{
				MethodInfo method = Host.FindMethod(c.GetType(), methodName, 1);
				if (method != null) Host.Call(c, method, new object[] { value });
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			Host.s_coroutines.Add(coroutine);
			Host.Advance(coroutine);
			return coroutine;
		}
	}
}
