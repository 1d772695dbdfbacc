/*
 * Acts as the process-wide static hub that scene objects, loaders and game code share.
 * GameMainObject.Awake fills the panel, camera, gameMainObject and loader fields, and everything
 * below that reads through gameMainObject (the g_* getters and HttpServerURL) works only after
 * that assignment. The task and message wrappers forward to taskScheduler, which
 * GameMainObject.FirstSetup builds, so they must not be called before it. HttpServerURL turns the
 * patch type into a base URL, and an empty result is what lets startup skip patching.
 */
using TELRELIN.Tasks.Base;
using TELRELIN.Tasks;
using System;

public static class GData
{
    public static string debugMsg = string.Empty;

    /// <summary>
    /// Copied from GameMainObject's own scene reference in Awake; null until that runs.
    /// </summary>
    public static UIPanel m_MainPanel;

    /// <summary>
    /// The seven cameras are filled in Awake, which also gives each of them the same 2:3 aspect and
    /// viewport rect.
    /// </summary>
    public static UICamera m_CameraBackground;

    public static UICamera m_CameraMain;

    public static UICamera m_CameraList;

    public static UICamera m_CameraBattle;

    public static UICamera m_CameraForeground;

    public static UICamera m_CameraTalk;

    public static UICamera m_CameraPopup;

    /// <summary>
    /// Replaced by a new instance on every GameMainObject.FirstSetup call. None of the wrappers
    /// below checks it for null, so using them before the first FirstSetup throws
    /// NullReferenceException.
    /// </summary>
    public static TaskScheduler taskScheduler;

    /// <summary>
    /// Assigned at the start of GameMainObject.Awake. Every settings getter in this class
    /// dereferences it.
    /// </summary>
    public static GameMainObject gameMainObject;

    /// <summary>
    /// Taken with GetComponent from the GameObject that carries GameMainObject, so it is null if
    /// that component is absent there.
    /// </summary>
    public static DataLoadManager dataLoadManager;

    public static WWWResLoader wwwresloader;

    /// <summary>
    /// Created lazily by GameMainObject.CheckIsPatched the first time it runs, then deactivated by
    /// FirstSetup once patching is done.
    /// </summary>
    public static PatcherMainObject m_PatcherMainObject;

    public static string webAccount = string.Empty;

    public static string webSetID = string.Empty;

    public static string g_pToken = string.Empty;

    public static string g_pLinkAccount = string.Empty;

    public static Byte g_cIOSVitemSwitch
    {
        get;
        set;
    }
    public static Byte g_cTeamBossSwitch
    {
        get;
        set;
    }

    public static Byte g_cExploreSwitch
    {
        get;
        set;
    }

    public static Byte g_cPVPSwitch
    {
        get;
        set;
    }

    public static Byte g_cItemSwitch
    {
        get;
        set;
    }
    
    public static DateTime g_AwardResetTime
    {
        get;
        set;
    }

    public static TELRELIN.Data.PlayerParams PlayerParams
    {
        get;
        set;
    }

    /// <summary>
    /// A constant: this property always returns false.
    /// </summary>
    public static bool IsSelfDebugMode
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Picks a base URL from the patch type. NONE, which is GameMainObject's default, and any
    /// unlisted value fall to the empty string. GameMainObject.Awake reads an empty result as
    /// having no patch server and starts at FirstSetup instead of StartPatch.
    /// </summary>
    public static string HttpServerURL
    {
        get
        {
            switch (g_PatchType)
            {
                case GData.PatchType.FY_ANDROID:
                    return "http://203.0.113.1/ths/android/";
                case GData.PatchType.FY_IPHONE:
                    return "http://203.0.113.1/ths/iphone/";
                case GData.PatchType.I758_ANDROID:
                    return "http://203.0.113.2/android4_3/";
                case GData.PatchType.I758_IPHONE:
                    return "http://203.0.113.2/iphone4_3/";
                case GData.PatchType.TW_ANDROID:
                    return "http://203.0.113.3/android4_3/";
                case GData.PatchType.JP_TEST_ANDROID:
                    return "http://203.0.113.4/android4_3/";
                case GData.PatchType.JP_TEST_IPHONE:
                    return "http://203.0.113.4/Iphone4_3/";
                case GData.PatchType.TW_IPHONE:
                    return "http://203.0.113.3/iphone4_3/";
                case GData.PatchType.TW_IPHONE2:
                    return "http://203.0.113.3/iphone24_3/";
                case GData.PatchType.JP_ANDROID:
                    return "http://203.0.113.5/android4_3/";
                case GData.PatchType.JP_IPHONE:
                    return "http://203.0.113.5/Iphone4_3/";
                case GData.PatchType.JP_IPHONE2:
                    return "http://203.0.113.5/Iphone24_3/";
                case GData.PatchType.CN_TEST_ANDROID:
                    return "http://203.0.113.6/cnandroid/";
                case GData.PatchType.CN_TEST_IPHONE:
                    return "http://203.0.113.6/cniphone/";
                case GData.PatchType.CN_ANDROID:
                    return "http://203.0.113.6/android/";
                case GData.PatchType.CN_IPHONE:
                    return "http://203.0.113.6/iphone/";
                case GData.PatchType.CN_IPHONE2:
                    return "http://203.0.113.6/iphone2/";
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Returns the scheduler's uint result unchanged. The overloads below that target a task take a
    /// uint of the same type.
    /// </summary>
    public static uint AddTask(Task task)
    {
        return taskScheduler.AddTask(task);
    }

    public static void ReleaseTask(TaskType taskType)
    {
        taskScheduler.ReleaseTask(taskType);
    }

    public static void ReleaseTask(Task task)
    {
        taskScheduler.ReleaseTask(task);
    }

    public static void ReleaseTask(uint taskId)
    {
        taskScheduler.ReleaseTask(taskId);
    }

    public static void ReleaseAllTask()
    {
        taskScheduler.ReleaseAllTask();
    }

    /// <summary>
    /// The Send overloads return nothing, while the Post overloads hand back whatever object the
    /// scheduler returns.
    /// </summary>
    public static void SendMessage(TaskType targetTaskType, int messageID, object param)
    {
        taskScheduler.SendMessage(targetTaskType, messageID, param);
    }

    public static void SendMessage(uint targetTaskId, int messageID, object param)
    {
        taskScheduler.SendMessage(targetTaskId, messageID, param);
    }

    public static object PostMessage(TaskType targetTaskType, int messageID, object param)
    {
        return taskScheduler.PostMessage(targetTaskType, messageID, param);
    }

    public static object PostMessage(uint targetTaskId, int messageID, object param)
    {
       return taskScheduler.PostMessage(targetTaskId, messageID, param);
    }

    public static object PostMessage(Message msg)
    {
       return taskScheduler.PostMessage(msg);
    }

    public static bool TryGetTask(TaskType taskType)
    {
       return taskScheduler.TryGetTask(taskType);
    }

    public static Task GetTask(TaskType taskType)
    {
       return taskScheduler.GetTask(taskType);
    }

    /// <summary>
    /// Fixes the target to TaskType.FieldTask, so callers supply only the message ID and parameter.
    /// </summary>
    public static void PostMessageForFieldTask(int messageID, object param)
    {
       taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
    }

    public static void SendMessageForFieldTask(int messageID, object param)
    {
        taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
    }
    
    /// <summary>
    /// These read-only getters expose GameMainObject's inspector fields. They throw
    /// NullReferenceException if they are read before Awake has set gameMainObject.
    /// </summary>
    public static GData.SERVERTYPE g_ServerType
    {
        get
        {
            return gameMainObject.g_ServerType;
        }
    }

    public static GData.PatchType g_PatchType
    {
        get
        {
            return gameMainObject.g_PatchType;
        }
    }

    public static GData.SettingType g_SettingType
    {
        get
        {
            return gameMainObject.g_SettingType;
        }
    }

    public static GData.FontType g_FontType
    {
        get
        {
            return gameMainObject.g_FontType;
        }
    }

    public static string g_pAccount
    {
        get
        {
            return gameMainObject.m_Account;
        }
    }

    public static bool g_bGooglePlay
    {
        get
        {
            return gameMainObject.m_bGooglePlay;
        }
    }

    public static bool g_bMyCard
    {
        get
        {
            return gameMainObject.m_bMyCard;
        }
    }
    /// <summary>
    /// Gates GameMainObject.OnMemoryWarning: the unload runs only while this is true, and the
    /// coroutine clears it once the unload finishes.
    /// </summary>
    public static bool g_NeedUnload;
    public static bool g_OpenGuild
    {
        get
        {
            return gameMainObject.m_bOpenGuild;
        }
    }
    public static bool g_OpenRank
    {
        get
        {
            return gameMainObject.m_bOpenRank;
        }
    }
    /// <summary>
    /// Read through g_FontType; GameMainObject's field defaults to TW.
    /// </summary>
    public enum FontType
    {
        TW,
        JP,
        CN
    }


    /// <summary>
    /// NONE is the only value that HttpServerURL maps to an empty string, and it is the inspector
    /// default.
    /// </summary>
    public enum PatchType
    {
        NONE,
        FY_ANDROID,
        FY_IPHONE,
        I758_ANDROID,
        I758_IPHONE,
        TW_ANDROID,
        JP_TEST_ANDROID,
        JP_TEST_IPHONE,
        TW_IPHONE,
        TW_IPHONE2,
        JP_ANDROID,
        JP_IPHONE,
        JP_IPHONE2,
        CN_TEST_ANDROID,
        CN_TEST_IPHONE,
        CN_ANDROID,
        CN_IPHONE,
        CN_IPHONE2
    }

    /// <summary>
    /// Backed by byte and starting at 1, so default(SERVERTYPE) (0) is not a named member.
    /// GameMainObject branches only on the JP and CN pairs when it picks the SDK and the patcher
    /// prefab; every other value takes the general path.
    /// </summary>
    public enum SERVERTYPE : byte
    {
        LOCAL = 1,
        FY = 2,
        TW_TEST = 3,
        TW = 4,
        TW_NEW = 5,
        JP_TEST = 6,
        JP = 7,
        CN_TEST = 8,
        CN = 9,
        TL_EUR = 10,
        TL_SEA = 11,
        TL_EUR_TEST = 12,
        TL_SEA_TEST = 13,
        TL_SEA_TEST_TEST = 14
    }

    /// <summary>
    /// XmlReaderFunc maps only LOCAL_TW, LOCAL_JP, LOCAL_CN and LOCAL_JP_COSMOS to a Resources
    /// folder. Patch skips local XML loading entirely. The remaining LOCAL_CN_* values still call
    /// the loaders but get null readers.
    /// </summary>
    public enum SettingType
    {
        LOCAL_TW,
        LOCAL_JP,
        LOCAL_CN,
        LOCAL_JP_COSMOS,
        Patch,
        LOCAL_CN_FENVETO,
        LOCAL_CN_FUTURE,
        LOCAL_CN_365,
        LOCAL_CN_PHONEGAP
    }

}
