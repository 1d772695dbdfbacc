using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using TELRELIN;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// <para>设置界面控制</para>
/// <para>提供了推送邮箱界面方法</para>
/// <para>Google账户锁添加了系统条件</para>
/// <para>Facebook账户锁添加了系统条件</para>
/// </summary>
public class SetWndControll : MonoBehaviour {

    public enum Scene
    {
        MAIN,
        SYSTEM,
        HELP,
        NEWS,
        MAIL,
    }

    public float m_fMoveTimeDelta = 0.05f;   //每个独立运动的菜单条延迟时间
    public float m_fMoveSpeed = 0.3f;       //总运动时间

    public GameObject	m_Title;            //主标题
    public GameObject   m_Menu;             //主菜单
    public GameObject   m_SysTitle;         //系统标题
    public GameObject   m_SysMenu;          //系统菜单
    public GameObject	m_NewsNew;
    private GameObject  m_TSParent;			//父节点
	
    public UICheckbox   m_BGMOn;            //系统界面按钮中开BGM
    public UICheckbox   m_BGMOff;           //系统界面按钮中关BGM
    public UICheckbox	m_EffectMusicOn;	//系统界面按钮中开Effect
    public UICheckbox	m_EffectMusicOff;   //系统界面按钮中关Effect
    public UICheckbox   m_SkillDetailOn;    //系统界面按钮中开SkillDetail
    public UICheckbox   m_SkillDetailOff;   //系统界面按钮中关SkillDetail
    public UICheckbox   m_NotifyOn;         //通知
    public UICheckbox   m_NotifyOff;        //通知

    private Vector3		m_TitleStartPos;    //设置界面中右上方的按钮组起始位置
    private Vector3		m_SysTitleStartPos; //设置界面中右上方的按钮组起始位置
    private Vector3     m_SysMenuStartPos;  //设置界面中右上方的按钮组起始位置
    private bool        m_bStartOpen = false;   
    public  MainScreenControll  m_MainScreenControll;   //获得当前主界面控制类
    public  HelpControl         m_HelpControl;          //获得当前帮助界面控制类
    public  NewsControl			m_NewsControl;
    public  UIDraggablePanel    m_MenuDragPanel;        //设置菜单条panel
    public  UIGrid              m_MenuGrid;             //grid
    private int                 m_nOAuthTokenType = 0;  //0获取Auth，1Access方式 

    public UISprite[]  m_OnSpriteL;
    public UISprite[]  m_OffSpriteL;
    public UISprite[]  m_OnSprite;
    public UISprite[]  m_OffSprite;
    
    private bool    m_MenuLock = false;                     //菜单锁定
    public  Scene   m_NowScene;                             //当前场景

    private string m_oauth_token_secret = string.Empty;
    private string m_sendUrl = string.Empty;

    public List<GameObject> m_CachedList = new List<GameObject>();  // 缓存待复制物体的List
    public List<GameObject> m_MenuList = new List<GameObject>();    // 菜单条list
   
    public static string GOOGLEURL
    {
        get 
        {
            switch (GData.g_ServerType)
            {
                case GData.SERVERTYPE.JP_TEST:
                case GData.SERVERTYPE.JP:
		            return TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)231).pString;
                default:
                    return TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)231).pString;
            }
        }
    }

    public static string FACEBOOKURL
    {
        get
        {
            switch (GData.g_ServerType)
            {
                case GData.SERVERTYPE.JP_TEST:
                case GData.SERVERTYPE.JP:
                    return TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)232).pString;
                default:
                    return TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)232).pString;
            }
        }
    }
    
	void Start() 
    {
        Init();
        Open();
		m_TSParent = transform.parent.gameObject; 
        m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();
	}
	
	void Update() 
    {
        // 设置菜单的正常显示作用
        if (!m_bStartOpen)
        {
            m_bStartOpen = true;

            foreach (GameObject Organize in m_MenuList)
            {
                if (Organize.transform.localPosition.x != -670)
                {
                    Organize.transform.localPosition += new Vector3(-670, 0, 0);
                }

                else
                {
                    continue;
                }
            }
        }
	}

    void OnDestroy()
    {
        GData.g_NeedUnload = true;
    }

    /// <summary>
    /// 转到下一个界面
    /// </summary>
    /// <param name="pNextWnd"></param>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave(pNextWnd);
                break;
            case Scene.SYSTEM:
                StartCoroutine(SysLeaveEffect(pNextWnd));
                break;
            case Scene.HELP:
                m_HelpControl.ChangeWnd(pNextWnd);
                break;
            case Scene.NEWS:
                m_NewsControl.ChangeScene(pNextWnd);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 界面的初始化处理
    /// </summary>
    void Init()
    {
        //各个按钮组的起始位置
        m_TitleStartPos = m_Title.transform.position;
        m_SysTitleStartPos = m_SysTitle.transform.position;
        m_SysMenuStartPos = m_SysMenu.transform.position;

        //各个按钮组的起始动态变化位置
        m_Title.transform.position += new Vector3(-370, 0, 0);
        m_Menu.transform.position += new Vector3(0, -800, 0);
        m_SysTitle.transform.position += new Vector3(-370, 0, 0);
        m_SysMenu.transform.position += new Vector3(700, 0, 0);

        // 隐藏系统界面
        m_SysTitle.SetActive(false);
        m_SysMenu.SetActive(false);

        GameObject[] ObjectAddMenu = new GameObject[10];

        for (int i = 0; i < 10; i++ )
        {
            ObjectAddMenu[i] = m_CachedList[i];
        }

        m_MenuList.Clear();

        //根据服务器类型不同，显示不同的设置菜单
        if ((GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP) || 
            (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS) ||
            (GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP))
        {
            AddMenuList(ObjectAddMenu[0]);
            AddMenuList(ObjectAddMenu[1]);
            AddMenuList(ObjectAddMenu[2]);
            AddMenuList(ObjectAddMenu[3]);
            AddMenuList(ObjectAddMenu[4]);

            AddMenuList(ObjectAddMenu[6]);    
            
            //如果不是APP PASS的用户
            if ((GData.PlayerParams.m_uFlag & (UInt32)SERV_PLAYERFLAG.INVITE) == 0)
            {
                AddMenuList(ObjectAddMenu[9]);
            }
            
            AddMenuList(ObjectAddMenu[5]);
        }
        else if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN) ||
            (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
        {
            AddMenuList(ObjectAddMenu[7]);
            AddMenuList(ObjectAddMenu[1]);
            AddMenuList(ObjectAddMenu[2]);
            AddMenuList(ObjectAddMenu[8]);

            //如果不是APP PASS的用户
            if ((GData.PlayerParams.m_uFlag & (UInt32)SERV_PLAYERFLAG.INVITE) == 0)
            {
                AddMenuList(ObjectAddMenu[9]);
            }

            AddMenuList(ObjectAddMenu[5]);
        }
        else
        {
            AddMenuList(ObjectAddMenu[0]);
            AddMenuList(ObjectAddMenu[1]);
            AddMenuList(ObjectAddMenu[2]);
            AddMenuList(ObjectAddMenu[3]);
            AddMenuList(ObjectAddMenu[4]);

            //如果不是APP PASS的用户
            if ((GData.PlayerParams.m_uFlag & (UInt32)SERV_PLAYERFLAG.INVITE) == 0)
            {
                AddMenuList(ObjectAddMenu[9]);
            }
            AddMenuList(ObjectAddMenu[5]);
        }

        if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST || GData.g_ServerType == GData.SERVERTYPE.CN) ||
            (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
        {
            for (int i = 0; i < 4; i++)
            {
                m_OnSpriteL[i].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
                m_OffSpriteL[i].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
                m_OnSprite[i].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
                m_OffSprite[i].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
            }
        }
    }

    // 加入菜单列表
    void AddMenuList(GameObject obj)
    {
        GameObject Organize = Instantiate(obj) as GameObject;
        Organize.transform.parent = m_MenuGrid.transform;
        m_MenuList.Add(Organize);
    }
    
    /// <summary>
    /// 返回键处理
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                m_MainScreenControll.AppQuit();
                break;
            case Scene.HELP:
                m_HelpControl.TouchBack();
                break;
            case Scene.SYSTEM:
                SysLeave();
                break;
            case Scene.NEWS:
                m_NewsControl.TouchBack();
                break;
            case Scene.MAIL:
                m_MainScreenControll.m_ChatWnd.Back();
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// 设置界面打开
    /// </summary>
    public void Open()
    {
        NGUITools.SetActive(m_Title, true);
        NGUITools.SetActive(m_Menu, true);
        m_Menu.transform.position += new Vector3(0, 800, 0);
        m_NowScene = Scene.MAIN;

        StartCoroutine(TitleOpenEffect());

        for (int i = 0; i < m_MenuList.Count; i++)
        {
            StartCoroutine(MenuOpenEffect(i, m_fMoveTimeDelta * i));
        }

        C2M_Government Govenmnet = new C2M_Government();
        NetworkTask.PostPacket(Govenmnet);
    }

    /// <summary>
    /// 设置界面离开
    /// </summary>
    void Leave(string pNextWnd)
    {
        //防止重复点击
        if (m_MenuLock)
            return;

        m_MenuLock = true;

        for(int i = m_MenuList.Count - 1; i >= 0; i--)
        {
            StartCoroutine(MenuLeaveEffect(i, pNextWnd, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
        }

    }

    /// <summary>
    /// 打开并设置
    /// </summary>
    void SystemClick()
    {       
        Leave("System");
    }

    void HelpClick()
    {
        Leave("Help");
    }

    /// <summary>
    /// 打开，对各个按钮的状态进行设定，用脚本进行设定
    /// </summary>
    void SysOpen()
    {
        NGUITools.SetActive(m_SysTitle, true);
        NGUITools.SetActive(m_SysMenu, true);
        m_NowScene = Scene.SYSTEM;

        //根据保存的设置显示不同的按键状态
        if (PlayerPrefs.GetString("BGMusic", "ON") == "ON")
        {
            m_BGMOn.isChecked = true;
        }
        else
        {
            m_BGMOff.isChecked = true;
        }

        if (PlayerPrefs.GetString("EffectMusic", "ON") == "ON")
        {
            m_EffectMusicOn.isChecked = true;
        }
        else
        {
            m_EffectMusicOff.isChecked = true;
        }

        if (PlayerPrefs.GetString("SkillDetail", "ON") == "ON")
        {
            m_SkillDetailOn.isChecked = true;
        }
        else
        {
            m_SkillDetailOff.isChecked = true;
        }

        if (PlayerPrefs.GetString("Notify", "ON") == "ON")
        {
            m_NotifyOn.isChecked = true;
        }
        else
        {
            m_NotifyOff.isChecked = true;
        }

        StartCoroutine(SysOpenEffect());
    }

    /// <summary>
    /// 关闭
    /// </summary>
    void SysLeave()
    {
        //防止重复点击
        if (m_MenuLock)
            return;

        m_MenuLock = true;

        StartCoroutine(SysLeaveEffect("Back"));
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    void BGMusicOn()
    {
        PlayerPrefs.SetString("BGMusic", "ON");
        AudioSource _music0 = null;

        if ((_music0 = GData.gameMainObject.GetComponents<AudioSource>()[1]) != null)
            _music0.volume = 0.7f;   
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    void BGMusicOff()
    {
        PlayerPrefs.SetString("BGMusic", "OFF");
        AudioSource _music0 = null;

        if ((_music0 = GData.gameMainObject.GetComponents<AudioSource>()[1]) != null)
            _music0.volume = 0f;
    }

    void EffectMusicOn()
    {
        PlayerPrefs.SetString("EffectMusic", "ON");
    }

    void EffectMusicOff()
    {
        PlayerPrefs.SetString("EffectMusic", "OFF");
    }

    void SkillDetailOn()
    {
        PlayerPrefs.SetString("SkillDetail", "ON");
    }

	void SkillDetailOff()
	{
		PlayerPrefs.SetString("SkillDetail", "OFF");
	}


    void NotifyDetailOn()
    {
        PlayerPrefs.SetString("Notify", "ON");
    }

    void NotifyDetailOff()
    {
        PlayerPrefs.SetString("Notify", "OFF");
       
        Native.CancelEnergyNotify(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)217).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)218).pString);
        Native.CancelEggFactoryNotify(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)213).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)214).pString,
                                        TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)215).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)216).pString);
    }
	
    /// <summary>
    /// Face book 账号绑定
    /// </summary>
	void FaceBookAccountLock()
	{
		if (GData.g_pToken != string.Empty)
        {
            //用户已绑定账号，特此提示
            CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)713).pString,
                                            new CommonAskWnd.Func(IsCancel), new CommonAskWnd.Func(IsCancel));
        }
        else
        {
			CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)715).pString,
			                                    new CommonAskWnd.Func(IsOK), new CommonAskWnd.Func(IsCancel));
        }
	}

    bool IsOK()
    {
        Native.OpenUrl(FACEBOOKURL, "SetWnd(Clone)", true);

        return true;

    }

    bool IsCancel()
    {
        return true;
    }

    /// <summary>
    /// Google账号绑定
    /// </summary>
    void GoogleAccountLock()
	{
		if (GData.g_pToken != string.Empty)
        {
			//用户已绑定账号，特此提示
            CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)713).pString,
                                            new CommonAskWnd.Func(IsCancel), new CommonAskWnd.Func(IsCancel));
        }
        else
        {
			CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)718).pString,
			                                    new CommonAskWnd.Func(IsOK2), new CommonAskWnd.Func(IsCancel));
		}
	}

    bool IsOK2()
    {
        Native.OpenUrl(GOOGLEURL, "SetWnd(Clone)", true);
        
        return true;   
    }

    public void onAndroidReceived(string ReceivedCode)
    {
        C2M_AccountLock C2Mpgl = new C2M_AccountLock();
        
        C2Mpgl.cLockType = 1;
        
        C2Mpgl.pLockID = ReceivedCode;
        
        NetworkTask.PostPacket(C2Mpgl);
    }

    public void onAndroidReceivedGoogle(string ReceivedCode)
    {
        C2M_AccountLock C2Mpgl = new C2M_AccountLock();
        
        C2Mpgl.cLockType = 2;
        
        C2Mpgl.pLockID = ReceivedCode;
        
        NetworkTask.PostPacket(C2Mpgl);
    }

    /// <summary>
    /// 推特的锁定方式
    /// </summary>
    void TwitterAccountLock()
    {
		if (GData.g_pToken != string.Empty)
        {
			//用户已绑定账号，特此提示
            CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)713).pString,
                                            new CommonAskWnd.Func(IsCancel), new CommonAskWnd.Func(IsCancel));
        }
        else
        {
			CommonAskWnd.CreateCommonYesNoWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)727).pString, new CommonAskWnd.Func(IsOK3), new CommonAskWnd.Func(IsCancel));
		}
    }

    bool IsOK3()
    {
        requestOAuthToken(0, string.Empty, string.Empty);

        return true;
        
    }

    public void onAndroidReceivedTwitter(string ReceivedCode)
    {
        string oauth_token = this.parseUrlValue("oauth_token", ReceivedCode);
        string oauth_verifier = this.parseUrlValue("oauth_verifier", ReceivedCode);

        requestOAuthToken(1, oauth_token, oauth_verifier);
    }

    //根据nType不同，nType=0请求request token
    //nType=1，带上oauth_token和oauth_verifier请求access token
    private void requestOAuthToken(int nType, string oauth_token2, string oauth_verifier)
    {
        string requestToken = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)233).pString;
        string accessToken = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)235).pString;
        string method = "GET";
        string signVS = string.Empty;
        string oauth_consumer_key = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)236).pString;
        string signVS1 = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)237).pString;
        string nonceMD5 = ToMD5((Utility.Time()).ToString() + Utility.GetRandomInt());
        string oauth_signature_method = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)238).pString;
        string oauth_timestamp = (Utility.Time()).ToString();
        string oauth_version = "1.0";
        string[] messages = new string[] { signVS, oauth_consumer_key, nonceMD5, oauth_signature_method, oauth_timestamp, oauth_version };
        string message = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)240).pString, messages);
        string strUrl1 = String.Empty;
        if (nType == 0)
        {
            strUrl1 = requestToken;
        }
        if (nType == 1)
        {
            strUrl1 = accessToken;
            string addVS = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)241).pString, oauth_token2, oauth_verifier);
            message += addVS;
        }
        string strSig = string.Empty;
        string strEnoSig = string.Empty;
        string sendUrl = string.Empty;
        string strSecret = string.Empty;
        strSecret = signVS1 + "&" + m_oauth_token_secret;
        strEnoSig = method + "&" + UrlEncode(strUrl1) + "&" + UrlEncode(message);
        strSig = UrlEncode(Convert.ToBase64String(hash_hmac(strEnoSig, strSecret)));
        sendUrl = strUrl1 + "?" + message + "&oauth_signature=" + strSig;
		
        m_sendUrl = sendUrl;  
		m_nOAuthTokenType = nType;
		
        StartCoroutine(getWWWResponse());
    }
	
    private IEnumerator getWWWResponse()
    {
        string sendUrl = String.Empty;
        string strHtml = string.Empty;
        string authenticate_url = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)234).pString;

        sendUrl = m_sendUrl;
        WWW myHttpWebRequest = new WWW(sendUrl);
        yield return myHttpWebRequest;

        if (null != myHttpWebRequest.error)
        {
            yield break;
        }
        else
        {
            strHtml = myHttpWebRequest.text;
            string oauth_token = string.Empty;
            string pUserID = string.Empty;
			
            if (strHtml != string.Empty)
            {
				if (m_nOAuthTokenType == 0)
				{
	                oauth_token = parseUrlValue("oauth_token", strHtml);
	                m_oauth_token_secret = parseUrlValue("oauth_token_secret", strHtml);
	
	                sendUrl = authenticate_url + "?oauth_token=" + oauth_token;
	                Native.OpenUrl(sendUrl, "SetWnd(Clone)", true);
				}
				
				if (m_nOAuthTokenType == 1)
				{
					pUserID = parseUrlValue("user_id", strHtml);
                    this.onTwitterReceived(pUserID);
				}
            }
        }

        yield break;
    }
	
	public void onTwitterReceived(string gameID)
    {
        //gameId 是用户编号
        //连接服务器帐号锁定
        C2M_AccountLock C2Mpgl = new C2M_AccountLock();
        
        C2Mpgl.cLockType = 3;
        
        C2Mpgl.pLockID = gameID;
        
        NetworkTask.PostPacket(C2Mpgl);
    }
	
    private byte[] hash_hmac(string signatureString, string secretKey)
    {
        Encoding textEncoding = System.Text.Encoding.UTF8;
        HMACSHA1 hmacsha1 = new HMACSHA1(textEncoding.GetBytes(secretKey));
        hmacsha1.Initialize();
        byte[] buffer = textEncoding.GetBytes(signatureString);
        byte[] hashBytes = hmacsha1.ComputeHash(buffer);
        return hashBytes;
    }

    /// <summary>
    /// 编码
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string UrlEncode(string input)
    {
        StringBuilder builder = new StringBuilder();

        byte[] byteArr = Encoding.UTF8.GetBytes(input);
        foreach (byte bVal in byteArr)
        {
            if (IsReverseChar((char)bVal))
            {
                builder.Append('%');
                builder.Append(ByteToHex(bVal));
            }
            else
                builder.Append((char)bVal);
        }

        return builder.ToString();
    }

    private static bool IsReverseChar(char c)
    {
        return (((('a' > c) || (c > 'z')) && (('A' > c) || (c > 'Z'))) && (('0' > c) || (c > '9'))) && (((c != '-') && (c != '_')) && ((c != '.') && (c != '~')));
    }

    private static string ByteToHex(byte b)
    {
        //Format("X2")参数X标示十六进制，格式指定为两个字符，不足的前面补零
        return b.ToString("X2");
    }
	
    private string parseUrlValue(string pKey, string pParam)
    {
        if (pParam == string.Empty)
        {
            return string.Empty;
        }

        string[] arr = pParam.Split('&');
        string[] paramArr; 
        foreach (string str in arr)
        {
            paramArr = str.Split('=');
            if (paramArr[0] == pKey)
            {
                return paramArr[1];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// MD5Encryption
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToMD5(string str)
    {
        MD5 md5 = MD5.Create();
        byte[] hashByte = md5.ComputeHash(Encoding.Default.GetBytes(str));
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hashByte.Length; i++)
        {
            builder.Append(hashByte[i].ToString("x2"));
        }
        str = builder.ToString();
        return str;
    }

    public void InputVItemNo()
    {
        CommonInputWnd.CreateCommonInputWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)1011).pString, TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)718).pString,
			                                    new  CommonInputWnd.Func(IsCancel), new CommonInputWnd.Func(IsCancel));
    }

    public void OpenNews()
    {
        Leave("News");       
    }

    void ClickPPCenter()
    {
#if UNITY_IPHONE
        Native.showPPCenter();
#endif
#if UNITY_ANDROID
		Native.showPPCenter();
#endif
    }

    void ClickShowFriendInvite()
    {
        //如果不是APP PASS的用户
        if ((GData.PlayerParams.m_uFlag & (UInt32)SERV_PLAYERFLAG.INVITE) == 0)
        {
            GameObject InviteCode = Instantiate(Resources.Load("THSGUIEx/CreateCharacterWnd/InviteCodeInput")) as GameObject;
            InviteCode.transform.parent = m_MainScreenControll.gameObject.transform;

            m_MainScreenControll.m_InviteCodeControl = InviteCode.GetComponent<InviteCodeControl>();
        }
    }
	
	public void BackTitle()
	{
		GData.gameMainObject.onBackToTitle();
        Destroy(m_MainScreenControll.gameObject);
	}
	
	void ClickMail()
	{
        m_NowScene = Scene.MAIL;
		
        // 请求服务器mail列表
        C2M_PlayerMail pPlayerMail = new C2M_PlayerMail();
        pPlayerMail.name = GData.PlayerParams.m_pName;

		// 如果邮件表非空则从最后一封之后开始请求
        if (GData.PlayerParams.m_Mails.Count > 0)
            pPlayerMail.mailBegin = GData.PlayerParams.m_Mails.Keys[GData.PlayerParams.m_Mails.Count - 1] + 1;
        else
            pPlayerMail.mailBegin = Int64.MinValue;
		
        pPlayerMail.mailEnd = Int64.MaxValue;
		
        NetworkTask.PostPacket(pPlayerMail);

		// 如果聊天界面已存在则先销毁，再实例化聊天界面
        if (m_MainScreenControll.m_ChatWnd != null)
            Destroy(m_MainScreenControll.m_ChatWnd.gameObject);

        m_MainScreenControll.m_ChatWnd = ((GameObject)Instantiate(Resources.Load("THSGUIEx/FriendWnd/ChatWnd"))).GetComponent<ChatWndControll>();

        m_MainScreenControll.m_ChatWnd.transform.parent = this.transform;
        m_MainScreenControll.m_ChatWnd.m_Owner.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((UInt32)524).pString, GData.PlayerParams.m_pName);
        m_MainScreenControll.m_ChatWnd.m_pOwnerName = GData.PlayerParams.m_pName;
        m_MainScreenControll.m_ChatWnd.m_SetWndControll = this;

        foreach (M2C_DB_MAIL_DATA data in GData.PlayerParams.m_Mails.Values)
        {
            m_MainScreenControll.m_ChatWnd.AddMessage(data);
        }
    }
	
    // 标题open方式
    private IEnumerator TitleOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);

        float fStartTime = Time.time;
        float fFactor = 0;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos;
    }

    // 菜单条ith菜单open方式
    private IEnumerator MenuOpenEffect(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MoveDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, nIndex * -130, m_MenuList[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;
        float fFactor = 0;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MenuList[nIndex].transform.localPosition = StartPos + MoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        // 最后一个菜单条运动结束后，需要更新m_MenuDragPanel复位
        m_MenuList[nIndex].transform.localPosition = StartPos;
        if (nIndex == (m_MenuList.Count - 1) && m_MainScreenControll.TransparentMark.activeSelf)
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
            m_MenuDragPanel.repositionClipping = true;
        }

    }

    // title的Leave方式
    private IEnumerator TitleLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);

        float fStartTime = Time.time;
        float fFactor = 0;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        
        m_MenuLock = false;
        m_Menu.transform.position -= new Vector3(0, 800, 0);

        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        switch (pNextWnd)
        {
            case "System":
                SysOpen();
                break;

            case "Help":
                m_NowScene = Scene.HELP;
                m_HelpControl.Open();
                break;
            case "News":
                if (m_NewsControl == null)
                {
                    GameObject Organize = Instantiate(Resources.Load("THSGUIEx/SetWnd/NewsWnd")) as GameObject;
                    Organize.transform.parent = this.transform;
                    m_NewsControl = Organize.GetComponent<NewsControl>();
                }
                m_NowScene = Scene.NEWS;
                m_NewsControl.Open();
                m_NewsControl.m_SetWndControll = this;

                break;
            default:
                //转向别的主界面
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(this.gameObject);

                break;
        }
    }

    // 菜单条ith菜单Leave方式
    private IEnumerator MenuLeaveEffect(int nIndex, string pNextWnd, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MoveDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;
        float fFactor = 0;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_MenuList[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos + MoveDis;

        if (nIndex == 0)
        {
            StartCoroutine(TitleLeaveEffect(pNextWnd));
        }

    }

    // 系统界面打开方式
    IEnumerator SysOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);
        Vector3 MenuMoveDis = new Vector3(700, 0, 0);

        float fStartTime = Time.time;
        float fFactor = 0;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_SysTitle.transform.position = m_SysTitleStartPos + TitleMoveDis * (1 - fFactor);
            m_SysMenu.transform.position = m_SysMenuStartPos + MenuMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_SysTitle.transform.position = m_SysTitleStartPos;
        m_SysMenu.transform.position = m_SysMenuStartPos;
    }

    // 系统界面离开
    IEnumerator SysLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);
        Vector3 MenuMoveDis = new Vector3(700, 0, 0);

        float fStartTime = Time.time;
        float fFactor = 0;
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_SysTitle.transform.position = m_SysTitleStartPos + TitleMoveDis * fFactor;
            m_SysMenu.transform.position = m_SysMenuStartPos + MenuMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        m_SysTitle.transform.position = m_SysTitleStartPos + TitleMoveDis;
        m_SysMenu.transform.position = m_SysMenuStartPos + MenuMoveDis;

        m_MenuLock = false;

        m_SysTitle.SetActive(false);
        m_SysMenu.SetActive(false);

        switch (pNextWnd)
        {
            case "Back":
                Open();
                break;
            default:
                //转向别的主界面
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(this.gameObject);

                break;
        }
    }
}
