// Stands in for the Unity engine: Behaviour, MonoBehaviour (life cycle, coroutines, messages), colliders and cameras.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) mb.SyncState();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		/// <summary>Runs Awake the first time the object is active, then OnEnable/OnDisable where the state changed.</summary>
		internal void SyncState()
		{
			if (m_Destroyed || m_GameObject == null) return;
			bool active = m_GameObject.activeInHierarchy;
			if (!active && m_Coroutines.Count > 0) PlayerLoop.StopCoroutines(this, null);
			if (active && !m_Awoken)
			{
				m_Awoken = true;
				Messages.CallLifecycle(this, "Awake");
				if (m_Destroyed) return;
				active = m_GameObject.activeInHierarchy;
			}
			bool want = active && enabled && m_Awoken;
			if (want == m_OnEnableCalled) return;
			m_OnEnableCalled = want;
			if (want) Messages.CallLifecycle(this, "OnEnable");
			else
			{
				Messages.CallLifecycle(this, "OnDisable");
				if (!m_GameObject.activeInHierarchy && m_Coroutines.Count > 0) PlayerLoop.StopCoroutines(this, null);
			}
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (m_OnEnableCalled) { m_OnEnableCalled = false; Messages.CallLifecycle(this, "OnDisable"); }
			if (m_Awoken) Messages.CallLifecycle(this, "OnDestroy");
			PlayerLoop.StopCoroutines(this, null);
			base.DestroyNow();
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }
		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, hasValue ? value : null, hasValue);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}
		/// <summary>Stops the coroutines that were started by this name.</summary>
		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	/// <summary>What StartCoroutine returns; yielding it waits until that coroutine ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_ResumeFrame;
		internal bool m_Done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name) { m_Owner = owner; m_Stack.Push(routine); m_Name = name; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// The aspect here is a fixed 16:9 until a script sets it, unlike Unity, where it follows
		/// the camera's viewport width over its height unless a script sets it.
		/// </summary>
		public float aspect { get; set; } = 16f / 9f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 1f;
	}

	/// <summary>Reflection calls of the engine's messages: life cycle, SendMessage, Invoke.</summary>
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The methods of that name, most derived first, walking up to MonoBehaviour.</summary>
		static MethodInfo[] Methods(Type type, string name)
		{
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				return s_Cache[(type, name)] = list.ToArray();
			}
		}

		/// <summary>Picks the method a message with (or without) that value would call.</summary>
		internal static MethodInfo Find(Type type, string name, object value, bool hasValue)
		{
			MethodInfo zero = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; if (!hasValue) return m; continue; }
				if (hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			return zero;
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, null, false);
			if (m == null || m.GetParameters().Length != 0) return;
			Invoke(mb, m, null);
		}

		/// <summary>SendMessage to one behaviour: true when it had a receiver.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(mb.GetType(), name, value, hasValue);
			if (m == null)
			{
				if (Methods(mb.GetType(), name).Length > 0)
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the parameter does not match");
				return false;
			}
			Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}

		/// <summary>Calls a script method as the engine does: an exception is logged, an IEnumerator result runs as a coroutine.</summary>
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
			if (result is IEnumerator routine) PlayerLoop.StartCoroutine(mb, routine, null);
		}
	}
}
