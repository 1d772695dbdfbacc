/*
 * Boots the game and then drives the task scheduler every frame. Awake publishes the scene
 * references into GData, fits all seven cameras to a centred 2:3 viewport, optionally loads
 * settings XML from Resources, and chooses the first start state from whether GData.HttpServerURL
 * is empty. Update then runs a small state machine. StartPatch polls the patcher until it reports
 * success. FirstSetup builds a fresh scheduler with the network and title tasks and moves on to
 * WayToGo. From WayToGo on, Update, LateUpdate and FixedUpdate forward to the scheduler.
 * onBackToTitle releases every task and runs FirstSetup again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using TELRELIN.Tasks;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;
using System.Collections.Generic;

public class GameMainObject : MonoBehaviour
{
    /// <summary>
    /// Holds the zero value Initialize until Awake sets it. Update forwards to the scheduler in any
    /// state other than StartPatch and FirstSetup, whereas LateUpdate and FixedUpdate require
    /// WayToGo.
    /// </summary>
    private GameMainObject.StartState m_StartState;
    public UIPanel m_MainPanel;
    public UICamera m_CameraBackground;
    public UICamera m_CameraMain;
    public UICamera m_CameraList;
    public UICamera m_CameraBattle;
    public UICamera m_CameraForeground;
    public UICamera m_CameraTalk;
    public UICamera m_CameraPopup;
    /// <summary>
    /// These inspector values are read by the rest of the game through the GData getters, not
    /// directly.
    /// </summary>
    public GData.SERVERTYPE g_ServerType = GData.SERVERTYPE.LOCAL;
    public GData.PatchType g_PatchType = GData.PatchType.NONE;
    public GData.SettingType g_SettingType;
    public GData.FontType g_FontType = GData.FontType.TW;
    public string m_Account = string.Empty;
    public bool m_bGooglePlay = true;
    public bool m_bMyCard = true;
    public bool m_bFramePerSecond = false;
    public bool m_bOpenGuild = false;
    public bool m_bOpenRank = false;
    /// <summary>
    /// realtimeSinceStartup time of the last FPS sample, together with the last published count and
    /// the running frame count since that sample.
    /// </summary>
    private float m_fLastShowFPS = 0f;
    private int m_nShowFPS = 0;
    private int m_nFrameCount = 0;
    /// <summary>
    /// True while OnMemoryWarning is waiting on an unload, so a second call during that wait
    /// returns at once.
    /// </summary>
    private bool m_Unloading;

    private void Awake()
    {
        TELRELIN.Native.Init(m_bMyCard);

        // OS 設定
        if (g_ServerType == GData.SERVERTYPE.JP || g_ServerType == GData.SERVERTYPE.JP_TEST)
        {
            // Only the JP and CN server families select a regional SDK; every other server type
            // calls neither method.
            TELRELIN.Native.setJPSDK();
        }
        else if (g_ServerType == GData.SERVERTYPE.CN || g_ServerType == GData.SERVERTYPE.CN_TEST)
        {
            TELRELIN.Native.setCNSDK();
        }

        TELRELIN.Utility.Initialize();
        Application.runInBackground = true;

        // This has to come before the HttpServerURL check below, because that getter reads
        // g_PatchType through GData.gameMainObject.
        GData.gameMainObject = this;
        // Enabled as a global shader keyword here and disabled again in OnDestroy.
        Shader.EnableKeyword("PARTICLE_SCALER");

        GData.m_MainPanel = m_MainPanel;
        GData.m_CameraBackground = m_CameraBackground;
        GData.m_CameraMain = m_CameraMain;
        GData.m_CameraList = m_CameraList;
        GData.m_CameraBattle = m_CameraBattle;
        GData.m_CameraForeground = m_CameraForeground;
        GData.m_CameraTalk = m_CameraTalk;
        GData.m_CameraPopup = m_CameraPopup;

        // 0.6666667 is 2/3, a portrait width-to-height ratio applied the same way to every camera.
        m_CameraBackground.camera.aspect = 0.6666667f;
        m_CameraMain.camera.aspect = 0.6666667f;
        m_CameraList.camera.aspect = 0.6666667f;
        m_CameraBattle.camera.aspect = 0.6666667f;
        m_CameraForeground.camera.aspect = 0.6666667f;
        m_CameraTalk.camera.aspect = 0.6666667f;
        m_CameraPopup.camera.aspect = 0.6666667f;

        // Wider screens get a centred column; taller ones get a centred band. Example at
        // 1920x1080: 1080*2/3 = 720 < 1920, so width = 720/1920 = 0.375 and x = 0.5 - 0.1875 =
        // 0.3125. Example at 720x1280: the else branch gives height = (720*1.5)/1280 = 0.84375 and
        // y = 0.078125.
        if (Screen.width > Screen.height * 0.6666667f)
        {
            float width = (Screen.height * 0.6666667f) / Screen.width;
            m_CameraBackground.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
            m_CameraMain.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
            m_CameraList.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
            m_CameraBattle.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
            m_CameraForeground.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
            m_CameraTalk.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
            m_CameraPopup.camera.rect = new Rect(0.5f - width / 2, 0, width, 1);
        }
        else
        {
            float height = (Screen.width / 0.6666667f) / Screen.height;
            m_CameraBackground.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
            m_CameraMain.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
            m_CameraList.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
            m_CameraBattle.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
            m_CameraForeground.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
            m_CameraTalk.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
            m_CameraPopup.camera.rect = new Rect(0, 0.5f - height / 2, 1, height);
        }

        GData.dataLoadManager = base.GetComponent<DataLoadManager>();
        GData.wwwresloader = base.GetComponent<WWWResLoader>();
        // An empty URL, for example with PatchType.NONE, skips the patcher and goes straight to
        // FirstSetup on the first Update.
        if (GData.HttpServerURL == string.Empty)
        {
            m_StartState = GameMainObject.StartState.FirstSetup;
        }
        else
        {
            m_StartState = GameMainObject.StartState.StartPatch;
        }

        // Only non-Patch setting types load both XML batches through XmlReaderFunc.
        // UnloadUnusedAssets afterwards lets TextAssets that are no longer referenced be freed.
        if (g_SettingType != GData.SettingType.Patch)
        {
            _GAMEDATA_.LoadDataFromXML1(new _GAMEDATA_.XmlReaderFunc(this.XmlReaderFunc));
            _GAMEDATA_.LoadDataFromXML2(new _GAMEDATA_.XmlReaderFunc(this.XmlReaderFunc));
            Resources.UnloadUnusedAssets();
        }
    }

    private void OnDestroy()
    {
        Shader.DisableKeyword("PARTICLE_SCALER");
    }

    private void Start()
    {
    }

    /// <summary>
    /// Splits on '&amp;' and takes the first part as the account and the second as the set ID, so
    /// "abc&amp;12" gives "abc" and "12". Input without an '&amp;' throws IndexOutOfRangeException,
    /// extra parts are ignored, and null data throws.
    /// </summary>
    public void GetCurrentUserComplete(string data)
    {
        string[] strArray = data.Split(new char[] { '&' });
        GData.webAccount = strArray[0];
        GData.webSetID = strArray[1];
    }

    /// <summary>
    /// Returns null for the name "set", for setting types outside the four LOCAL folders, and when
    /// Resources.Load finds no TextAsset. Otherwise it wraps the asset text in a reader over an
    /// in-memory string.
    /// </summary>
    private XmlTextReader XmlReaderFunc(string name)
    {
        TextAsset asset;

        if (name == "set")
        {
            return null;
        }

        if (g_SettingType == GData.SettingType.LOCAL_TW)
        {
            asset = Resources.Load("setting/" + name) as TextAsset;
        }
        else if (g_SettingType == GData.SettingType.LOCAL_JP)
        {
            asset = Resources.Load("setting_jp/" + name) as TextAsset;
        }
        else if (g_SettingType == GData.SettingType.LOCAL_CN)
        {
            asset = Resources.Load("setting_cn/" + name) as TextAsset;
        }
        else if (g_SettingType == GData.SettingType.LOCAL_JP_COSMOS)
        {
            asset = Resources.Load("setting_jp_cosmos/" + name) as TextAsset;
        }
        else
        {
            asset = null;
        }

        if (asset != null)
        {
            return new XmlTextReader(new StringReader(asset.text));
        }

        return null;
    }

    /// <summary>
    /// StartPatch polls the patcher and FirstSetup runs setup. Every other state, Initialize
    /// included, ticks the scheduler once one exists.
    /// </summary>
    private void Update()
    {
        GameMainObject.StartState startState = this.m_StartState;
        if (startState != GameMainObject.StartState.StartPatch)
        {
            if (startState != GameMainObject.StartState.FirstSetup)
            {
                if (GData.taskScheduler != null)
                {
                    GData.taskScheduler.Update();
                }
            }
            else
            {
                this.FirstSetup();
            }
        }
        else
        {
            this.CheckIsPatched();
        }
    }

    /// <summary>
    /// Counts frames only once the state is WayToGo. When at least one real second has passed, the
    /// count is published and reset. For example, 58 frames in 1.02 s shows "FPS: 58".
    /// </summary>
    private void LateUpdate()
    {
        if (this.m_StartState != GameMainObject.StartState.WayToGo)
        {
            return;
        }
        if (GData.taskScheduler != null)
        {
            GData.taskScheduler.LateUpdate();
        }
        this.m_nFrameCount++;
        if (Time.realtimeSinceStartup - this.m_fLastShowFPS >= 1f)
        {
            this.m_fLastShowFPS = Time.realtimeSinceStartup;
            this.m_nShowFPS = this.m_nFrameCount;
            this.m_nFrameCount = 0;
        }
    }

    /// <summary>
    /// Draws in a 100x20 box at the top-left corner whenever m_bFramePerSecond is set. It shows 0
    /// until LateUpdate publishes a first sample.
    /// </summary>
    private void OnGUI()
    {
        if (this.m_bFramePerSecond)
        {
            GUI.color = Color.red;
            GUI.BeginGroup(new Rect(0f, 0f, 100f, 20f));
            GUILayout.Label("FPS: " + this.m_nShowFPS, new GUILayoutOption[0]);
            GUI.EndGroup();
        }
    }

    private void FixedUpdate()
    {
        if (this.m_StartState != GameMainObject.StartState.WayToGo)
        {
            return;
        }
        if (GData.taskScheduler != null)
        {
            GData.taskScheduler.FixedUpdate();
        }
    }

    /// <summary>
    /// Runs every frame while the state is StartPatch. The region prefab is instantiated only on
    /// the first call; after that the method just polls m_UpdateSucess. Once that flag is true, the
    /// next Update runs FirstSetup.
    /// </summary>
    private void CheckIsPatched()
    {
        if (GData.m_PatcherMainObject == null)
        {
            if (g_ServerType == GData.SERVERTYPE.JP_TEST || g_ServerType == GData.SERVERTYPE.JP)
            {
                GData.m_PatcherMainObject = ((GameObject)UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TitleWnd/PatchMainObjectJP"))).GetComponent<PatcherMainObject>();
                GData.m_PatcherMainObject.gameObject.SetActive(true);
            }
            else if(g_ServerType == GData.SERVERTYPE.CN_TEST || g_ServerType == GData.SERVERTYPE.CN)
            {
                GData.m_PatcherMainObject = ((GameObject)UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TitleWnd/PatchMainObjectCN"))).GetComponent<PatcherMainObject>();
                GData.m_PatcherMainObject.gameObject.SetActive(true);
            }
            else
            {
                GData.m_PatcherMainObject = ((GameObject)UnityEngine.Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TitleWnd/PatchMainObject"))).GetComponent<PatcherMainObject>();
                GData.m_PatcherMainObject.gameObject.SetActive(true);
            }
        }
        if (GData.m_PatcherMainObject.m_UpdateSucess)
        {
            this.m_StartState = GameMainObject.StartState.FirstSetup;
        }
    }

    /// <summary>
    /// Releases tasks on the current scheduler before FirstSetup replaces it with a new one.
    /// </summary>
    public void onBackToTitle()
    {
        GData.ReleaseAllTask();
        FirstSetup();
    }

    /// <summary>
    /// The scheduler is created with new rather than added as a component, so Awake and Start are
    /// called here by hand before any task is added. Each call also replaces PlayerParams, which
    /// drops the previous session's data.
    /// </summary>
    private void FirstSetup()
    {

        GData.taskScheduler = new TaskScheduler(this);
        GData.taskScheduler.Awake();

        GData.PlayerParams = new TELRELIN.Data.PlayerParams();

        GData.taskScheduler.Start();
        GData.AddTask(new NetworkTask(50));
        GData.AddTask(new TitleTask(50));

        if (GData.m_PatcherMainObject != null)
        {
            GData.m_PatcherMainObject.gameObject.SetActive(false);
        }

        // From the next frame on, Update, LateUpdate and FixedUpdate forward to the new scheduler.
        m_StartState = StartState.WayToGo;

        // Music is skipped when the clip fails to load and LoadAsAudioClip returns null.
        AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("Data/mus016");

        if (clip != null)
        {
            // The "BGMusic" preference defaults to "ON" when it is missing; any other stored value
            // sets the volume to 0.
            AudioSource source = NGUITools.PlayMusic(clip);

            //加載Local資料BGM開關
            if (PlayerPrefs.GetString("BGMusic", "ON") == "ON")
                source.volume = 0.7f;
            else
                source.volume = 0;
        }
    }

    /// <summary>
    /// Returns early while an unload is already running or when GData.g_NeedUnload is false.
    /// Otherwise it waits for UnloadUnusedAssets, forces a GC, then clears both flags.
    /// </summary>
    protected IEnumerator OnMemoryWarning()
    {
        Debug.Log("OnMemoryWarning");
        if (this.m_Unloading || !GData.g_NeedUnload)
        {
            yield break;
        }
        this.m_Unloading = true;
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        this.m_Unloading = false;
        GData.g_NeedUnload = false;
        yield break;
    }

    private enum StartState
    {
        Initialize,
        StartPatch,
        Opening,
        FirstSetup,
        WayToGo,
        ErrorOccured
    }
}
