/*
 * Holds mounted asset bundles by name and loads prefabs from them, falling back to Resources when
 * the bundle lookup finds nothing; every bundle is unloaded when the component is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Utils;

public class DataLoadManager : MonoBehaviour
{
	public SortedList<string, AssetBundle> m_AssetBundles = new SortedList<string, AssetBundle>();

	/// <summary>
	/// SortedList.Add throws if the name is already mounted.
	/// </summary>
	public void MountAdd(string name, AssetBundle ab)
	{
		m_AssetBundles.Add(name, ab);
	}
	
	public void UnmountAll()
	{
		foreach (AssetBundle ab in m_AssetBundles.Values) {
			ab.Unload(true);
		}
		m_AssetBundles.Clear();
	}
	
	public AudioClip LoadAsAudioClip(string dataPathName)
	{
		AudioClip clip = (AudioClip)Resources.Load(dataPathName);
		return clip;
	}
	
	public GameObject LoadObject(string dataPathName)
	{
		GameObject o = null;

		if (o == null) {
			AssetBundle assetBundle;
			string[] datapath = dataPathName.Split('/');
			int len = datapath.Length;
			// The bundle key is the second-to-last path segment: THSGUIEx/Common/NowLoading looks
			// for THSGUIEx/Common/NowLoading.prefab in the bundle named Common. A path without a
			// slash makes the index -1 and throws.
			if (m_AssetBundles.TryGetValue(datapath[len - 2], out assetBundle)) {
				if (assetBundle.Contains(dataPathName + ".prefab"))
				{
					o = assetBundle.Load(dataPathName + ".prefab", typeof(GameObject)) as GameObject;
				}
			}
			if (o != null) {
				UIAtlas atlas = o.GetComponent<UIAtlas>();
				if (atlas != null && atlas.spriteMaterial != null) {
					atlas.spriteMaterial.shader = Shader.Find(atlas.spriteMaterial.shader.name);
				}
			}
		}

		if (o == null) {
			try {
				o = (GameObject)Resources.Load(dataPathName, typeof(GameObject));
			} catch (Exception e) {
				Debug.Log(e.ToString());
			}
		}
		return o;
	}
	
	void OnDestroy()
	{
		UnmountAll();
	}
}
