/*
 * Downloads asset bundles by name from WWW_URL, records each in a static SortedList shared by
 * every instance, and loads typed assets from the finished bundles. Each ResLoading coroutine
 * limits concurrent downloads to MAX_SYNC_LOADING, marks its ResObj done or removes it on error,
 * and then calls back or hands the remaining names to WaitForComplete. Update polls that wait list
 * once per WAIT_CHECK_TIME and fires a callback when every name it lists is done. A name counts as
 * done when it is absent from LoadResList or its entry has isdone set, and the NowLoading window
 * shows the done fraction when requested.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;

public class WWWResLoader : MonoBehaviour
{
	/// <summary>
	/// Pending callback for CheckWaitList; extracnt is added to both the done count and the total
	/// so items finished earlier in the same batch still appear in the progress bar.
	/// </summary>
	private class WaitDelBack
	{
		public LoadResBack delback;
		public object obj;
		public List<string> namelist;
		public bool bShow;
		public int extracnt;
		
		public WaitDelBack(List<string> t_namelist, object t_obj, LoadResBack t_delback, bool t_bShow, int t_extracnt)
		{
			delback = t_delback;
			obj = t_obj;
			namelist = t_namelist;
			bShow = t_bShow;
			extracnt = t_extracnt;
		}
	}
	
	/// <summary>
	/// One bundle entry in LoadResList; ver is sent as the p query parameter and asset stays null
	/// until isdone is set.
	/// </summary>
	public class ResObj
	{
		public string			url;
		public string			name;
		public long				ver;
		public AssetBundle		asset;
		public bool				isdone;
		
		public ResObj(string t_url, string t_name, long t_ver)
		{
			url = t_url;
			name = t_name;
			ver = t_ver;
		}
	}
	
	public class WWWRes
	{
		public string			url = string.Empty;
		public string			name = string.Empty;
		
		public WWWRes(string t_url, string t_name)
		{
			url = t_url;
			name = t_name;
		}
	}
	
	public class ResloadVersData
	{
		public WWWRes		res;
		public bool			showloading;
		public LoadResBack 	delback;
		public object		obj;
		
		public ResloadVersData(WWWRes t_wwwres, bool t_showloading, LoadResBack t_delback, object t_obj)
		{
			res = t_wwwres;
			showloading = t_showloading;
			delback = t_delback;
			obj = t_obj;
		}
	}

	public class ResListloadVersData
	{
		public List<WWWRes>	reslist;
		public bool			showloading;
		public LoadResBack 	delback;
		public object		obj;

		public ResListloadVersData(List<WWWRes> t_reslist, bool t_showloading, LoadResBack t_delback, object t_obj)
		{
			reslist = t_reslist;
			showloading = t_showloading;
			delback = t_delback;
			obj = t_obj;
		}
	}
	
	
	/// <summary>
	/// Base prefixed to each ResObj url when ResLoading builds its request.
	/// </summary>
	public static string WWW_URL = "http://192.168.50.2/ths/";
	
	public NowLoading	m_LoadingWnd;

	/// <summary>
	/// Static, so every WWWResLoader and the static Get methods see the same entries, keyed by
	/// bundle name.
	/// </summary>
	private static SortedList<string, ResObj> LoadResList = new SortedList<string, ResObj>();
	private List<WaitDelBack> WaitList = new List<WaitDelBack>();

	/// <summary>
	/// ResLoading waits while this many downloads are in flight, checking once per WAIT_CHECK_TIME
	/// second.
	/// </summary>
	private const	int 	MAX_SYNC_LOADING		= 16;
	private const	float	WAIT_CHECK_TIME			= 1.0f;
	private			int		m_OnLoading				= 0;
	private			float	m_LastCheckTime			= 0;

	void Start()
	{
		// && binds tighter than ||, so LOCAL servers get the CN window only with the LOCAL_CN
		// setting, while CN and CN_TEST always do.
		if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN ||
			GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN
				) {
			m_LoadingWnd = (NowLoading) (Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoadingCN"))as GameObject).GetComponent<NowLoading>();
		} else {
			m_LoadingWnd = (NowLoading) (Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoading"))as GameObject).GetComponent<NowLoading>();
		}
		// Parented under the main panel at z -1400 and left inactive until ShowLoadingWnd(true).
		m_LoadingWnd.transform.parent = GData.m_MainPanel.transform;
		m_LoadingWnd.transform.localPosition = new Vector3(0,0,-1400);
		NGUITools.SetActive (m_LoadingWnd.gameObject,true);
		m_LoadingWnd.gameObject.SetActive(false);
	}
	
	void Update()
	{
		// Throttles CheckWaitList to once per second rather than every frame.
		if(Time.time >= m_LastCheckTime + WAIT_CHECK_TIME) {
			CheckWaitList();
			m_LastCheckTime = Time.time;
		}
	}

	/// <summary>
	/// Returns 0 for a name that was never registered or was removed after a failed download.
	/// </summary>
	public static long GetVer(string name)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.ver;
		}
		return 0;
	}

	public static AssetBundle GetAsset(string name)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.asset;
		}
		return null;
	}
	
	/// <summary>
	/// Precondition: the bundle must be done, because a registered entry whose download is still
	/// running has a null asset and Load on it throws.
	/// </summary>
	public static GameObject GetAssetGameObj(string name, string assetname)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.asset.Load(assetname, typeof(GameObject)) as GameObject;
		}
		return null;
	}

	public static TextAsset GetAssetText(string name, string assetname)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.asset.Load(assetname, typeof(TextAsset)) as TextAsset;
		}
		return null;
	}
	
	public static AnimationClip GetAssetAniClip(string name, string assetname)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.asset.Load(assetname, typeof(AnimationClip)) as AnimationClip;
		}
		return null;
	}
	
	public static Material GetAssetMaterial(string name, string assetname)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.asset.Load(assetname, typeof(Material)) as Material;
		}
		return null;
	}
	
	public static AudioClip GetAssetAudioClip(string name, string assetname)
	{
		if (LoadResList.ContainsKey(name)) {
			ResObj obj = LoadResList[name];
			return obj.asset.Load(assetname, typeof(AudioClip)) as AudioClip;
		}
		return null;
	}

	/// <summary>
	/// Wraps the arguments so LoadVersion can pass them to StartLoadingResList as one object.
	/// </summary>
	public void LoadRes(List<WWWRes> ResList, bool showloading, LoadResBack delback, object obj)
	{
		LoadVersion(StartLoadingResList, new ResListloadVersData(ResList, showloading, delback, obj));
	}

	private void StartLoadingResList(object obj)
	{
		ResListloadVersData data = obj as ResListloadVersData;
		StartLoadResList(data.reslist, data.showloading, data.delback, data.obj);
	}
	private void DestroyLocalRes(UnityEngine.Object[] objs)
	{
	}
	
	public void StartLoadResList(List<WWWRes> ResList, bool showloading, LoadResBack delback, object obj)
	{
	}

	public void LoadRes(WWWRes t_res, bool showloading, LoadResBack delback, object obj)
	{
		LoadVersion(StartLoadingRes, new ResloadVersData(t_res, showloading, delback, obj));
	}

	private void StartLoadingRes(object obj)
	{
		ResloadVersData data = obj as ResloadVersData;
		StartLoadRes(data.res, data.showloading, data.delback, data.obj);
	}
	
	public void StartLoadRes(WWWRes t_res, bool showloading, LoadResBack delback, object obj)
	{
	}

	/// <summary>
	/// Single-name form of the overload below; the entry is first checked on the next throttled
	/// CheckWaitList pass.
	/// </summary>
	public void WaitForComplete(string name, LoadResBack delback, object obj, bool bShow, int extracnt)
	{
		List<string> namelist = new List<string>();
		namelist.Add(name);
		WaitDelBack element = new WaitDelBack(namelist, obj, delback, bShow, extracnt);
		WaitList.Add(element);
	}
	
	public void WaitForComplete(List<string> namelist, LoadResBack delback, object obj, bool bShow, int extracnt)
	{
		WaitDelBack element = new WaitDelBack(namelist, obj, delback, bShow, extracnt);
		WaitList.Add(element);
	}

	/// <summary>
	/// Iterates a copy of WaitList so a callback that calls WaitForComplete does not break the
	/// loop; entries added that way wait for the next pass. Example: three names with one still
	/// loading and extracnt 2 give cnt 2 and a bar value of (2+2)/(2+3) = 0.8.
	/// </summary>
	private void CheckWaitList()
	{
		if (WaitList.Count > 0) {
			int cnt;
			List<WaitDelBack> removelist = new List<WaitDelBack>();
			foreach (WaitDelBack data in WaitList.ToArray()) {
				cnt = 0;
				foreach (string t_name in data.namelist.ToArray()) {
					// An absent name counts as done, which includes bundles removed from
					// LoadResList after a download error.
					if (LoadResList.ContainsKey(t_name) && !LoadResList[t_name].isdone)
					{
					}
					else {
						cnt++;
					}
				}
				if (data.bShow) {
					SetLoadingWnd(data.extracnt+cnt, data.extracnt+data.namelist.Count);
					ShowLoadingWnd(true);
				}
				if (cnt == data.namelist.Count) {
					if (data.bShow) {
						ShowLoadingWnd(false);
					}
					// Finished entries are removed after the loop, by reference, so the same
					// WaitDelBack is never called twice.
					removelist.Add(data);
					
					// call delegate function
					if(data.delback != null)
					{
						data.delback(data.obj);
					}
				}
			}
			if (removelist.Count > 0) {
				foreach (WaitDelBack data in removelist.ToArray()) {
					WaitList.Remove(data);
				}
				removelist.Clear();
			}
		}
	}

	public void LoadVersion(LoadResBack delback, object obj)
	{
		StartCoroutine(LoadingVersion(delback, obj));
	}
	
	private IEnumerator LoadingVersion(LoadResBack delback, object obj)
	{
		yield break;
	}

	/// <summary>
	/// Needs at least one element, since ResList[0] is read first; a null first element returns
	/// true without checking the rest. Entries with an empty url or name are skipped.
	/// </summary>
	public static bool CheckRes(ArrayList ResList)
	{
		bool isready = true;
		if (ResList[0] != null) {
			for(var i=0; i<ResList.Count; i++){
				if(ResList[i] == null)
					continue;
				WWWRes element1 = ResList[i] as WWWRes;
				if(element1.url == string.Empty || element1.name == string.Empty)
					continue;
				if (LoadResList.ContainsKey(element1.name) && !LoadResList[element1.name].isdone) {
					isready = false;
				}
			}
		}
		return isready;
	}

	/// <summary>
	/// Null or incomplete descriptors count as ready; false only while a registered entry is still
	/// downloading.
	/// </summary>
	public static bool CheckRes(WWWRes t_res)
	{
		if (t_res != null) {
			if(t_res.url == string.Empty || t_res.name == string.Empty)
				return true;
			if (LoadResList.ContainsKey(t_res.name) && !LoadResList[t_res.name].isdone) {
				return false;
			}
		}
		return true;
	}
	
	public	void	ShowLoadingWnd(bool isShow)
	{
		if(m_LoadingWnd != null)
			m_LoadingWnd.gameObject.SetActive(isShow);
	}
	
	/// <summary>
	/// Progress is a 0 to 1 fraction; a total of 0 gives 0/0, which is NaN for floats.
	/// </summary>
	public	void	SetLoadingWnd(int comploading, int totalloading)
	{
		if(m_LoadingWnd != null)
		{
			m_LoadingWnd.m_Value = (float)comploading/(float)totalloading;
		}
	}
	
	/// <summary>
	/// Single-bundle loader; t_resobj must already be registered in LoadResList under its name,
	/// because the success path indexes the list directly.
	/// </summary>
	private IEnumerator ResLoading(ResObj t_resobj, LoadResBack delback, object obj, bool bShow)
	{
		while (m_OnLoading >= MAX_SYNC_LOADING) {
			yield return new WaitForSeconds(WAIT_CHECK_TIME);
		}

		m_OnLoading++;
		// The version goes into the p query string, so a new ver requests a distinct URL.
		WWW www = new WWW(WWW_URL + t_resobj.url + "?p=" + t_resobj.ver);
		
		yield return www;
		m_OnLoading--;

		// On error the entry is removed and the callback still runs, so callers learn of the
		// failure only by GetAsset returning null.
		if (www.error != null) {
			LoadResList.Remove(t_resobj.name);
			Debug.Log("WWW download had an error:" + www.error + " url:" + WWW_URL + t_resobj.url);

			if (bShow) {
				ShowLoadingWnd(false);
			}
			if(delback != null)
			{
				delback(obj);
			}
			yield break; // Stop this coroutine
		}
		
		LoadResList[t_resobj.name].asset = www.assetBundle;
		LoadResList[t_resobj.name].isdone = true;
		
		if (bShow) {
			ShowLoadingWnd(false);
		}
		if(delback != null)
		{
			delback(obj);
		}

		yield break;
	}
	
	/// <summary>
	/// Batch form: reslist holds the bundles started together and namelist holds bundles loaded
	/// elsewhere that must also finish. Each finishing coroutine recounts both lists; example:
	/// reslist 2 of 2 done and namelist 3 with 1 pending give 4 of 5, so WaitForComplete takes over
	/// the namelist with extracnt 2.
	/// </summary>
	private IEnumerator ResLoading(ResObj t_resobj, LoadResBack delback, object obj, List<ResObj> reslist, List<string> namelist, bool bShow)
	{
		while (m_OnLoading >= MAX_SYNC_LOADING) {
			yield return new WaitForSeconds(WAIT_CHECK_TIME);
		}
		
		m_OnLoading++;
		WWW www = new WWW(WWW_URL + t_resobj.url + "?p=" + t_resobj.ver);
		yield return www;
		m_OnLoading--;
		
		if (www.error != null) {
			LoadResList.Remove(t_resobj.name);
			Debug.Log("WWW download had an error:" + www.error + " url:" + WWW_URL + t_resobj.url);

			int compcnt = 0;
			int waitcompcnt = 0;
			foreach (ResObj l_resobj in reslist) {
				if (LoadResList.ContainsKey(l_resobj.name) && !LoadResList[l_resobj.name].isdone) {
				}
				else {
					compcnt++;
				}
			}
			
			foreach (string t_name in namelist) {
				if (LoadResList.ContainsKey(t_name) && !LoadResList[t_name].isdone) {
				}
				else {
					waitcompcnt++;
				}
			}
			if (bShow) {
				SetLoadingWnd(compcnt + waitcompcnt, reslist.Count + namelist.Count);
			}
			
			// Whichever coroutine sees every item done fires the callback; if the batch is done
			// but namelist is not, the wait list takes over.
			if (compcnt + waitcompcnt == reslist.Count + namelist.Count) {
				if (bShow) {
					ShowLoadingWnd(false);
				}
				if(delback != null)
				{
					delback(obj);
				}
			} else if (compcnt == reslist.Count) {
				WaitForComplete(namelist, delback, obj, bShow, compcnt);
			}

			yield break; // Stop this coroutine
		}
		
		LoadResList[t_resobj.name].asset = www.assetBundle;
		LoadResList[t_resobj.name].isdone = true;
		
		int compcnt1 = 0;
		int waitcompcnt1 = 0;
		foreach (ResObj l_resobj in reslist) {
			if (LoadResList.ContainsKey(l_resobj.name) && !LoadResList[l_resobj.name].isdone) {
			}
			else {
				compcnt1++;
			}
		}

		foreach (string t_name in namelist) {
			if (LoadResList.ContainsKey(t_name) && !LoadResList[t_name].isdone) {
			}
			else {
				waitcompcnt1++;
			}
		}
		if (bShow) {
			SetLoadingWnd(compcnt1 + waitcompcnt1, reslist.Count + namelist.Count);
		}

		if (compcnt1 + waitcompcnt1 == reslist.Count + namelist.Count) {
			if (bShow) {
				ShowLoadingWnd(false);
			}
			if(delback != null)
			{
				delback(obj);
			}
		} else if (compcnt1 == reslist.Count) {
			WaitForComplete(namelist, delback, obj, bShow, compcnt1);
		}
		yield break;
	}

	public class LoadXmlAssetData
	{
		public LoadResBack	delback;
		public object 		obj;
		
		public LoadXmlAssetData(LoadResBack t_delback, object t_obj)
		{
			delback = t_delback;
			obj = t_obj;
		}
	}
	
	/// <summary>
	/// Requests the bundle named setting and chains AfterLoadXmlAsset, which then calls the
	/// caller's callback with t_obj.
	/// </summary>
	public void LoadXmlAsset(bool isShowLoading, LoadResBack t_delback, object t_obj)
	{
		LoadResBack loadxmlassetback  = new LoadResBack(AfterLoadXmlAsset);
		LoadXmlAssetData delbackdata = new LoadXmlAssetData(t_delback, t_obj);
		List<WWWRes> ResList = new List<WWWRes>();
		ResList.Add(new WWWRes("setting", "setting"));
		LoadRes(ResList, isShowLoading, loadxmlassetback, (object)delbackdata);
	}
	
	/// <summary>
	/// t_obj must be the LoadXmlAssetData built by LoadXmlAsset; any other object makes delbackdata
	/// null.
	/// </summary>
	public void AfterLoadXmlAsset(object t_obj)
	{
		AssetBundle setting = GetAsset("setting");
		TELRELIN.GameData._GAMEDATA_.LoadDataFromXML1(delegate (string name)
		                                  {
			// The resolver returns null for set and for names found nowhere; a loose file under
			// Resources/setting wins over the bundle's setting/name.xml.
			if (name == "set") {
				return null;
			}
			TextAsset t = Resources.Load("setting/" + name) as TextAsset;
			if ((t == null) && (setting != null)) {
				t = setting.Load("setting/" + name + ".xml") as TextAsset;
			}
			if (t == null) {
				return null;
			}
			XmlTextReader reader = new XmlTextReader(new StringReader(t.text));
			// A null XmlResolver stops the reader from fetching external entities or DTDs.
			reader.XmlResolver = null;
			return reader;
		});
		TELRELIN.GameData._GAMEDATA_.LoadDataFromXML2(delegate (string name)
		{
			if (name == "set") {
				return null;
			}
			TextAsset t = Resources.Load("setting/" + name) as TextAsset;
			if ((t == null) && (setting != null)) {
				t = setting.Load("setting/" + name + ".xml") as TextAsset;
			}
			if (t == null) {
				return null;
			}
			XmlTextReader reader = new XmlTextReader(new StringReader(t.text));
			reader.XmlResolver = null;
			return reader;
		});
		// Unloaded only after both XML passes, since the resolvers read from it; Unload(true) also
		// destroys the TextAssets loaded from it.
		if (setting != null) {
			setting.Unload(true);
		}
		Resources.UnloadUnusedAssets();
		
		LoadXmlAssetData delbackdata = t_obj as LoadXmlAssetData;
		if(delbackdata.delback != null)
		{
			delbackdata.delback(delbackdata.obj);
		}
	}

    // コールバック
    public delegate void LoadResBack(object obj);
}
