// Stands in for the Unity engine: Resources, TextAsset, AssetBundle, WWW, AsyncOperation, Instantiate's cloning and the placeholder prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes ?? new byte[0]; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	/// <summary>
	/// Resources.Load: a file Resources/&lt;path&gt;.xml/.txt/.bytes comes back as a TextAsset, an audio path as a blank
	/// AudioClip, anything else as a blank placeholder prefab named after the path's last part.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>The same path gives the same asset each time (one prefab whatever type is asked for).</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string last = path.Substring(path.LastIndexOf('/') + 1);
			lock (s_Loaded)
			{
				if (type == typeof(Object) || type == typeof(TextAsset))
				{
					Object text = Cached("text:" + path, () => LoadText(path, last));
					if (text != null || type == typeof(TextAsset)) return text;
				}
				if (type == typeof(AudioClip) || (type == typeof(Object) && IsAudioPath(path)))
					return Cached("audio:" + path, () => new AudioClip { name = last });
				if (type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
				GameObject prefab = (GameObject)Cached("prefab:" + path, () => Placeholders.NewPrefab(last));
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
			}
		}

		static Object Cached(string key, Func<Object> make)
		{
			if (!s_Loaded.TryGetValue(key, out Object o) || (o is object && o == null)) s_Loaded[key] = o = make();
			return o;
		}

		static TextAsset LoadText(string path, string name)
		{
			foreach (string ext in s_TextExtensions)
			{
				string file = FindFile(path + ext);
				if (file != null) return new TextAsset(name, File.ReadAllBytes(file));
			}
			return null;
		}

		static string s_IndexedFolder;
		static Dictionary<string, string> s_Files;

		/// <summary>The file at that path under the Resources folder; letter case is ignored, as the engine does.</summary>
		static string FindFile(string relative)
		{
			string folder = Application.ResourcesPath;
			string exact = Path.Combine(folder, relative);
			if (File.Exists(exact)) return exact;
			if (s_IndexedFolder != folder)
			{
				s_IndexedFolder = folder;
				s_Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				if (Directory.Exists(folder))
					foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
						s_Files[Path.GetRelativePath(folder, f).Replace('\\', '/')] = f;
			}
			return s_Files.TryGetValue(relative.Replace('\\', '/'), out string found) ? found : null;
		}

		/// <summary>Sounds are loaded from "Sound/" folders and as Data/musNNN, Data/sndNNN.</summary>
		internal static bool IsAudioPath(string path)
		{
			string p = path.Replace('\\', '/');
			if (p.Contains("Sound/") || p.Contains("sound/")) return true;
			string last = p.Substring(p.LastIndexOf('/') + 1);
			return (last.StartsWith("mus") || last.StartsWith("snd")) && last.Length > 3 && char.IsDigit(last[3]);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>A bundle of named files: a zip archive.</summary>
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".csv" };

		internal AssetBundle(byte[] data)
		{
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					if (e.FullName.EndsWith("/")) continue;
					using (Stream s = e.Open())
					using (MemoryStream ms = new MemoryStream())
					{
						s.CopyTo(ms);
						m_Entries[e.FullName.Replace('\\', '/')] = ms.ToArray();
					}
				}
		}

		/// <summary>The entry of that name: its full name, its file name, or either without extension.</summary>
		string FindEntry(string name)
		{
			if (name == null) return null;
			name = name.Replace('\\', '/');
			if (m_Entries.ContainsKey(name)) return name;
			foreach (string k in m_Entries.Keys)
			{
				string file = k.Substring(k.LastIndexOf('/') + 1);
				if (string.Equals(file, name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.ChangeExtension(k, null), name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) return k;
			}
			return null;
		}

		public bool Contains(string name) { return FindEntry(name) != null; }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			string key = FindEntry(name);
			if (key == null) return null;
			string last = Path.GetFileNameWithoutExtension(key);
			bool isText = Array.IndexOf(s_TextExtensions, Path.GetExtension(key).ToLowerInvariant()) >= 0;
			string kind;
			if (type == typeof(TextAsset) || (type == typeof(Object) && isText)) kind = "text";
			else if (type == typeof(AudioClip) || type == typeof(AnimationClip) || type == typeof(Material)) kind = type.Name;
			else if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) kind = "prefab";
			else return null;
			if (!m_Loaded.TryGetValue(kind + ":" + key, out Object o) || o == null)
			{
				if (kind == "text") o = new TextAsset(last, m_Entries[key]);
				else if (kind == "prefab") o = Placeholders.NewPrefab(last);
				else if (type == typeof(Material)) o = new Material((Shader)null);
				else o = (Object)Activator.CreateInstance(type);
				o.name = last;
				m_Loaded[kind + ":" + key] = o;
			}
			return typeof(Component).IsAssignableFrom(type) ? ((GameObject)o).GetComponent(type) : o;
		}

		public Object[] LoadAll()
		{
			List<Object> list = new List<Object>();
			foreach (string k in new List<string>(m_Entries.Keys)) list.Add(Load(k, typeof(Object)));
			return list.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_Loaded.Values) Object.Destroy(o);
			m_Loaded.Clear();
			m_Entries.Clear();
			Object.Destroy(this);
		}
	}

	/// <summary>
	/// Fetches http:// (the environment variable WWW_HOST, e.g. "127.0.0.1:8080", replaces host and port) and file:// URLs.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient();
		readonly Task m_Task;
		volatile bool m_Done;
		volatile float m_Progress;
		byte[] m_Bytes;
		string m_Error;
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			this.url = url;
			m_Task = Task.Run(() => Fetch(url));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		async Task Fetch(string address)
		{
			try
			{
				Uri uri = new Uri(address);
				if (uri.IsFile) m_Bytes = File.ReadAllBytes(uri.LocalPath);
				else
				{
					string host = Environment.GetEnvironmentVariable("WWW_HOST");
					if (!string.IsNullOrEmpty(host) && (uri.Scheme == "http" || uri.Scheme == "https"))
						uri = new Uri("http://" + host + uri.PathAndQuery);
					using (HttpResponseMessage r = await s_Http.GetAsync(uri).ConfigureAwait(false))
					{
						m_Bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { m_Error = e.Message; m_Bytes = new byte[0]; }
			m_Progress = 1f;
			m_Done = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		public float uploadProgress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done && m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				if (m_Bundle == null)
				{
					try { m_Bundle = new AssetBundle(m_Bytes) { name = url.Substring(url.LastIndexOf('/') + 1) }; }
					catch (Exception e) { Debug.LogError("WWW.assetBundle: " + url + " is not a bundle: " + e.Message); }
				}
				return m_Bundle;
			}
		}

		public void Dispose() { }
	}

	/// <summary>
	/// The placeholder prefabs that stand in for the engine's prefab files: blank objects to which asked-for components are
	/// added, with the null engine/NGUI fields of the project's components filled by blank children. A single field typed
	/// as a project MonoBehaviour is filled only when the code neither stores a value into it nor tests it for null (so
	/// only the prefab wires it): with the component of that type that the prefab holds (an enclosing one being filled, or
	/// one already in the hierarchy where the filling started), else a blank child carrying one if its own fields can
	/// still be filled (above the depth limit). A single field that placeholders.txt names with its holder ("Type.field
	/// Holder.field") points back to that holder, which gets an object of its own for it.
	/// </summary>
	internal static class Placeholders
	{
		/// <summary>Arrays and lists of objects get this many blank children.</summary>
		const int ListSize = 16;
		/// <summary>What a prefab holds that the code does not show, by "Type.field", read from placeholders.txt in the Resources folder: the length of an array or list it fills (instead of ListSize), or, for a single field, that the prefab wires it although the code also tests it for null (1; -1 when its object starts inactive).</summary>
		static Dictionary<string, int> s_Prefab
		{
			get
			{
				if (s_PrefabFacts == null)
				{
					Dictionary<string, int> facts = new Dictionary<string, int>();
					string path = Path.Combine(Application.ResourcesPath, "placeholders.txt");
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] p = line.Split(' ');
							if (p.Length != 2 || line.StartsWith("#")) continue;
							if (p[1] == "UIButtonMessage") s_Buttons.Add(p[0]);
							else if (p[1].Contains(".")) s_Holders[p[0]] = p[1];
							else facts[p[0]] = int.Parse(p[1]);
						}
					s_PrefabFacts = facts;
				}
				return s_PrefabFacts;
			}
		}
		static Dictionary<string, int> s_PrefabFacts;
		/// <summary>The buttons a prefab holds, "Type.Method" from placeholders.txt lines "Type.Method UIButtonMessage": a child named Method carrying a UIButtonMessage that sends Method to the object of the Type component.</summary>
		static List<string> s_PrefabButtons { get { return s_Prefab == null ? null : s_Buttons; } }
		static readonly List<string> s_Buttons = new List<string>();
		/// <summary>The single fields that the prefab wires to the component holding theirs, "Type.field" to "Holder.field" from placeholders.txt lines "Type.field Holder.field": on the blank child made for that Holder field, the field points back to the Holder; elsewhere it stays null.</summary>
		static Dictionary<string, string> s_PrefabHolders { get { return s_Prefab == null ? null : s_Holders; } }
		static readonly Dictionary<string, string> s_Holders = new Dictionary<string, string>();
		/// <summary>Project components on objects this many blank levels down keep their fields as they are.</summary>
		const int MaxDepth = 4;
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_IsAsset = true;
			go.m_Placeholder = true;
			return go;
		}

		internal static bool IsEngineType(Type t) { return t.Assembly == s_Engine || t.Assembly.GetName().Name == "NGUI"; }

		/// <summary>Whether GetComponent of that type may add it to a placeholder object: not a project component that the code itself adds at run time.</summary>
		internal static bool CanAdd(Type t)
		{
			if (t == typeof(Collider)) return true;
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform)
				&& (IsEngineType(t) || !FieldUses.AddedAtRunTime(t));
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
			return (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
		}

		/// <summary>The instance fields of the type and its bases, down to (not including) the engine's base classes.</summary>
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags)) yield return f;
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static bool IsObjectSlot(Type t) { return t == typeof(GameObject) || t == typeof(Transform) || CanAdd(t); }

		/// <summary>Fills the null serialized fields of a project component added to a placeholder object.</summary>
		internal static void FillFields(Component c, int depth)
		{
			if (IsEngineType(c.GetType()) || depth >= MaxDepth) return;
			s_Filling.Add(c);
			try
			{
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					if (!IsSerialized(f)) continue;
					Type t = f.FieldType;
					object value = f.GetValue(c);
					Type element = ElementType(t);
					if (element != null)
					{
						if (!IsObjectSlot(element)) continue;
						if (t.IsArray)
						{
							Array a = (Array)value;
							if (a == null) { a = Array.CreateInstance(element, s_Prefab.TryGetValue(c.GetType().Name + "." + f.Name, out int n) ? n : ListSize); f.SetValue(c, a); }
							for (int i = 0; i < a.Length; i++)
								if (a.GetValue(i) == null) a.SetValue(Blank(c, f.Name + "[" + i + "]", element, depth), i);
						}
						else
						{
							IList list = (IList)value;
							if (list == null) { list = (IList)Activator.CreateInstance(t); f.SetValue(c, list); }
							if (list.Count == 0) for (int i = 0; i < (s_Prefab.TryGetValue(c.GetType().Name + "." + f.Name, out int m) ? m : ListSize); i++) list.Add(Blank(c, f.Name + "[" + i + "]", element, depth));
						}
					}
					else if (value == null && IsObjectSlot(t) && IsEngineType(t))
						f.SetValue(c, Blank(c, f.Name, t, depth));
					else if (value == null && s_PrefabHolders.TryGetValue(c.GetType().Name + "." + f.Name, out string holder))
						f.SetValue(c, Holder(c, holder));
					else if (value == null && IsPrefabWired(c, f))
					{
						// A holder field named in placeholders.txt gets an object of its own rather than an enclosing one.
						bool ownObject = s_PrefabHolders.ContainsValue(c.GetType().Name + "." + f.Name) && depth + 1 < MaxDepth;
						f.SetValue(c, (ownObject ? null : Enclosing(t)) ?? (depth + 1 < MaxDepth ? Blank(c, f.Name, t, depth) : null));
						if (f.GetValue(c) is Component wired && s_Prefab.TryGetValue(c.GetType().Name + "." + f.Name, out int w) && w < 0) wired.gameObject.SetActive(false);
					}
				}
				foreach (string button in s_PrefabButtons)
					if (button.StartsWith(c.GetType().Name + "."))
					{
						Type buttonType = Type.GetType("UIButtonMessage, NGUI");
						Component b = (Component)Blank(c, button.Substring(c.GetType().Name.Length + 1), buttonType, depth);
						buttonType.GetField("target").SetValue(b, c.gameObject);
						buttonType.GetField("functionName").SetValue(b, b.name);
					}
			}
			finally { s_Filling.RemoveAt(s_Filling.Count - 1); }
		}

		/// <summary>A single field typed as a project MonoBehaviour that only the prefab wires.</summary>
		static bool IsPrefabWired(Component c, FieldInfo f)
		{
			Type t = f.FieldType;
			return typeof(MonoBehaviour).IsAssignableFrom(t) && !IsEngineType(t) && CanAdd(t)
				&& (FieldUses.OnlyPrefabWired(f) || s_Prefab.ContainsKey(c.GetType().Name + "." + f.Name));
		}

		/// <summary>The component that holds c in its field "Holder.field": c sits on the blank child made for that field, below the holder being filled; else null.</summary>
		static Component Holder(Component c, string holder)
		{
			Transform parent = c.m_GameObject.m_Transform.m_Parent;
			if (parent == null) return null;
			foreach (Component h in s_Filling)
				if (h.m_GameObject == parent.m_GameObject && h.GetType().Name + "." + c.m_GameObject.name == holder) return h;
			return null;
		}

		/// <summary>The components whose fields are being filled, outermost first (each blank child's owner chain).</summary>
		static readonly List<Component> s_Filling = new List<Component>();

		/// <summary>
		/// The component of that type that the prefab would have wired: one whose fields are being filled further up
		/// the chain (a field pointing back to the owning screen), else one already in the hierarchy of the object
		/// where the filling started, else the one that an enclosing component's own still empty field of that type
		/// gets (made now, at that shallower level); null when there is none.
		/// </summary>
		static Component Enclosing(Type t)
		{
			for (int i = s_Filling.Count - 2; i >= 0; i--)
				if (t.IsInstanceOfType(s_Filling[i])) return s_Filling[i];
			GameObject top = s_Filling[0].m_GameObject;
			Component found = top == null ? null : top.FindInChildren(t, true);
			if (found != null) return found;
			if (top != null && top.m_Transform.m_Parent != null && (found = top.m_Transform.m_Parent.m_GameObject.FindComponent(t)) != null) return found; // a component added later to a blank: the screen it belongs to
			for (int i = 0; i < s_Filling.Count - 1; i++)
			{
				Component e = s_Filling[i];
				int level = e.m_GameObject.m_BlankDepth;
				foreach (FieldInfo f in Fields(e.GetType()))
					if (f.FieldType == t && level + 1 < MaxDepth && IsSerialized(f) && f.GetValue(e) == null && IsPrefabWired(e, f))
					{
						Component made = (Component)Blank(e, f.Name, t, level);
						f.SetValue(e, made);
						return made;
					}
			}
			return null;
		}

		/// <summary>A blank placeholder child of the component's object, carrying a component of that type.</summary>
		static object Blank(Component owner, string name, Type type, int depth)
		{
			GameObject go = new GameObject(name);
			go.m_Placeholder = true;
			go.m_BlankDepth = depth + 1;
			go.m_Transform.SetParent(owner.transform, false);
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.m_Transform;
			return go.AddComponent(type);
		}
	}

	/// <summary>Instantiate: clones a hierarchy with its components and their field values, re-pointing references inside the clone.</summary>
	internal static class Cloner
	{
		/// <summary>Clones the hierarchy of the source object and returns the clone of the wanted object or component.</summary>
		internal static Object Clone(GameObject source, Object wanted)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			Transform st = source.m_Transform;
			GameObject root = CloneObject(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			root.m_Transform.localPosition = st.position;
			root.m_Transform.localRotation = st.rotation;
			root.m_Transform.localScale = st.lossyScale;
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			foreach (var (from, to) in pairs) if (to is MonoBehaviour mb) PlayerLoop.Register(mb);
			root.RefreshActive();
			return map.TryGetValue(wanted, out Object clone) ? clone : root;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.m_Placeholder = src.m_Placeholder;
			go.m_BlankDepth = src.m_BlankDepth;
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			Transform t = go.m_Transform;
			t.localPosition = src.m_Transform.localPosition;
			t.localRotation = src.m_Transform.localRotation;
			t.localScale = src.m_Transform.localScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (Transform child in src.m_Transform.m_Children.ToArray())
				if (!child.m_Destroyed) CloneObject(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour bf) ((Behaviour)to).m_Enabled = bf.m_Enabled;
			bool engine = Placeholders.IsEngineType(from.GetType());
			foreach (FieldInfo f in Placeholders.Fields(from.GetType()))
			{
				if (f.IsStatic || f.IsLiteral) continue;
				if (!engine && (!Placeholders.IsSerialized(f) || !IsSerializable(f.FieldType))) continue;
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				f.SetValue(to, Copy(f.GetValue(from), map));
			}
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object e) n.SetValue(Copy(e, map), i);
				return n;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list) n.Add(Copy(e, map));
				return n;
			}
			return value;
		}
	}
}
