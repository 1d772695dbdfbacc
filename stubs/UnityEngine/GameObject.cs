// Stands in for the Unity engine: GameObject (active state, components, GetComponent*, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		bool m_ActiveSelf = true;
		/// <summary>A prefab asset (from Resources or an AssetBundle): not in the scene, so never active in the hierarchy.</summary>
		internal bool m_IsAsset;
		/// <summary>A placeholder object: components asked for are added, as the unwritten prefab would have carried them.</summary>
		internal bool m_Placeholder;
		/// <summary>How many blank-child levels below a loaded placeholder this object is.</summary>
		internal int m_BlankDepth;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed) return false;
				Transform p = m_Transform.m_Parent;
				return p == null ? !m_IsAsset : p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			RefreshActive();
		}

		/// <summary>Runs Awake/OnEnable/OnDisable on this subtree where its active state changed.</summary>
		internal void RefreshActive()
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.SyncState();
			foreach (Transform t in m_Transform.m_Children.ToArray())
				t.m_GameObject.RefreshActive();
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (m_Destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			if (m_Placeholder) Placeholders.FillFields(c, m_BlankDepth);
			m_Components.Add(c);
			if (c is MonoBehaviour mb)
			{
				PlayerLoop.Register(mb);
				mb.SyncState();
			}
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			Component c = FindComponent(typeof(T));
			// On a placeholder object, a missing component that Placeholders.CanAdd allows is
			// added and returned, so a lookup can create components; Unity's GetComponent never
			// adds one and returns null. GetComponent(Type) and GetComponentInChildren do the same
			// here.
			if (c == null && m_Placeholder && Placeholders.CanAdd(typeof(T))) c = AddComponent(typeof(T));
			return (T)c;
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && m_Placeholder && Placeholders.CanAdd(type)) c = AddComponent(type);
			return c;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			Component c = FindInChildren(typeof(T), false);
			if (c == null && m_Placeholder && Placeholders.CanAdd(typeof(T))) c = AddComponent(typeof(T));
			return (T)c;
		}

		/// <summary>Active in the hierarchy, counting a prefab asset's root as active (for searches inside prefabs).</summary>
		bool activeForSearch { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeForSearch); } }

		internal Component FindInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeForSearch) return null;
			Component c = FindComponent(type);
			if (c != null) return c;
			foreach (Transform t in m_Transform.m_Children)
			{
				if (!includeInactive && !t.m_GameObject.m_ActiveSelf) continue;
				c = t.m_GameObject.FindInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		internal void CollectInChildren<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !m_ActiveSelf) return;
			foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) list.Add(t);
			foreach (Transform t in m_Transform.m_Children) t.m_GameObject.CollectInChildren(list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }

		/// <summary>Calls the named method (private ones too) on every MonoBehaviour of this object.</summary>
		void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour mb)) continue;
				if (Messages.Call(mb, methodName, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			foreach (Transform t in m_Transform.m_Children.ToArray()) t.m_GameObject.DestroyNow();
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb) mb.DestroyNow();
			if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
			m_Transform.m_Parent = null;
			foreach (Component c in m_Components) c.m_Destroyed = true;
			m_Destroyed = true;
		}
	}
}
