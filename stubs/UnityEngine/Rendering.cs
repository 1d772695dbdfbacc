// Stands in for the Unity engine: rendering, particles, audio and GUI, which keep the values set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (s_Shaders)
			{
				// A name that was never defined still gives a new shader here, unlike Unity, whose
				// Shader.Find returns null for a shader it cannot find.
				if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
				return s;
			}
		}
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>
		/// Every property name reports true here, unlike Unity, which returns false for a property
		/// the material's shader lacks.
		/// </summary>
		public bool HasProperty(string propertyName) { return true; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return m_Floats.TryGetValue(propertyName, out float f) ? f : 0f; }
		public void SetColor(string propertyName, Color value) { m_Colors[propertyName] = value; }
		public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material material
		{
			// The getter returns the stored material itself, unlike Unity, whose Renderer.material
			// makes a per-renderer copy of the shared material on first access.
			get { if (m_Materials.Length == 0 || m_Materials[0] == null) m_Materials = new[] { new Material((Shader)null) }; return m_Materials[0]; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
	}

	public sealed class ParticleRenderer : Renderer
	{
		public float maxParticleSize { get; set; } = 0.25f;
	}

	public sealed class ParticleAnimator : Component { }

	public sealed class AnimationClip : Object { }

	/// <summary>A sound: only its name (the path it was loaded by) is kept.</summary>
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
