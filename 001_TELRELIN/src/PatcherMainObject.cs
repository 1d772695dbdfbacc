/*
 * Shows the loading screen and downloads the game's asset bundles before the game starts. Start
 * reads a version list from the HTTP server, which gives the protocol version, a maintenance flag
 * and the bundles with their sizes. The settings bundle is fetched first, and its XML files are
 * parsed into game data on two background threads. Meanwhile the remaining bundles download, at
 * most 8 at once, and each is mounted on the data load manager when it finishes. m_UpdateSucess is
 * set only after every bundle is mounted and the loader threads have ended. Update and ClickTips
 * fill the tip label from string data once that data is present.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class PatcherMainObject : MonoBehaviour
{
   public UILabel m_UpdateStateText;

   private string m_UpdateStateFormat;

   public bool m_UpdateSucess;

   public string m_ProtocolVersion;

   public int m_nIsMaintain = 0;

   public UILabel m_Tips;

   public UISprite m_Background;

   public UISprite m_Logo;

   private bool bGetString = false;

    public UISprite m_LoadingBar;

   public GameObject m_RunningEgg;

    /// <summary>
    /// Holds the first loader thread, and then the second one once the first thread swaps it in, so
    /// Start's final wait covers both.
    /// </summary>
    public Thread m_LoadSettingThread;

   private void Awake()
   {
		this.m_UpdateStateFormat = "{0} / {1}";
		this.m_UpdateStateText.text = string.Format(this.m_UpdateStateFormat, string.Empty, string.Empty);
		this.m_UpdateSucess = false;
		// Default protocol version, used only if no line of version.txt sets one.
		this.m_ProtocolVersion = 866883097.ToString("x");
        // Picks a background from 1 to 6 by the current second; for example, second 37 gives 37 %
        // 6 + 1 = 2, so "loading02" is used.
        int backgroundIndex = DateTime.Now.Second % 6 + 1;
        this.m_Background.spriteName = "loading0" + backgroundIndex.ToString();
        if (GData.g_ServerType == GData.SERVERTYPE.TW)
        {
            this.m_Logo.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas6_1").GetComponent<UIAtlas>();
        }
        else if (GData.g_ServerType == GData.SERVERTYPE.TW_NEW)
        {
            this.m_Logo.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas6_2").GetComponent<UIAtlas>();
        }
    }

    private void Update()
   {
		// Polls every frame because string 1811 may not exist until game data has loaded; the
		// label stays blank until then, and the polling stops once the string is found.
		if (!this.bGetString && this.m_Tips != null)
		{
			_STRINGDATA_ sTRINGDATA = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1811u);
			if (sTRINGDATA == null)
			{
				this.m_Tips.text = string.Empty;
			}
			else
			{
				this.m_Tips.text = sTRINGDATA.pString;
				this.bGetString = true;
			}
		}
	}

    private IEnumerator Start()
	{
        // The tick count in the query string makes each request URL unique.
        WWW www = new WWW(GData.HttpServerURL + "version.txt?t=" + DateTime.Now.Ticks);
        yield return www;
        if (www.error != null)
        {
            // A failed request ends the coroutine with an exception, so m_UpdateSucess stays
            // false.
            throw new Exception(www.error);
        }
        int totalDownloadSize = 0;
        SortedList<string, AssetBundleInfo> abInfos = new SortedList<string, AssetBundleInfo>();
        string[] lines = www.text.Split(new char[]
        {
            '\r',
            '\n'
        });
        for (int i = 0; i < lines.Length; i++)
        {
            string[] entries = lines[i].Split(new char[]
            {
                '\t'
            }, StringSplitOptions.RemoveEmptyEntries);
            AssetBundleInfo assetBundleInfo = null;
            // A line with two tab-separated fields sets the protocol version and the maintenance
            // flag. A line with one field sets the version and clears the flag. Any other line,
            // including a blank one, goes to AssetBundleInfo.Parse, and a null result is skipped.
            // Later version lines overwrite earlier ones, and a repeated bundle filename makes
            // SortedList.Add throw.
            if (entries.Length == 2)
            {
                this.m_ProtocolVersion = entries[0].ToLower();
                this.m_nIsMaintain = int.Parse(entries[1]);
            }
            else if (entries.Length == 1)
            {
                this.m_ProtocolVersion = entries[0].ToLower();
                this.m_nIsMaintain = 0;
            }
            else
            {
                assetBundleInfo = AssetBundleInfo.Parse(entries);
                if (assetBundleInfo != null)
                {
                    abInfos.Add(assetBundleInfo.Filename, assetBundleInfo);
                }
            }
            if (assetBundleInfo != null)
            {
                totalDownloadSize += assetBundleInfo.Size;
            }
        }
        this.m_UpdateStateText.gameObject.SetActive(true);
        this.showDownloadProgress(0, totalDownloadSize);
        AssetBundleInfo setting = null;
        // The settings bundle is downloaded here only for Patch settings. Its progress is reported
        // against the overall total.
        if (abInfos.TryGetValue("setting", out setting) && GData.g_SettingType == GData.SettingType.Patch)
        {
            setting.Link = WWW.LoadFromCacheOrDownload(GData.HttpServerURL + setting.Filename, setting.VersionNum);
            while (!setting.Link.isDone)
            {
                this.showDownloadProgress((int)(setting.Link.progress * setting.Size), totalDownloadSize);
                yield return null;
            }
            if (setting.Link.error != null)
            {
                throw new Exception(setting.Link.error);
            }
            if (setting.Link.assetBundle != null)
            {
                SortedList<string, XmlTextReader> xmls = new SortedList<string, XmlTextReader>();
                foreach (UnityEngine.Object obj in setting.Link.assetBundle.LoadAll())
                {
                    if (obj is TextAsset)
                    {
                        // The text is read into a StringReader before Unload(true) destroys the
                        // bundle's assets, so the readers stay usable on the loader threads.
                        XmlTextReader reader = new XmlTextReader(new StringReader((obj as TextAsset).text));
                        reader.XmlResolver = null;
                        xmls.Add(obj.name, reader);
                    }
                }
                setting.Link.assetBundle.Unload(true);
                this.m_LoadSettingThread = new Thread(new ParameterizedThreadStart(this.LoadDataTheard1));
                this.m_LoadSettingThread.Name = "LoadDataTheard1";
                this.m_LoadSettingThread.Start(xmls);
            }
        }
        int currentDownloadSize = 0;
        // The settings entry is removed from the queue, and its size is counted as done, whether
        // or not it was downloaded above, so the main loop never fetches it.
        if (setting != null)
        {
            currentDownloadSize += setting.Size;
            abInfos.Remove(setting.Filename);
        }
        // Existing mounts are cleared first so that only the bundles from this version list are
        // mounted.
        GData.dataLoadManager.UnmountAll();
        while (abInfos.Count > 0)
        {
            int downloadingSize = 0;
            int downloadingCount = 0;
            // First pass: finished downloads are mounted and removed, and i-- keeps the index on
            // the entry that shifted into the freed slot. Unfinished downloads add their partial
            // bytes and count toward the in-flight limit.
            for (int i = 0; i < abInfos.Count; i++)
            {
                AssetBundleInfo info = abInfos.Values[i];
                if (info.Link == null)
                {
                    continue;
                }
                if (!info.Link.isDone)
                {
                    downloadingSize += (int)(info.Link.progress * info.Size);
                    downloadingCount++;
                }
                else
                {
                    if (info.Link.error != null)
                    {
                        throw new Exception(info.Link.error);
                    }
                    GData.dataLoadManager.MountAdd(info.Filename, info.Link.assetBundle);
                    currentDownloadSize += info.Size;
                    abInfos.RemoveAt(i);
                    i--;
                }
            }
            // Second pass: new downloads are started until 8 are in flight. For example, with 10
            // pending and none started, 8 begin now, and each later finish lets one more start.
            for (int i = 0; i < abInfos.Count && downloadingCount < 8; i++)
            {
                AssetBundleInfo info = abInfos.Values[i];
                if (info.Link == null)
                {
                    info.Link = WWW.LoadFromCacheOrDownload(GData.HttpServerURL + info.Filename, info.VersionNum);
                    downloadingCount++;
                }
            }
            this.showDownloadProgress(currentDownloadSize + downloadingSize, totalDownloadSize);
            yield return null;
        }
        // The first loader sets the field to the second loader before it exits, so this loop also
        // waits out the second thread.
        while (this.m_LoadSettingThread != null && this.m_LoadSettingThread.IsAlive)
        {
            yield return null;
        }
        m_UpdateSucess = true;
    }

    private void LoadDataTheard1(object obj)
    {
        SortedList<string, XmlTextReader> xmls = obj as SortedList<string, XmlTextReader>;
        // The second loader starts before LoadDataFromXML1 runs, so both halves of the XML load
        // run in parallel over the same reader list.
        Thread secondThread = new Thread(new ParameterizedThreadStart(this.LoadDataTheard2));
        secondThread.Name = "LoadDataTheard2";
        secondThread.Start(xmls);
        _GAMEDATA_.LoadDataFromXML1(new _GAMEDATA_.XmlReaderFunc((string name) =>
        {
            // The name "set" always yields no reader; any other name gets its reader from the
            // bundle, or null if there is none.
            if (name == "set")
            {
                return null;
            }
            XmlTextReader reader;
            if (xmls.TryGetValue(name, out reader))
            {
                return reader;
            }
            return null;
        }));
        this.m_LoadSettingThread = secondThread;
        // The second loader may already have ended; this runtime refuses a dead thread's priority.
        try { this.m_LoadSettingThread.Priority = ThreadPriority.Highest; } catch (ThreadStateException) { }
    }

    private void LoadDataTheard2(object obj)
    {
        SortedList<string, XmlTextReader> xmls = obj as SortedList<string, XmlTextReader>;
        _GAMEDATA_.LoadDataFromXML2(new _GAMEDATA_.XmlReaderFunc((string name) =>
        {
            if (name == "set")
            {
                return null;
            }
            XmlTextReader reader;
            if (xmls.TryGetValue(name, out reader))
            {
                return reader;
            }
            return null;
        }));
    }

    private void showDownloadProgress(int current, int total)
    {
        if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
        {
            // For JP servers, progress is drawn as a bar up to 620 units wide, with the egg placed
            // at 269 minus the bar width. At half progress the bar is 310 wide and the egg sits at
            // x -41. A zero progress becomes 0.01, so the bar is never shown empty.
            float progress = (float)current / (float)total;
            if (progress == 0f)
            {
                progress = 0.01f;
            }
            float barWidth = progress * 620f;
            this.m_LoadingBar.transform.localScale = new Vector3(barWidth, 13f, 1f);
            this.m_RunningEgg.transform.localPosition = new Vector3(269f - this.m_LoadingBar.transform.localScale.x, -181f, 108f);
            this.m_UpdateStateText.text = ((int)(progress * 100f)).ToString() + "%";
        }
        else
        {
            // Integer division by 1048576 drops the fraction, so 3,000,000 shows as 2.
            this.m_UpdateStateText.text = string.Format(this.m_UpdateStateFormat, current / 1048576, total / 1048576);
        }
    }

    private void ClickTips()
	{
		int randomInt = Utility.GetRandomInt(20);
		// The tip ID is 1801 plus the random offset; an offset of 5 gives string 1806, and a
		// missing entry blanks the label.
		_STRINGDATA_ data = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)(1801 + randomInt));
		if (data == null)
		{
			this.m_Tips.text = string.Empty;
		}
		else
		{
			this.m_Tips.text = data.pString;
		}
	}
}
