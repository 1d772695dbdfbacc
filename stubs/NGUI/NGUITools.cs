// Stands in for the NGUI library: NGUITools (activation, sounds, parent search) and UIScreen, the screen dump that replaces the renderer.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>The helpers the game calls on NGUI's static tool class.</summary>
public static class NGUITools
{
	/// <summary>Sets the object and every object below it active or inactive.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state)
		{
			// The children first, so that the object's whole subtree turns on at once with it.
			foreach (Transform child in go.transform) SetActive(child.gameObject, true);
			go.SetActive(true);
		}
		else
		{
			go.SetActive(false);
			foreach (Transform child in go.transform) SetActive(child.gameObject, false);
		}
	}

	/// <summary>Plays a sound once on the first AudioSource of the listener's object.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		AudioSource source = Sources(1)[0];
		source.PlayOneShot(clip);
		return source;
	}

	/// <summary>
	/// Plays a looping clip on the second AudioSource of the listener's object (the first is for
	/// sounds) and returns it, so the caller sets its volume.
	/// </summary>
	public static AudioSource PlayMusic(AudioClip clip)
	{
		AudioSource source = Sources(2)[1];
		source.clip = clip;
		source.loop = true;
		if (clip != null) source.Play();
		else source.Stop();
		return source;
	}

	/// <summary>The listener object's AudioSources, with at least <paramref name="count"/> of them.</summary>
	static AudioSource[] Sources(int count)
	{
		GameObject go = Listener().gameObject;
		AudioSource[] sources = go.GetComponents<AudioSource>();
		for (int i = sources.Length; i < count; ++i) go.AddComponent<AudioSource>();
		return go.GetComponents<AudioSource>();
	}

	static AudioListener s_Listener;

	/// <summary>The scene's AudioListener; one is made on a new object when the scene has none.</summary>
	static AudioListener Listener()
	{
		if (s_Listener != null) return s_Listener;
		foreach (GameObject root in PlayerLoop.RootObjects())
		{
			AudioListener[] found = root.GetComponentsInChildren<AudioListener>(true);
			if (found.Length > 0) return s_Listener = found[0];
		}
		return s_Listener = new GameObject("AudioListener").AddComponent<AudioListener>();
	}

	/// <summary>The first T on the object or on one of its parents, or null. Nothing is added on the way.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.gameObject.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}
}

/// <summary>
/// The screen, as the renderer would show it: one line for each active label with text and each
/// active sprite, with its object path, in hierarchy order.
/// </summary>
public static class UIScreen
{
	/// <summary>The dump of the scene's live root objects.</summary>
	public static string Dump()
	{
		return Dump(PlayerLoop.RootObjects());
	}

	/// <summary>The dump of the given root objects, each walked in child order.</summary>
	public static string Dump(IEnumerable<GameObject> roots)
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in roots)
		{
			if (root != null) Walk(root.transform, root.name, sb);
		}
		return sb.ToString();
	}

	static void Walk(Transform t, string path, StringBuilder sb)
	{
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy) return;
		foreach (UIWidget w in go.GetComponents<UIWidget>())
		{
			if (!w.enabled) continue;
			UILabel label = w as UILabel;
			if (label != null && !string.IsNullOrEmpty(label.text))
				sb.Append(path).Append(" label: ").Append(label.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
			UISprite sprite = w as UISprite;
			if (sprite != null)
				sb.Append(path).Append(" sprite: ").Append(sprite.spriteName).Append('\n');
		}
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			Walk(child, path + "/" + child.name, sb);
		}
	}
}
