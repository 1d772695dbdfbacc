// Stands in for the Unity engine: the Object base (fake null, Instantiate, Destroy), attributes, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_DestroyPending;
		internal bool m_DontDestroyOnLoad;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && m_Destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Clones a GameObject (with its children and components) or a component's GameObject.</summary>
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return Cloner.Clone(go, go);
			if (original is Component c) return Cloner.Clone(c.gameObject, c);
			return original.CloneAsset();
		}

		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.name = name + "(Clone)"; return o; }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.m_DestroyPending) return;
			obj.m_DestroyPending = true;
			PlayerLoop.s_PendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) { if ((object)target != null) target.m_DontDestroyOnLoad = true; }

		/// <summary>Called by the frame loop when a deferred Destroy takes effect.</summary>
		internal virtual void DestroyNow() { m_Destroyed = true; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	/// <summary>The engine's log, written to the standard error stream.</summary>
	public static class Debug
	{
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception e) { Write("Exception", e); }
		static void Write(string kind, object message)
		{
			lock (typeof(Debug)) Console.Error.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString()));
		}
	}
}
