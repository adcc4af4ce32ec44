// Stand-in for the Unity engine's player loop: the host-only way to run frames and clear the scene.
// Not part of Unity; the example and the tests drive the plugin through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Stand-in seconds that one frame lasts.
		/// </summary>
		public static float DeltaTime = 0.02f;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Action> s_later = new List<Action>();
		private static int s_frame;
		private static double s_time;

		public static double Time { get { return s_time; } }
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Runs the action at the start of the next frame, as an SDK's callback arrives.
		/// </summary>
		internal static void Later(Action action) { s_later.Add(action); }

		/// <summary>
		/// One frame: queued callbacks, Start before the first Update, Update, then the coroutines.
		/// </summary>
		public static void Frame()
		{
			s_frame++;
			s_time += DeltaTime;
			Action[] later = s_later.ToArray();
			s_later.Clear();
			foreach (Action action in later) action();
			foreach (Component c in Alive())
			{
				if (c.m_started || c.m_destroyed) continue;
				c.m_started = true;
				Call(c, "Start");
			}
			foreach (Component c in Alive())
				if (!c.m_destroyed) Call(c, "Update");
			Resume(false);
			Resume(true);
		}

		public static void RunFor(double seconds)
		{
			double end = s_time + seconds - DeltaTime / 2;
			while (s_time < end) Frame();
		}

		/// <summary>
		/// Destroys every object and coroutine and sets the clock back to 0.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject go in s_objects.ToArray()) Object.Destroy(go);
			s_coroutines.Clear();
			s_later.Clear();
			s_frame = 0;
			s_time = 0;
			QuitRequested = false;
		}

		private static List<Component> Alive()
		{
			List<Component> alive = new List<Component>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeSelf) alive.AddRange(go.m_components);
			return alive;
		}

		private static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done || c.m_owner.m_destroyed || !c.m_owner.gameObject.activeSelf) continue;
				if ((c.m_wait is WaitForEndOfFrame) != endOfFrame) continue;
				WaitForSeconds seconds = c.m_wait as WaitForSeconds;
				Coroutine child = c.m_wait as Coroutine;
				bool ready = seconds != null ? s_time >= c.m_until : child != null ? child.m_done : endOfFrame || s_frame > c.m_frame;
				if (ready) Advance(c);
			}
			s_coroutines.RemoveAll(c => c.m_done || c.m_owner.m_destroyed);
		}

		/// <summary>
		/// Runs the coroutine to its next yield. A yielded IEnumerator runs as a nested coroutine, and
		/// the waiter of a coroutine that ends goes on at once.
		/// </summary>
		internal static void Advance(Coroutine c)
		{
			while (true)
			{
				bool more = false;
				try { more = c.m_routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); }
				if (!more)
				{
					c.m_done = true;
					Coroutine waiter = c.m_waiter;
					if (waiter != null && waiter.m_wait == c && !waiter.m_done) Advance(waiter);
					return;
				}
				object wait = c.m_routine.Current;
				IEnumerator nested = wait as IEnumerator;
				if (nested != null) wait = c.m_owner.StartCoroutine(nested);
				Coroutine child = wait as Coroutine;
				if (child != null && child.m_done) continue;
				if (child != null) child.m_waiter = c;
				c.m_wait = wait;
				c.m_frame = s_frame;
				WaitForSeconds seconds = wait as WaitForSeconds;
				if (seconds != null) c.m_until = s_time + seconds.m_seconds;
				return;
			}
		}

		internal static void Awake(Component c)
		{
			if (c.m_awoken || c.m_destroyed) return;
			c.m_awoken = true;
			Call(c, "Awake");
		}

		private static void Call(Component c, string name)
		{
			MethodInfo method = FindMethod(c.GetType(), name, 0);
			if (method != null) Call(c, method, new object[0]);
		}

		/// <summary>
		/// Engine messages reach private methods too; an exception is logged and the frame goes on.
		/// </summary>
		internal static void Call(Component c, MethodInfo method, object[] args)
		{
			try { method.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) return m;
			return null;
		}
	}
}
