/*
 * Runs one battle screen from the server's battle setup to the result report. M2C_CreateBattle
 * stores the setup and fills the three party slots. Start lays out the screen and calls InitRound,
 * which asks BattleAI for each round's enemies and skills. Each turn is a coroutine, OnStart for
 * classic mode or OnCosmosStart for cosmos mode. It packs the chosen order into bytes, steps
 * BattleAI.ExecuteMain, turns every ActionResult into EffectBase components in m_Effects and waits
 * for them to finish. GetWinnder then selects another turn, the next round, or a lose or win
 * window, whose buttons post m_Orders through SendBattleFinish.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using Newtonsoft.Json;

public partial class BattleWnd : MonoBehaviour
{
    /// <summary>
    /// Looked up from the parent in Start; its vestiges window panels are switched off there and
    /// back on in OnDisable.
    /// </summary>
    public MainScreenControll m_MainScreen;
    /// <summary>
    /// Atlas and sprite come from the point data in Start.
    /// </summary>
    public UISprite m_Background;
    public UILabel m_Round;
    public UISprite m_DropSprite;
    public UILabel m_DropText;
    public UISprite m_ComboSprite;
    public UILabel m_ComboText;
    public UILabel m_TerritoryName;
    public GameObject m_Start;
    public UISprite m_StartSprite;
    public GameObject m_Menu;
    public GameObject m_MenuBtn;
    public UISprite m_MenuBtnSprite;
    public GameObject m_RoundObj;
    public GameObject m_TeamBossBack;
    public GameObject m_BattleSpeedBtn;
    public GameObject m_Combom;
    public GameObject m_TerritoryTitle;
    public GameObject m_TeamBossWarning;
    public Transform m_BattleMainScreen;
    /// <summary>
    /// Start button message target; Start points it at TeamBossSendBattle for vestiges type 41.
    /// </summary>
    public UIButtonMessage m_StartMsg;
    /// <summary>
    /// Party and enemy sprites by slot. GetControllByIndex maps even battle indices to
    /// m_Adventurers[index/2] and odd ones to m_Enemys[index/2].
    /// </summary>
    public AdventurerControll[] m_Adventurers;
    public AdventurerControll[] m_Enemys;
    /// <summary>
    /// One entry per party slot holding the server data, the table data, the current and initial
    /// order, the skill buttons and the dead mark. The order encoders and InitRound walk it in slot
    /// order.
    /// </summary>
    public AdventurerOrderSet[] m_AdventurerOrders;
    public UILabel m_CachedHP;
    public UILabel m_CachedNameTextL;
    public UILabel m_CachedNameTextR;
    public UILabel m_BattleSpeedTip;
    public UILabel m_MenuMap;
    public UILabel m_MenuPoint;
    public UILabel m_MenuRound;
    public UISprite m_CachedNameFrameL;
    public UISprite m_CachedNameFrameR;
    public UISprite m_CachedDrop;
    public UISprite m_CachedDropBoss;
    public UISprite m_CachedArrowAtk;
    public UISprite m_CachedArrowDef;
    public UISprite m_CachedArrowResume;
    public UISprite m_CachedArrowHit;
    public UISprite m_BattleSpeed;
    public UISprite m_BattleSpeedFrame;
    public UISprite m_CacheSkillSmallIcon;
    public UISprite m_CacheRoundBlack;
    public UISprite m_CachedComboFrame;
    public UISprite m_CachedSetinBase;
    public UISprite m_CachedSetinStrike;
    public UISprite m_CachedSetinStrikeCN;
    public UISprite m_CachedSetinHead;
    public UISprite m_CachedShieldRed;
    public UISprite m_CachedShieldBlue;
    public UISprite m_CachedShieldGreen;
    public UILabel m_CachedSetinName;
    public SkillDetail m_SkillDetail;
    /// <summary>
    /// Templates cloned with Instantiate for the result windows. The CN set is used on CN and
    /// CN_TEST servers and on LOCAL with LOCAL_CN; the territory ones are used for vestiges type
    /// 39.
    /// </summary>
    public CommonAskWnd m_CachedYouWin;
    public CommonAskWnd m_CachedYouLose;
    public CommonAskWnd m_CachedTerritoryYouWin;
    public CommonAskWnd m_CachedTerritoryYouLose;
    public CommonAskWnd m_CachedTeamBossBossNoDead;
    public CommonAskWnd m_CachedYouWinCN;
    public CommonAskWnd m_CachedYouLoseCN;
    public CommonAskWnd m_CachedTerritoryYouWinCN;
    public CommonAskWnd m_CachedTerritoryYouLoseCN;
    public CommonAskWnd m_CachedTeamBossBossNoDeadCN;
    /// <summary>
    /// Paired radio boxes that MenuOn sets from the PlayerPrefs strings BGMusic, EffectMusic and
    /// SkillDetail, each defaulting to "ON".
    /// </summary>
    public UICheckbox m_BGMOn;
    public UICheckbox m_BGMOff;
    public UICheckbox m_EffectMusicOn;
    public UICheckbox m_EffectMusicOff;
    public UICheckbox m_SkillDetailOn;
    public UICheckbox m_SkillDetailOff;

    /// <summary>
    /// 前景迁移速度
    /// </summary>
    public float m_fMoveSpeed = 0.3f;

    /// <summary>
    /// Effects queued for the current BattleAI step. Each step clears it, and the turn coroutines
    /// wait on EnableEffects and HasEffect over it. Entries are null-checked because a listed
    /// component may already be destroyed, and Unity compares destroyed components as null.
    /// </summary>
    private List<EffectBase> m_Effects = new List<EffectBase>();
    /// <summary>
    /// Bytes later sent as cOrders: every turn appends its packed order. In cosmos mode a 0 is also
    /// appended on the final win and before each new round.
    /// </summary>
    private List<byte> m_Orders = new List<byte>();

    /// <summary>
    /// Needs m_PointData set beforehand by M2C_CreateBattle, since the first lines dereference it.
    /// It hides the vestiges panels, restores the saved speed, picks the layout by vestiges type,
    /// decides cosmos mode and then builds round 1.
    /// </summary>
    private void Start()
    {
        m_MainScreen = transform.parent.GetComponent<MainScreenControll>();
        m_Background.atlas = GData.dataLoadManager.LoadObject(m_PointData.pAtlas).GetComponent<UIAtlas>();
        m_Background.spriteName = m_PointData.pSprite;
        m_NowScene = Scene.MAIN;
        m_MainScreen.m_VestigesWndControll.GetComponent<UIPanel>().enabled = false;
        m_MainScreen.m_VestigesWndControll.m_PointMenuObj.GetComponent<UIPanel>().enabled = false;
        // Clamps the saved speed index to the player's current limit, e.g. a saved 3 with a limit
        // of 2 becomes 2, so the speed and word read next use an allowed index.
        if (PlayerPrefs.GetInt("BattleSpeed", 0) > GData.PlayerParams.GetBattleSpeedLimit())
        {
            PlayerPrefs.SetInt("BattleSpeed", GData.PlayerParams.GetBattleSpeedLimit());
        }
        Time.timeScale = GData.PlayerParams.GetBattleSpeed();
        m_BattleSpeed.spriteName = GData.PlayerParams.GetBattleSpeedWord();
        m_BattleSpeed.MakePixelPerfect();
        m_bIsTeamBossBack = false;
        // Looked up by the point's group; when it is missing, none of the type-specific layouts
        // below apply and the menu map label keeps its prefab text.
        _VESTIGESDATA_ _data = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(m_PointData.ugroup);
        if (_data != null)
        {
            // The title is the vestiges name followed by string 100 + uType in parentheses, e.g.
            // type 39 reads string 139.
            m_MenuMap.text = _data.pVestigesName + "(" + _GAMEDATA_<uint, _STRINGDATA_>.GetData(100 + _data.uType).pString + ")";
            // Type 39 hands ownership and territory score to the award window and shows the
            // territory title. The coroutine is started by name so that TouchTerritoryEffect can
            // stop it by the same name before its 2 second timer hides the title.
            if (_data.uType == 39)
            {
                m_MainScreen.m_VestigesWndControll.m_AwardDrawControll.m_bIsMyTerritory = m_MainScreen.m_bIsYourTerritory;
                m_MainScreen.m_VestigesWndControll.m_AwardDrawControll.m_nTerritoryScore = m_PointData.nTerritoryScore;
                m_TerritoryTitle.SetActive(true);
                m_TerritoryName.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1262).pString, m_PointData.pPointName);
                StartCoroutine("TerritoryEffect", 2f);
            }
            // Type 41 sends the start button to TeamBossSendBattle, hides the menu button and
            // round counter, shows the back button and warning, and moves the third enemy and the
            // combo gauge.
            if (_data.uType == 41)
            {
                m_StartMsg.functionName = "TeamBossSendBattle";
                m_Enemys[2].gameObject.transform.localPosition = new Vector3(-190, -150, m_Enemys[2].gameObject.transform.localPosition.y);
                m_MenuBtn.SetActive(false);
                m_TeamBossBack.SetActive(true);
                m_TeamBossWarning.SetActive(true);
                m_RoundObj.SetActive(false);
                m_Combom.transform.localPosition = new Vector3(-280, 260, 0);
            }
            // Point 40001 flags the award window as PVP with a score of 1.
            if (m_PointData.id == 40001)
            {
                m_MainScreen.m_VestigesWndControll.m_AwardDrawControll.m_bIsPVP = true;
                m_MainScreen.m_VestigesWndControll.m_AwardDrawControll.m_nPVPScore = 1;
            }
        }
        m_MenuPoint.text = m_PointData.pPointName;
        // CN servers and LOCAL with LOCAL_CN load the start and menu button sprites from atlas11.
        if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
            || (GData.g_ServerType == GData.SERVERTYPE.CN)
            || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
        {
            m_StartSprite.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
            m_MenuBtnSprite.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas11").GetComponent<UIAtlas>();
        }
        // Cosmos mode is on for JP, JP_TEST, LOCAL with LOCAL_JP_COSMOS and the same CN set as
        // above; every other setting uses the classic flow.
        if ((GData.g_ServerType == GData.SERVERTYPE.LOCAL
            && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS)
            || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            m_bCosmosMode = true;
        }
        else if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
            || (GData.g_ServerType == GData.SERVERTYPE.CN)
            || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
        {
            m_bCosmosMode = true;
        }
        else
        {
            m_bCosmosMode = false;
        }
        if (m_bCosmosMode)
        {
            // Maps the speed word to one of three frame sprites. Both auto words share speed3 and
            // unknown words fall back to speed1. SetBattleSpeed repeats this mapping after each
            // change.
            switch (m_BattleSpeed.spriteName)
            {
                case "X1":
                    m_BattleSpeedFrame.spriteName = "speed1";
                    break;
                case "X2":
                    m_BattleSpeedFrame.spriteName = "speed2";
                    break;
                case "X3":
                    m_BattleSpeedFrame.spriteName = "speed3";
                    break;
                case "XAUTO_CN":
                case "XAUTO":
                    m_BattleSpeedFrame.spriteName = "speed3";
                    break;
                default:
                    m_BattleSpeedFrame.spriteName = "speed1";
                    break;
            }
        }
        // Order matters: InitRound creates m_BattleAI, which setTargetMark and setEnemyShield
        // read. BattleMeDialogCheck may open the round 1 dialog and set m_TalkMode before any turn
        // starts.
        InitRound();
        BattleMeDialogCheck();
        setTargetMark();
        setEnemyShield();
    }

    /// <summary>
    /// Sets the global unload flag once the battle window is destroyed.
    /// </summary>
    void OnDestroy()
    {
        GData.g_NeedUnload = true;
    }

    /// <summary>
    /// Back key: on the main scene it takes the quit path of OnMenuSelection, in the menu it closes
    /// the menu, and while a story dialog is up it does nothing.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                OnMenuSelection(string.Empty);
                break;
            case Scene.MENU:
                MenuOff();
                break;
        }
    }

    /// <summary>
    /// Hides the main and list cameras for as long as the battle window is active; OnDisable turns
    /// them back on.
    /// </summary>
    void OnEnable()
    {
        GData.m_CameraMain.gameObject.SetActive(false);
        GData.m_CameraList.gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes OnEnable and Start. The main camera stays off after a type 41 battle, the vestiges
    /// panels return, any open ask window is destroyed, and music changes unless TeamBossBack set
    /// m_bIsTeamBossBack.
    /// </summary>
    void OnDisable()
    {
        GData.m_CameraMain.gameObject.SetActive(
            m_VestigesData == null || m_VestigesData.uType != 41);
        GData.m_CameraList.gameObject.SetActive(true);
        GData.m_CameraBattle.enabled = true;
        GData.m_CameraForeground.enabled = true;
        m_MainScreen.m_VestigesWndControll.GetComponent<UIPanel>().enabled = true;
        m_MainScreen.m_VestigesWndControll.m_PointMenuObj.GetComponent<UIPanel>().enabled = true;
        if (m_AskWnd != null)
        {
            Destroy(m_AskWnd.gameObject);
        }
        if (!m_bIsTeamBossBack)
        {
            AudioClip clip = null;
            // A lost battle and any type 41 battle play mus016; a won battle plays the BattleAward
            // clip as music.
            if (!m_bIsWin || (m_VestigesData != null && m_VestigesData.uType == 41))
            {
                clip = GData.dataLoadManager.LoadAsAudioClip("Data/mus016");
            }
            else
            {
                clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleAward");
            }
            if (clip != null)
            {
                NGUITools.PlayMusic(clip);
            }
        }
    }

    /// <summary>
    /// Stores the server's battle setup and fills the party slots. It must run before Start, which
    /// reads m_PointData, and it resets the round to 1. m_VestigesData is looked up here once so
    /// later type checks don't repeat the lookup.
    /// </summary>
    public void M2C_CreateBattle(_POINTDATA_ pointData, M2C_CreateBattle response)
    {
        m_nRound = 1;
        m_CreateBattle = response;
        m_PointData = pointData;
        m_VestigesData = m_PointData == null ? null : _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(m_PointData.ugroup);

        // 固定為三人排列, 不足者為null
        Array.Resize(ref response.adventurers, 3);

        m_bIsPVPMode = response.bPVPMode;
        // Slot i starts with order i. m_nInitOrder keeps that start so that InitRound can redraw
        // each slot from its original entry. Table data is found by uAdventurerID and stays null
        // for the empty slots added by the resize, e.g. two adventurers leave slot 2 empty.
        for (int i = 0; i < response.adventurers.Length && i < m_AdventurerOrders.Length; ++i)
        {
            m_AdventurerOrders[i].m_nOrder = i;
            m_AdventurerOrders[i].m_nInitOrder = i;
            m_AdventurerOrders[i].m_DBAdventurerData = response.adventurers[i];
            if (m_AdventurerOrders[i].m_DBAdventurerData != null)
            {
                m_AdventurerOrders[i].m_AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_AdventurerOrders[i].m_DBAdventurerData.uAdventurerID);
            }
            else
            {
                m_AdventurerOrders[i].m_AdventurerData = null;
            }
        }
        // A slot is hidden when either its server data or its table entry is missing. Otherwise
        // the sprite gets its atlas, name, sprite prefix, type icon and scale, and the order entry
        // gets its head photo, type frame and rank frame.
        for (int i = 0; i < m_AdventurerOrders.Length; ++i)
        {
            M2C_DB_ADVENTURER_DATA cachedadventurer = m_AdventurerOrders[i].m_DBAdventurerData;
            if (cachedadventurer == null)
            {
                m_Adventurers[i].gameObject.SetActive(false);
                m_AdventurerOrders[i].gameObject.SetActive(false);
            }
            else
            {
                _ADVENTURERDATA_ adventurerdata = m_AdventurerOrders[i].m_AdventurerData;
                if (adventurerdata == null)
                {
                    m_Adventurers[i].gameObject.SetActive(false);
                    m_AdventurerOrders[i].gameObject.SetActive(false);
                }
                else
                {
                    GameObject at = GData.dataLoadManager.LoadObject(adventurerdata.pAtlas);
                    // A missing atlas object leaves the sprite without an atlas instead of failing
                    // on GetComponent.
                    if (at == null)
                        m_Adventurers[i].m_Animation.GetComponent<UISprite>().atlas = null;
                    else
                        m_Adventurers[i].m_Animation.GetComponent<UISprite>().atlas = at.GetComponent<UIAtlas>();
                    m_Adventurers[i].name = adventurerdata.pName;
                    m_Adventurers[i].gameObject.SetActive(true);
                    m_Adventurers[i].m_pPrefix = adventurerdata.pSprite;
                    m_Adventurers[i].m_AdventurerType.spriteName = "SmallIcon_" + adventurerdata.cType;
                    m_Adventurers[i].m_Animation.transform.parent.localScale = new Vector3(adventurerdata.fScale, adventurerdata.fScale, 1);
                    m_AdventurerOrders[i].gameObject.SetActive(true);
                    m_AdventurerOrders[i].m_Icon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                    m_AdventurerOrders[i].m_Icon.spriteName = adventurerdata.pSprite;
                    m_AdventurerOrders[i].m_Type.spriteName = "OutsideFrame_" + adventurerdata.cType;
                    m_AdventurerOrders[i].m_Frame.spriteName = adventurerdata.GetFrameSpriteName(cachedadventurer.cRank);
                }
            }
        }

        // In PVP the enemy leader skill is the first skill of the first enemy, so a PVP response
        // needs at least one enemy with one skill.
        if (m_bIsPVPMode)
        {
            m_EnemyLeaderSkill = _GAMEDATA_<uint, _MAGICDATA_>.GetData(m_CreateBattle.enemys[0].uSkills[0]);
        }
    }

    /// <summary>
    /// Current round, starting at 1; the turn coroutines increase it when a round before the last
    /// is cleared.
    /// </summary>
    public int GetNowRound()
    {
        return m_nRound;
    }

    /// <summary>
    /// Prepares round m_nRound: labels, party array, BattleAI.CreateBattle for enemies and skill
    /// tables, boss warning or music, slot sprites, skill buttons and HP bars. Start calls it for
    /// round 1, and both turn coroutines call it again for each later round.
    /// </summary>
    private void InitRound()
    {
        // Both labels show current over total, e.g. round 2 of 3 reads "2/3".
        m_Round.text = m_nRound + "/" + m_PointData.uRound;
        m_MenuRound.text = "Battle Round " + m_nRound + "/" + m_PointData.uRound;
        // Starting at the array length means no leader. It is replaced by the last slot holding a
        // friend adventurer, or in type 39 a member adventurer; both checks require non-PVP, so
        // PVP keeps the length.
        int myLeaderIndex = m_AdventurerOrders.Length;
        M2C_DB_ADVENTURER_DATA[] cachedadventurer = new M2C_DB_ADVENTURER_DATA[m_AdventurerOrders.Length];
        // Cosmos mode gathers entries by m_nInitOrder, so cachedadventurer[i] is the adventurer
        // that started in slot i whatever its current order. The classic branch takes the slots as
        // they stand.
        if (m_bCosmosMode)
        {
            for (int i = 0; i < m_AdventurerOrders.Length; ++i)
            {
                for (int j = 0; j < m_AdventurerOrders.Length; ++j)
                {
                    if (i == m_AdventurerOrders[j].m_nInitOrder)
                    {
                        //把m_AdventurerOrders變成手動排序狀態
                        cachedadventurer[i] = m_AdventurerOrders[j].m_DBAdventurerData;
                        // Every dead mark is cleared at round start; the turn coroutines set them
                        // again from party sprites that are inactive.
                        m_AdventurerOrders[j].m_DeadMark.SetActive(false);
                        if (!m_bIsPVPMode && cachedadventurer[i] != null && GData.PlayerParams.m_FriendAdventurerList.ContainsKey(cachedadventurer[i].lUniqueID))
                        {
                            myLeaderIndex = i; // init friend position
                        }
                        else if (!m_bIsPVPMode && cachedadventurer[i] != null
                            && m_VestigesData != null && m_VestigesData.uType == 39
                            && GData.PlayerParams.m_MemberAdventurerList.ContainsKey(cachedadventurer[i].lUniqueID))
                        {
                            myLeaderIndex = i; // init for territory
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < m_AdventurerOrders.Length; ++i)
            {
                cachedadventurer[i] = m_AdventurerOrders[i].m_DBAdventurerData;
                m_AdventurerOrders[i].m_DeadMark.SetActive(false);
                if (!m_bIsPVPMode && cachedadventurer[i] != null && GData.PlayerParams.m_FriendAdventurerList.ContainsKey(cachedadventurer[i].lUniqueID))
                {
                    myLeaderIndex = i; // init friend position
                }
                else if (!m_bIsPVPMode && cachedadventurer[i] != null
                    && m_VestigesData != null && m_VestigesData.uType == 39
                    && GData.PlayerParams.m_MemberAdventurerList.ContainsKey(cachedadventurer[i].lUniqueID))
                {
                    myLeaderIndex = i; // init for territory
                }
            }
        }

        // Only inventory items with a nonzero lAdventurer are handed to BattleAI as boost items.
        List<DB_ITEM_DATA> boostItems = new List<DB_ITEM_DATA>();
        foreach (DB_ITEM_DATA item in GData.PlayerParams.m_Items)
        {
            if (item.lAdventurer != 0)
            {
                boostItems.Add(item);
            }
        }

        _MAGICDATA_[][] enemySkills;
        _MONSTERDATA_[] enemyMonster;
        // CreateBattle gets the final round flag (round >= uRound), the cosmos flag, the first
        // round flag, the party in initial order, the leader index and the existing m_BattleAI. It
        // returns the enemy monsters and a skill table indexed [slot][skill], which fills the
        // party's skill buttons below.
        m_BattleAI = BattleAI.CreateBattle(m_PointData, m_nRound >= m_PointData.uRound, m_bCosmosMode, m_nRound == 1,
            cachedadventurer, boostItems.ToArray(), myLeaderIndex, out enemyMonster, out enemySkills, m_BattleAI, m_CreateBattle);
        // On the final round outside PVP the first enemy becomes the boss and is placed halfway
        // between its own position and the second enemy's.
        if (!m_bIsPVPMode && m_nRound >= m_PointData.uRound)
        {
            m_Enemys[0].m_bBoss = true;
            m_Enemys[0].transform.localPosition = Vector3.Lerp(m_Enemys[0].transform.localPosition, m_Enemys[1].transform.localPosition, 0.5f);
        }
        AudioClip MusicClip = null;
        // On the final round, any type except 41 spawns a Warning prefab (WarningCN on CN servers)
        // holding mus018 as its next music and a reference to this window; m_bIsBoss is set in
        // either case. Round 1 plays mus017 instead, and middle rounds keep the current music.
        if (m_nRound >= m_PointData.uRound)
        {
            if (m_VestigesData != null && m_VestigesData.uType == 41)
            {
                //如果是團體boss不啟動warning
            }
            else
            {
                GameObject objWarning;
                if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
                    || (GData.g_ServerType == GData.SERVERTYPE.CN)
                    || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
                {
                    objWarning = Instantiate(Resources.Load("THSGUIEx/BattleWnd/WarningCN")) as GameObject;
                }
                else
                {
                    objWarning = Instantiate(Resources.Load("THSGUIEx/BattleWnd/Warning")) as GameObject;
                }
                WarningControl _class = objWarning.GetComponent<WarningControl>();
                _class.m_NextMusic = GData.dataLoadManager.LoadAsAudioClip("Data/mus018");
                _class.m_BattleWnd = this;
            }
            m_bIsBoss = true;
        }
        else if (m_nRound <= 1)
        {
            m_bIsBoss = false;
            MusicClip = GData.dataLoadManager.LoadAsAudioClip("Data/mus017");
            if (MusicClip != null)
            {
                NGUITools.PlayMusic(MusicClip);
            }
        }

        // 新版流程手動排列
        for (int i = 0; i < m_AdventurerOrders.Length; ++i)
        {
            // Cosmos mode redraws slot i from the entry whose m_nInitOrder is i, so each round
            // shows the party in its starting layout; an empty entry hides slot i and clears its
            // data.
            if (m_bCosmosMode)
            {
                for (int j = 0; j < m_AdventurerOrders.Length; ++j)
                {
                    if (i == m_AdventurerOrders[j].m_nInitOrder)
                    {
                        M2C_DB_ADVENTURER_DATA dbadventurer = m_AdventurerOrders[j].m_DBAdventurerData;
                        if (dbadventurer == null)
                        {
                            m_Adventurers[i].gameObject.SetActive(false);
                            m_AdventurerOrders[i].gameObject.SetActive(false);
                            m_AdventurerOrders[i].m_DBAdventurerData = null;
                        }
                        else
                        {
                            _ADVENTURERDATA_ adventurerdata = m_AdventurerOrders[j].m_AdventurerData;
                            if (adventurerdata == null)
                            {
                                m_Adventurers[i].gameObject.SetActive(false);
                                m_AdventurerOrders[i].gameObject.SetActive(false);
                                m_AdventurerOrders[i].m_AdventurerData = null;
                            }
                            else
                            {
                                GameObject at = GData.dataLoadManager.LoadObject(adventurerdata.pAtlas);
                                if (at == null)
                                    m_Adventurers[i].m_Animation.GetComponent<UISprite>().atlas = null;
                                else
                                    m_Adventurers[i].m_Animation.GetComponent<UISprite>().atlas = at.GetComponent<UIAtlas>();
                                m_Adventurers[i].name = adventurerdata.pName;
                                m_Adventurers[i].gameObject.SetActive(true);
                                m_Adventurers[i].m_pPrefix = adventurerdata.pSprite;
                                m_Adventurers[i].m_AdventurerType.spriteName = "SmallIcon_" + adventurerdata.cType;
                                m_Adventurers[i].m_Animation.transform.parent.localScale = new Vector3(adventurerdata.fScale, adventurerdata.fScale, 1);
                                m_AdventurerOrders[i].gameObject.SetActive(true);
                                m_AdventurerOrders[i].m_Icon.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
                                m_AdventurerOrders[i].m_Icon.spriteName = adventurerdata.pSprite;
                                m_AdventurerOrders[i].m_Type.spriteName = "OutsideFrame_" + adventurerdata.cType;
                                m_AdventurerOrders[i].m_Frame.spriteName = adventurerdata.GetFrameSpriteName(dbadventurer.cRank);
                            }
                        }
                    }
                }
            }
            // Round 1 in either mode, and every round in cosmos mode, reloads button j of slot i
            // from the skill table and unlocks it. Later classic rounds only put each button's
            // order back to its initial value.
            for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
            {
                if (m_nRound <= 1)
                {
                    // 第一回不論是何種模式, 技能使用順序皆以0,1,2,3...排序
                    m_AdventurerOrders[i].m_Skills[j].m_nOrder = j;
                    m_AdventurerOrders[i].m_Skills[j].m_nInitOrder = j;
                    m_AdventurerOrders[i].m_Skills[j].m_MagicData = enemySkills[i][j];
                    // A null skill keeps its order and null magic data but gets no number, icon or
                    // unlock.
                    if (enemySkills[i][j] == null)
                        continue;
                    // The skill number packs slot and position as i*10+j+1, e.g. slot 1 skill 2 is
                    // 13. CheckSkillButton and UseSkillButton read the position back as
                    // m_nSkillNum % 10 - 1, and OnReadyToCosmosStart finds the button by this
                    // number.
                    m_AdventurerOrders[i].m_Skills[j].m_nSkillNum = i * 10 + j + 1;


                    m_AdventurerOrders[i].m_Skills[j].m_bIsUsed = false;
                    m_AdventurerOrders[i].m_Skills[j].UnLock();

                    GameObject at = GData.dataLoadManager.LoadObject(enemySkills[i][j].pAtlas);
                    if (at != null)
                    {
                        m_AdventurerOrders[i].m_Skills[j].m_Icon.atlas = at.GetComponent<UIAtlas>();
                    }
                    m_AdventurerOrders[i].m_Skills[j].m_Icon.spriteName = enemySkills[i][j].pSprite;
                    m_AdventurerOrders[i].m_Skills[j].m_Icon.color = GData.PlayerParams.GetSkillIconColor(enemySkills[i][j].cColor);
                }
                else if (m_bCosmosMode)
                {
                    m_AdventurerOrders[i].m_Skills[j].m_nOrder = j;
                    m_AdventurerOrders[i].m_Skills[j].m_nInitOrder = j;
                    m_AdventurerOrders[i].m_Skills[j].m_MagicData = enemySkills[i][j];
                    if (enemySkills[i][j] == null)
                        continue;
                    m_AdventurerOrders[i].m_Skills[j].m_nSkillNum = i * 10 + j + 1;
                    m_AdventurerOrders[i].m_Skills[j].m_bIsUsed = false;
                    m_AdventurerOrders[i].m_Skills[j].UnLock();
                    GameObject at = GData.dataLoadManager.LoadObject(enemySkills[i][j].pAtlas);
                    if (at != null)
                    {
                        m_AdventurerOrders[i].m_Skills[j].m_Icon.atlas = at.GetComponent<UIAtlas>();
                    }
                    m_AdventurerOrders[i].m_Skills[j].m_Icon.spriteName = enemySkills[i][j].pSprite;
                    m_AdventurerOrders[i].m_Skills[j].m_Icon.color = GData.PlayerParams.GetSkillIconColor(enemySkills[i][j].cColor);

                    // When bit 0x0002 of the player flag is clear, on the final round, a normal
                    // skill of a slot whose icon sprite is "201" has its click message changed to
                    // OnClickSkill2.
                    if ((GData.PlayerParams.m_uFlag & 0x0002) == 0 && m_nRound >= m_PointData.uRound 
                        && (m_AdventurerOrders[i].m_Icon.spriteName == "201" && m_AdventurerOrders[i].m_Skills[j].m_MagicData.IsNormal()))
                    {
                        UIButtonMessage[] buttons = m_AdventurerOrders[i].m_Skills[j].GetComponentsInChildren<UIButtonMessage>();
                        foreach (UIButtonMessage button in buttons)
                        {
                            if (button.trigger == UIButtonMessage.Trigger.OnClick)
                            {
                                button.functionName = "OnClickSkill2";
                            }
                        }
                    }
                }
                else
                {
                    m_AdventurerOrders[i].m_Skills[j].m_nOrder = m_AdventurerOrders[i].m_Skills[j].m_nInitOrder;
                }
            }
        }

        // Every party sprite returns to idle with a full bar. Slots with data are shown again,
        // which brings back members that were hidden after dying in an earlier round.
        for (int i = 0; i < m_Adventurers.Length; ++i)
        {
            m_Adventurers[i].Idle();
            m_Adventurers[i].SetHP(1f);
            if (m_AdventurerOrders[i].m_DBAdventurerData != null)
            {
                m_Adventurers[i].gameObject.SetActive(true);
            }
        }

        // 如果是團隊BOSS戰, 依照當前bosshp刷新怪物血量
        float enemyHpPer = 1f;
        // In type 41 the enemy bars start at (max HP - own) / max HP of the point's boss, e.g.
        // 1000 max with 250 own gives 0.75; every other battle starts enemies at 1.
        if (m_VestigesData != null && m_VestigesData.uType == 41)
        {
            _MONSTERDATA_ bossmonster = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(m_PointData.uBoss);
            if (bossmonster != null)
            {
                enemyHpPer = (float)(bossmonster.Attr.nMaxHP - m_CreateBattle.own) / (float)bossmonster.Attr.nMaxHP;
            }
        }
        // Enemy slots without a monster are hidden; the rest get atlas, name, prefix, idle pose,
        // bar and type icon.
        for (int i = 0; i < m_Enemys.Length; ++i)
        {
            if (enemyMonster[i] == null)
            {
                m_Enemys[i].gameObject.SetActive(false);
            }
            else
            {
                GameObject at = GData.dataLoadManager.LoadObject(enemyMonster[i].pAtlas);
                if (at == null)
                    m_Enemys[i].m_Animation.GetComponent<UISprite>().atlas = null;
                else
                    m_Enemys[i].m_Animation.GetComponent<UISprite>().atlas = at.GetComponent<UIAtlas>();
                m_Enemys[i].name = enemyMonster[i].pName;
                m_Enemys[i].gameObject.SetActive(true);
                m_Enemys[i].m_pPrefix = enemyMonster[i].pSprite;
                m_Enemys[i].Idle();
                m_Enemys[i].SetHP(m_VestigesData != null && m_VestigesData.uType == 41 ? enemyHpPer : 1f);
                m_Enemys[i].m_AdventurerType.spriteName = "SmallIcon_" + enemyMonster[i].cType;
            }
        }

        // Brings the combo gauge and the remaining skill counter in line with the new round.
        UpdateComboCount();
        CheckSkillReset();
    }

    /// <summary>
    /// Cosmos mode only: hides all marks, then reads GetNextTarget as a bit mask from the top. Bits
    /// 512, 256 and 128 light marks 8, 7 and 6, and bits 64, 32 and 16 light marks 5, 4 and 3, on
    /// enemies 2, 1 and 0. Bits 8, 4 and 2 light marks 2, 1 and 0 on party slots 2, 1 and 0. A mark
    /// shows only while its sprite is active, e.g. 72 lights mark 5 on enemy 2 and mark 2 on slot
    /// 2.
    /// </summary>
    private void setTargetMark()
    {
        if (m_bCosmosMode)
        {
            int markTarget = m_BattleAI.GetNextTarget();
            for (int i = 0; i < m_Mark.Length; ++i)
            {
                m_Mark[i].SetActive(false);
            }
            if (markTarget >= 512)
            {
                if (m_Enemys[2].gameObject.activeInHierarchy)
                {
                    m_Mark[8].SetActive(true);
                }
                markTarget -= 512;
            }
            if (markTarget >= 256)
            {
                if (m_Enemys[1].gameObject.activeInHierarchy)
                {
                    m_Mark[7].SetActive(true);
                }
                markTarget -= 256;
            }
            if (markTarget >= 128)
            {
                if (m_Enemys[0].gameObject.activeInHierarchy)
                {
                    m_Mark[6].SetActive(true);
                }
                markTarget -= 128;
            }
            if (markTarget >= 64)
            {
                if (m_Enemys[2].gameObject.activeInHierarchy)
                {
                    m_Mark[5].SetActive(true);
                }
                markTarget -= 64;
            }
            if (markTarget >= 32)
            {
                if (m_Enemys[1].gameObject.activeInHierarchy)
                {
                    m_Mark[4].SetActive(true);
                }
                markTarget -= 32;
            }
            if (markTarget >= 16)
            {
                if (m_Enemys[0].gameObject.activeInHierarchy)
                {
                    m_Mark[3].SetActive(true);
                }
                markTarget -= 16;
            }
            if (markTarget >= 8)
            {
                if (m_Adventurers[2].gameObject.activeInHierarchy)
                {
                    m_Mark[2].SetActive(true);
                }
                markTarget -= 8;
            }
            if (markTarget >= 4)
            {
                if (m_Adventurers[1].gameObject.activeInHierarchy)
                {
                    m_Mark[1].SetActive(true);
                }
                markTarget -= 4;
            }
            if (markTarget >= 2)
            {
                if (m_Adventurers[0].gameObject.activeInHierarchy)
                {
                    m_Mark[0].SetActive(true);
                }
                markTarget -= 2;
            }
        }
    }
    /// <summary>
    /// Cosmos mode only: calls GetHaveCosmosShield, queues an undelayed EffectShield for each
    /// CosmosShieldResult now in m_ActionResules and enables whatever is due. The next turn step
    /// clears m_Effects, but the shield components stay on their targets.
    /// </summary>
    private void setEnemyShield()
    {
        if (m_bCosmosMode)
        {
            m_BattleAI.GetHaveCosmosShield();
            foreach (BattleAI.ActionResult ar in m_BattleAI.m_ActionResules)
            {
                if (ar is BattleAI.CosmosShieldResult)
                {
                    CreateShieldResult(ar as BattleAI.CosmosShieldResult, 0);
                }
            }
            EnableEffects();
        }
    }
    /// <summary>
    /// Shows m_BattleAI.m_Linkable on the combo gauge. Classic mode shows it as a text counter.
    /// Cosmos mode picks a tier at 25, 50 and 75, fills sprite 1 with progress inside the tier and
    /// swaps in that tier's particle. For example, 60 falls in the 50 tier with fill (60 - 50) / 25
    /// = 0.4, and 10 gives 10 / 25 = 0.4 in the lowest tier.
    /// </summary>
    public void UpdateComboCount()
    {
        if (m_bCosmosMode)
        {
        }
        else
        {
            m_ComboSprite.gameObject.SetActive(true);
            m_ComboText.text = "X " + m_BattleAI.m_Linkable.ToString();
        }

        if (m_bCosmosMode)
        {
            // The previous tier particle is stopped and destroyed before a new one is created, so
            // repeated calls don't pile up particles.
            if (m_CosmosComboPR != null)
            {
                m_CosmosComboPR.GetComponent<ParticleEmitter>().emit = false;
                Destroy(m_CosmosComboPR.gameObject);
                m_CosmosComboPR = null;
            }
            if (m_BattleAI.m_Linkable >= 75)
            {
                m_CosmosComboSprite[0].spriteName = "comboL2";
                m_CosmosComboSprite[0].transform.localScale = new Vector3(154f, 92f, 1f);
                m_CosmosComboSprite[1].spriteName = "comboL3";
                m_CosmosComboSprite[1].transform.localScale = new Vector3(154f, 92f, 1f);
                m_CosmosComboSprite[2].gameObject.SetActive(true);
                m_CosmosComboSprite[2].spriteName = "max";
                m_CosmosComboSprite[1].fillAmount = 1;
                m_CosmosComboPR = new ParticleRenderer();
                m_CosmosComboPR = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par6169/par6169"))).GetComponent<ParticleRenderer>();
                // Parented under the combo object at a fixed offset and put on this window's layer
                // so it is drawn with the rest of the battle UI.
                m_CosmosComboPR.transform.parent = m_Combom.transform;
                m_CosmosComboPR.transform.localPosition = new Vector3(0, 45, -10);
                m_CosmosComboPR.gameObject.AddComponent<ParticleScaler>();
                m_CosmosComboPR.gameObject.layer = gameObject.layer;
                m_CosmosComboPR.gameObject.SetActive(true);
            }
            else if (m_BattleAI.m_Linkable >= 50)
            {
                m_CosmosComboSprite[0].spriteName = "comboL2";
                m_CosmosComboSprite[0].transform.localScale = new Vector3(154f, 92f, 1f);
                m_CosmosComboSprite[1].spriteName = "comboL3";
                m_CosmosComboSprite[1].transform.localScale = new Vector3(154f, 92f, 1f);
                m_CosmosComboSprite[2].gameObject.SetActive(true);
                m_CosmosComboSprite[2].spriteName = "lv2";
                m_CosmosComboSprite[1].fillAmount = (m_BattleAI.m_Linkable - 50) / 25f;
                m_CosmosComboPR = new ParticleRenderer();
                m_CosmosComboPR = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par6168/par6168"))).GetComponent<ParticleRenderer>();
                m_CosmosComboPR.transform.parent = m_Combom.transform;
                m_CosmosComboPR.transform.localPosition = new Vector3(0, 45, -10);
                m_CosmosComboPR.gameObject.AddComponent<ParticleScaler>();
                m_CosmosComboPR.gameObject.layer = gameObject.layer;
                m_CosmosComboPR.gameObject.SetActive(true);
            }
            else if (m_BattleAI.m_Linkable >= 25)
            {
                m_CosmosComboSprite[0].spriteName = "comboL1";
                m_CosmosComboSprite[0].transform.localScale = new Vector3(154f, 92f, 1f);
                m_CosmosComboSprite[1].spriteName = "comboL2";
                m_CosmosComboSprite[1].transform.localScale = new Vector3(154f, 92f, 1f);
                m_CosmosComboSprite[2].gameObject.SetActive(true);
                m_CosmosComboSprite[2].spriteName = "lv1";
                m_CosmosComboSprite[1].fillAmount = (m_BattleAI.m_Linkable - 25) / 25f;
                m_CosmosComboPR = new ParticleRenderer();
                m_CosmosComboPR = ((GameObject)Instantiate(GData.dataLoadManager.LoadObject("Data/par6167/par6167"))).GetComponent<ParticleRenderer>();
                m_CosmosComboPR.transform.parent = m_Combom.transform;
                m_CosmosComboPR.transform.localPosition = new Vector3(0, 45, -10);
                m_CosmosComboPR.gameObject.AddComponent<ParticleScaler>();
                m_CosmosComboPR.gameObject.layer = gameObject.layer;
                m_CosmosComboPR.gameObject.SetActive(true);
            }
            else
            {
                m_CosmosComboSprite[0].spriteName = "comboS1";
                m_CosmosComboSprite[0].transform.localScale = new Vector3(124f, 73f, 1f);
                m_CosmosComboSprite[1].spriteName = "comboS2";
                m_CosmosComboSprite[1].transform.localScale = new Vector3(124f, 73f, 1f);
                m_CosmosComboSprite[2].gameObject.SetActive(false);
                m_CosmosComboSprite[1].fillAmount = m_BattleAI.m_Linkable / 25f;
            }
            // Any party sprite that is inactive, whether empty or dead, dims the gauge to 20%
            // alpha, switches off its collider so it can't be tapped, and removes the particle.
            bool disable = false;
            for (int i = 0; i < m_Adventurers.Length; i++)
            {
                if (!m_Adventurers[i].gameObject.activeSelf)
                {
                    disable = true;
                    break;
                }
            }
            if (disable)
            {
                if (m_CosmosComboPR != null)
                {
                    m_CosmosComboPR.GetComponent<ParticleEmitter>().emit = false;
                    Destroy(m_CosmosComboPR.gameObject);
                    m_CosmosComboPR = null;
                }
                m_Combom.collider.enabled = false;
                for (int i = 0; i < 3; i++)
                {
                    m_CosmosComboSprite[i].alpha = 0.2f;
                }
            }
            else
            {
                m_Combom.collider.enabled = true;
                for (int i = 0; i < 3; i++)
                {
                    m_CosmosComboSprite[i].alpha = 1f;
                }
            }
        }
    }

    /// <summary>
    /// Ticks the button of the skill just used by party slot index. Cosmos mode uses the last digit
    /// of m_nSkillNum, 1 to 4 giving buttons 0 to 3, so the combo value 99 ticks nothing. Classic
    /// mode uses BattleAI.Action % 4.
    /// </summary>
    private void CheckSkillButton(int index)
    {
        if (m_bCosmosMode)
        {
            if (m_nSkillNum % 10 > 0 && m_nSkillNum % 10 <= 4)
            {
                // 看來真正的勾選有使用到技能id,不需要再作對應
                m_AdventurerOrders[index].m_Skills[m_nSkillNum % 10 - 1].GetComponent<UICheckbox>().isChecked = true;
            }
        }
        else
        {
            m_AdventurerOrders[index].m_Skills[m_BattleAI.Action % 4].GetComponent<UICheckbox>().isChecked = true;
        }
    }

    /// <summary>
    /// Spends the same button: its icon turns fully transparent and m_bIsUsed counts toward
    /// CheckSkillReset. For example, m_nSkillNum 23 spends button 2 of the given slot.
    /// </summary>
    private void UseSkillButton(int index)
    {
        if (m_nSkillNum % 10 > 0 && m_nSkillNum % 10 <= 4)
        {
            // 看來真正的勾選有使用到技能id,不需要再作對應
            m_AdventurerOrders[index].m_Skills[m_nSkillNum % 10 - 1].m_Icon.color = UnityEngine.Color.clear;
            m_AdventurerOrders[index].m_Skills[m_nSkillNum % 10 - 1].m_bIsUsed = true;
        }
    }

    /// <summary>
    /// Clears every tick; the turn loops use it whenever a step was not a single party attack.
    /// </summary>
    private void UncheckSkillButton()
    {
        for (int i = 0; i < m_AdventurerOrders.Length; ++i)
        {
            for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
            {
                m_AdventurerOrders[i].m_Skills[j].GetComponent<UICheckbox>().isChecked = false;
            }
        }
    }

    /// <summary>
    /// Cosmos mode only: counts 3 skills for each slot without a dead mark, minus the spent ones in
    /// those slots, and writes the result to the counter. For example, 3 living slots with 4 spent
    /// show 9 - 4 = 5. When the old value was nonzero and differs, a star-only EffectSkillReset
    /// plays.
    /// </summary>
    private void CheckSkillReset()
    {
        if (m_bCosmosMode)
        {
            int ediSkillNum = 0;
            int teamSkillNum = 0;
            int lastSkillNum = 0;
            for (int i = 0; i < m_AdventurerOrders.Length; ++i)
            {
                if (!m_AdventurerOrders[i].m_DeadMark.activeInHierarchy)
                {
                    teamSkillNum++;
                    for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
                    {
                        if (m_AdventurerOrders[i].m_Skills[j].m_bIsUsed)
                        {
                            ediSkillNum++;
                        }
                    }
                }
            }

            // 計算剩餘技能數, 數量與上次不同時執行特效
            try
            {
                // The counter's previous text is the last count; text that isn't a number counts
                // as 0, which also suppresses the star effect.
                lastSkillNum = System.Convert.ToInt32(m_UsedSkillCount.text);
            }
            catch (Exception)
            {
                lastSkillNum = 0;
            }
            m_UsedSkillCount.text = (teamSkillNum * 3 - ediSkillNum).ToString();
            if (lastSkillNum != 0 && lastSkillNum != (teamSkillNum * 3 - ediSkillNum))
            {
                EffectSkillReset esr = m_BigSkillFrame.gameObject.AddComponent<EffectSkillReset>();
                esr.m_Background = m_BigSkillFrame;
                esr.m_StarSprite = m_UsedSkillSprite;
                esr.m_OnlyStar = true;
                esr.enabled = true;
            }
        }
    }

    /// <summary>
    /// Enables each queued effect whose m_fEnableTime has passed. Returns true only when every
    /// non-null entry is enabled, and the turn loops poll it each frame. Effects added without
    /// being switched off, as in CreateAttackResult, count as enabled already.
    /// </summary>
    private bool EnableEffects()
    {
        bool re = true;
        foreach (EffectBase eb in m_Effects)
        {
            if (eb == null)
                continue;
            if (!eb.enabled && Time.time >= eb.m_fEnableTime)
            {
                eb.enabled = true;
            }
            if (!eb.enabled)
            {
                re = false;
            }
        }
        return re;
    }

    /// <summary>
    /// True while any non-null entry other than EffectBuff and EffectShield is listed. Those two
    /// are reused on their targets across steps, so they don't hold up a step. An entry stops
    /// counting once its component is destroyed, since Unity then compares it as null.
    /// </summary>
    private bool HasEffect()
    {
        foreach (EffectBase eb in m_Effects)
        {
            if (eb != null && !(eb is EffectBuff) && !(eb is EffectShield))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Battle indices alternate between the two sides, with both sides found at index / 2; e.g. 4
    /// is party slot 2 and 5 is enemy slot 2.
    /// </summary>
    public AdventurerControll GetControllByIndex(int index)
    {
        if (index % 2 == 0)
        {
            return m_Adventurers[index / 2];
        }
        return m_Enemys[index / 2];
    }

    /// <summary>
    /// Queues the effects for one attack and returns how many seconds later the hit results start:
    /// nStartTime in ms divided by 1000, or 0.4 s when there is no Hit (damage) entry.
    /// </summary>
    private float CreateAttackResult(BattleAI.AttackResult ar)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return 0.4f;
        }
        // A non-normal skill that is the first result of the step adds an EffectName to the
        // attacker, with no effect data attached.
        if (!ar.magicdata.IsNormal() && ar == m_BattleAI.m_ActionResules[0])
        {
            EffectBase eb = me.gameObject.AddComponent<EffectName>();
            eb.m_EffectData = null;
            eb.m_Ar = ar;
            m_Effects.Add(eb);
        }
        _EFFECTDATA_ createParticleData = null;
        _EFFECTDATA_ startdata = null;
        // effectcount marks how many effects existed before each data row, so the loop after the
        // switch stamps m_EffectData and m_Ar only onto what that row added.
        int effectcount = m_Effects.Count;
        // Rows of effect group ar.effect are handled in table order. A particle row must come
        // before the rows that move, fade, scale or remove it, because those find their targets
        // through the latest createParticleData.
        foreach (_EFFECTDATA_ data in _EFFECTDATA_.Range(ar.effect))
        {
            switch (data.cType)
            {
                case _EFFECTDATA_.Type.AttackerJumpAttack:
                    m_Effects.Add(me.gameObject.AddComponent<EffectJumpAttack>());
                    break;
                case _EFFECTDATA_.Type.AttackerAttack:
                    m_Effects.Add(me.gameObject.AddComponent<EffectAttack>());
                    break;
                case _EFFECTDATA_.Type.AttackerCast:
                    m_Effects.Add(me.gameObject.AddComponent<EffectCast>());
                    break;
                case _EFFECTDATA_.Type.AttackerBlur:
                    m_Effects.Add(me.gameObject.AddComponent<EffectAttackerBlur>());
                    break;
                case _EFFECTDATA_.Type.DefenderScale:
                    // Defender rows add one component per defender index that resolves to a
                    // sprite.
                    foreach (int index in ar.defenders)
                    {
                        if (GetControllByIndex(index) != null)
                        {
                            m_Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderScale>());
                        }
                    }
                    break;
                // A Hit row adds nothing. Its nStartTime, with the last Hit row winning, becomes
                // the delay for the miss, HP, hurt, death and drop results that follow, e.g. 600
                // ms gives 0.6 s.
                case _EFFECTDATA_.Type.Hit:
                    startdata = data;
                    break;
                case _EFFECTDATA_.Type.CreateAttackerParticle:
                    createParticleData = data;
                    m_Effects.Add(me.gameObject.AddComponent<EffectAttackerParticle>());
                    break;
                case _EFFECTDATA_.Type.CreateDefenderParticle:
                    createParticleData = data;
                    foreach (int index in ar.defenders)
                    {
                        if (GetControllByIndex(index) != null)
                        {
                            m_Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderParticle>());
                        }
                    }
                    break;
                case _EFFECTDATA_.Type.CreateWorldParticle:
                    createParticleData = data;
                    m_Effects.Add(me.gameObject.AddComponent<EffectWorldParticle>());
                    break;
                case _EFFECTDATA_.Type.ParticleRemove:
                    // Each modifier row attaches to every effect stamped with the current particle
                    // row, so a particle created on three defenders gets three modifiers.
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleRemove epr = me.gameObject.AddComponent<EffectParticleRemove>();
                        epr.m_CreateParticle = eb;
                        m_Effects.Add(epr);
                    }
                    break;
                case _EFFECTDATA_.Type.ParticleFade:
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleFade epf = me.gameObject.AddComponent<EffectParticleFade>();
                        epf.m_CreateParticle = eb;
                        m_Effects.Add(epf);
                    }
                    break;
                case _EFFECTDATA_.Type.ParticleScale:
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleScale eps = me.gameObject.AddComponent<EffectParticleScale>();
                        eps.m_CreateParticle = eb;
                        m_Effects.Add(eps);
                    }
                    break;
                case _EFFECTDATA_.Type.ParticleMoveDir:
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleMoveDir epmd = me.gameObject.AddComponent<EffectParticleMoveDir>();
                        epmd.m_CreateParticle = eb;
                        m_Effects.Add(epmd);
                    }
                    break;
                case _EFFECTDATA_.Type.ParticleTraceLinear:
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleTraceLinear eptl = me.gameObject.AddComponent<EffectParticleTraceLinear>();
                        eptl.m_CreateParticle = eb;
                        m_Effects.Add(eptl);
                    }
                    break;
                case _EFFECTDATA_.Type.ParticleParabola:
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleParabola epp = me.gameObject.AddComponent<EffectParticleParabola>();
                        epp.m_CreateParticle = eb;
                        m_Effects.Add(epp);
                    }
                    break;
                case _EFFECTDATA_.Type.ParticleDrag:
                    foreach (EffectBase eb in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                    {
                        EffectParticleDrag epd = me.gameObject.AddComponent<EffectParticleDrag>();
                        epd.m_CreateParticle = eb;
                        m_Effects.Add(epd);
                    }
                    break;
                case _EFFECTDATA_.Type.PlaySound:
                    // Sound rows are skipped entirely while the EffectMusic preference is not
                    // "ON".
                    if (PlayerPrefs.GetString("EffectMusic", "ON") == "ON")
                    {
                        m_Effects.Add(me.gameObject.AddComponent<EffectSound>());
                    }
                    break;
                case _EFFECTDATA_.Type.EarthQuake:
                    m_Effects.Add(me.gameObject.AddComponent<EffectEarthQuake>());
                    break;
                case _EFFECTDATA_.Type.DefenderMove:
                    foreach (int index in ar.defenders)
                    {
                        if (GetControllByIndex(index) != null)
                        {
                            m_Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderMove>());
                        }
                    }
                    break;
                case _EFFECTDATA_.Type.DefenderReborn:
                    foreach (int index in ar.defenders)
                    {
                        if (GetControllByIndex(index) != null)
                        {
                            m_Effects.Add(GetControllByIndex(index).gameObject.AddComponent<EffectDefenderReborn>());
                        }
                    }
                    break;
            }
            for (; effectcount < m_Effects.Count; ++effectcount)
            {
                m_Effects[effectcount].m_EffectData = data;
                m_Effects[effectcount].m_Ar = ar;
            }
        }
        if (startdata != null)
            return (float)startdata.nStartTime / 1000f;
        return 0.4f;
    }

    /// <summary>
    /// Queues a floating number and an EffectMiss on the target, both switched off until wait
    /// seconds from now. A second miss on the same target in one step adds another number but only
    /// swaps the result on the existing EffectMiss, which keeps its first start time.
    /// </summary>
    private void CreateMissResult(BattleAI.MissResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        // 跳字特效
        EffectBase ebk = me.gameObject.AddComponent<EffectJumpHP>();
        ebk.m_Ar = ar;
        ebk.enabled = false;
        ebk.m_fEnableTime = Time.time + wait;
        m_Effects.Add(ebk);
        EffectMiss eb = me.gameObject.GetComponent<EffectMiss>();
        if (eb == null)
        {
            eb = me.gameObject.AddComponent<EffectMiss>();
            eb.enabled = false;
            eb.m_fEnableTime = Time.time + wait;
            m_Effects.Add(eb);
        }
        eb.m_Ar = ar;
    }

    /// <summary>
    /// Same pattern as misses with EffectDecayHP: each HP result adds its own floating number,
    /// while the bar effect is shared per target and ends up holding the latest result.
    /// </summary>
    private void CreateHPResult(BattleAI.HPResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        // 跳字特效
        EffectBase ebk = me.gameObject.AddComponent<EffectJumpHP>();
        ebk.m_Ar = ar;
        ebk.enabled = false;
        ebk.m_fEnableTime = Time.time + wait;
        m_Effects.Add(ebk);
        EffectDecayHP ed = me.gameObject.GetComponent<EffectDecayHP>();
        if (ed == null)
        {
            ed = me.gameObject.AddComponent<EffectDecayHP>();
            ed.enabled = false;
            ed.m_fEnableTime = Time.time + wait;
            m_Effects.Add(ed);
        }
        ed.m_Ar = ar;
    }

    /// <summary>
    /// Adds at most one EffectHurt per target; later hurts on a target that still has one are
    /// ignored. A nonzero nAddEffect also plays effect group 93 when it is -1 and 94 otherwise,
    /// with every piece delayed by wait like the hurt itself.
    /// </summary>
    private void CreateHurtResult(BattleAI.HurtResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        if (me.gameObject.GetComponent<EffectHurt>() != null)
        {
            return;
        }
        EffectBase eb;
        eb = me.gameObject.AddComponent<EffectHurt>();
        eb.m_Ar = ar;
        eb.enabled = false;
        eb.m_fEnableTime = Time.time + wait;
        m_Effects.Add(eb);
        if (ar.nAddEffect != 0)
        {
            _EFFECTDATA_ createParticleData = null;
            _EFFECTDATA_ startdata = null;
            // Uses the same row stamping as CreateAttackResult, but only for defender particles,
            // their modifiers and sounds.
            int effectcount = m_Effects.Count;
            uint eid = (uint)(ar.nAddEffect == -1 ? 93 : 94);
            foreach (_EFFECTDATA_ data in _EFFECTDATA_.Range(eid))
            {
                switch (data.cType)
                {
                    case _EFFECTDATA_.Type.CreateDefenderParticle:
                        createParticleData = data;
                        eb = me.gameObject.AddComponent<EffectDefenderParticle>();
                        eb.m_fEnableTime = Time.time + wait;
                        eb.enabled = false;
                        m_Effects.Add(eb);
                        break;
                    case _EFFECTDATA_.Type.ParticleRemove:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleRemove epr = me.gameObject.AddComponent<EffectParticleRemove>();
                            epr.m_CreateParticle = eb2;
                            epr.m_fEnableTime = Time.time + wait;
                            epr.enabled = false;
                            m_Effects.Add(epr);
                        }
                        break;
                    case _EFFECTDATA_.Type.ParticleFade:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleFade epf = me.gameObject.AddComponent<EffectParticleFade>();
                            epf.m_CreateParticle = eb2;
                            epf.m_fEnableTime = Time.time + wait;
                            epf.enabled = false;
                            m_Effects.Add(epf);
                        }
                        break;
                    case _EFFECTDATA_.Type.ParticleScale:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleScale eps = me.gameObject.AddComponent<EffectParticleScale>();
                            eps.m_CreateParticle = eb2;
                            eps.m_fEnableTime = Time.time + wait;
                            eps.enabled = false;
                            m_Effects.Add(eps);
                        }
                        break;
                    case _EFFECTDATA_.Type.ParticleMoveDir:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleMoveDir epmd = me.gameObject.AddComponent<EffectParticleMoveDir>();
                            epmd.m_CreateParticle = eb2;
                            epmd.m_fEnableTime = Time.time + wait;
                            epmd.enabled = false;
                            m_Effects.Add(epmd);
                        }
                        break;
                    case _EFFECTDATA_.Type.ParticleTraceLinear:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleTraceLinear eptl = me.gameObject.AddComponent<EffectParticleTraceLinear>();
                            eptl.m_CreateParticle = eb2;
                            eptl.m_fEnableTime = Time.time + wait;
                            eptl.enabled = false;
                            m_Effects.Add(eptl);
                        }
                        break;
                    case _EFFECTDATA_.Type.ParticleParabola:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleParabola epp = me.gameObject.AddComponent<EffectParticleParabola>();
                            epp.m_CreateParticle = eb2;
                            epp.m_fEnableTime = Time.time + wait;
                            epp.enabled = false;
                            m_Effects.Add(epp);
                        }
                        break;
                    case _EFFECTDATA_.Type.ParticleDrag:
                        foreach (EffectBase eb2 in m_Effects.FindAll(r => r.m_EffectData == createParticleData))
                        {
                            EffectParticleDrag epd = me.gameObject.AddComponent<EffectParticleDrag>();
                            epd.m_CreateParticle = eb2;
                            epd.m_fEnableTime = Time.time + wait;
                            epd.enabled = false;
                            m_Effects.Add(epd);
                        }
                        break;
                    case _EFFECTDATA_.Type.PlaySound:
                        if (PlayerPrefs.GetString("EffectMusic", "ON") == "ON")
                        {
                            eb = me.gameObject.AddComponent<EffectSound>();
                            eb.m_fEnableTime = Time.time + wait;
                            eb.enabled = false;
                            m_Effects.Add(eb);
                        }
                        break;
                }
                for (; effectcount < m_Effects.Count; ++effectcount)
                {
                    m_Effects[effectcount].m_EffectData = data;
                    m_Effects[effectcount].m_Ar = ar;
                }
            }
        }
    }

    /// <summary>
    /// Keeps one EffectDead per target: a repeated death only moves the start to the later of the
    /// two times, e.g. 5.3 s and 5.6 s give 5.6 s. The target's buff is reset to BuffResult.Empty
    /// and enabled at once, and its shield is marked destroyable.
    /// </summary>
    private void CreateDeadResult(BattleAI.DeadResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        EffectBase eb = me.gameObject.GetComponent<EffectDead>();
        if (eb != null)
        {
            eb.m_fEnableTime = Mathf.Max(eb.m_fEnableTime, Time.time + wait);
            return;
        }
        eb = me.gameObject.AddComponent<EffectDead>();
        eb.m_Ar = ar;
        eb.enabled = false;
        eb.m_fEnableTime = Time.time + wait;
        m_Effects.Add(eb);

        EffectBuff buff = me.gameObject.GetComponent<EffectBuff>();
        if (buff != null)
        {
            buff.m_Ar = BattleAI.BuffResult.Empty;
            buff.enabled = true;
        }
        EffectShield shield = me.gameObject.GetComponent<EffectShield>();
        if (shield != null)
        {
            shield.m_canDestroy = true;
        }
    }

    /// <summary>
    /// Reactivates the target sprite at once so its components can run, then queues one
    /// EffectReborn; a target that already holds one is left alone.
    /// </summary>
    private void CreateRebornResult(BattleAI.RebornResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        if (me.gameObject.GetComponent<EffectReborn>() != null)
        {
            return;
        }
        me.gameObject.SetActive(true);
        EffectBase eb = me.gameObject.AddComponent<EffectReborn>();
        eb.m_Ar = ar;
        eb.enabled = false;
        eb.m_fEnableTime = Time.time + wait;
        m_Effects.Add(eb);
    }

    /// <summary>
    /// Keeps a single EffectBuff per target, updated with the latest result and restarted after
    /// wait. The attack that caused it is appended to m_AttackResults, which the turn loops empty
    /// at each step.
    /// </summary>
    private void CreateBuffResult(BattleAI.BuffResult ar, BattleAI.AttackResult attackresult, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        EffectBuff eb = me.gameObject.GetComponent<EffectBuff>();
        if (eb == null)
        {
            eb = me.gameObject.AddComponent<EffectBuff>();
        }
        eb.m_Ar = ar;
        eb.m_AttackResults.Add(attackresult);
        eb.enabled = false;
        eb.m_fEnableTime = Time.time + wait;
        m_Effects.Add(eb);
    }

    /// <summary>
    /// An item drop (item set, adventurer 0) uses EffectDropBoss and an adventurer drop (adventurer
    /// set, item 0) uses EffectDrop. Each target holds one of each, and a repeat only delays it. A
    /// result with both or neither set shows nothing.
    /// </summary>
    private void CreateDropResult(BattleAI.DropResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        if (ar.item != 0 && ar.adventurer == 0)
        {
            EffectBase eb = me.gameObject.GetComponent<EffectDropBoss>();
            if (eb != null)
            {
                eb.m_fEnableTime = Mathf.Max(eb.m_fEnableTime, Time.time + wait);
                return;
            }
            eb = me.gameObject.AddComponent<EffectDropBoss>();
            eb.m_Ar = ar;
            eb.enabled = false;
            eb.m_fEnableTime = Time.time + wait;
            m_Effects.Add(eb);
        }
        if (ar.item == 0 && ar.adventurer != 0)
        {
            EffectBase eb = me.gameObject.GetComponent<EffectDrop>();
            if (eb != null)
            {
                eb.m_fEnableTime = Mathf.Max(eb.m_fEnableTime, Time.time + wait);
                return;
            }
            eb = me.gameObject.AddComponent<EffectDrop>();
            eb.m_Ar = ar;
            eb.enabled = false;
            eb.m_fEnableTime = Time.time + wait;
            m_Effects.Add(eb);
        }
    }
    
    /// <summary>
    /// Plays the combo on every party slot. Cosmos mode starts the cast animation at 9 fps without
    /// looping, and each slot gets an undelayed EffectCombo with its button at BattleAI.Action % 4.
    /// </summary>
    private void CreateComboResult(BattleAI.ComboResult ar)
    {
        for (int i = 0; i < m_Adventurers.Length; i++)
        {
            if (m_bCosmosMode)
            {
                m_Adventurers[i].m_Animation.namePrefix = m_Adventurers[i].m_pPrefix + "cast";
                m_Adventurers[i].m_Animation.loop = false;
                m_Adventurers[i].m_Animation.framesPerSecond = 9;
                m_Adventurers[i].m_Animation.enabled = true;
            }
            EffectCombo eb = m_Adventurers[i].gameObject.AddComponent<EffectCombo>();
            eb.m_Ar = ar;
            eb.m_Icon = m_AdventurerOrders[i].m_Skills[m_BattleAI.Action % 4].m_Icon;
            eb.m_bIsEnemy = false;
            eb.m_bIsCosmos = m_bCosmosMode;
            m_Effects.Add(eb);
        }
    }

    /// <summary>
    /// Enemy version: adds an EffectCombo to each enemy at the party's indices, flagged as enemy
    /// and never in cosmos style, using the party's button icon at Action % 4.
    /// </summary>
    private void CreateEnemyComboResult(BattleAI.EnemyComboResult ar)
    {
        for (int i = 0; i < m_Adventurers.Length; i++)
        {
            EffectCombo eb = m_Enemys[i].gameObject.AddComponent<EffectCombo>();
            eb.m_Ar = ar;
            eb.m_Icon = m_AdventurerOrders[i].m_Skills[m_BattleAI.Action % 4].m_Icon;
            eb.m_bIsEnemy = true;
            eb.m_bIsCosmos = false;
            m_Effects.Add(eb);
        }
    }

    /// <summary>
    /// Reuses the target's EffectShield when present, points it at the new result and queues it
    /// again, switched off until wait seconds from now.
    /// </summary>
    private void CreateShieldResult(BattleAI.CosmosShieldResult ar, float wait)
    {
        AdventurerControll me = GetControllByIndex(ar.owner);
        if (me == null)
        {
            return;
        }
        EffectShield shield = me.gameObject.GetComponent<EffectShield>();
        if (shield == null)
        {
            shield = me.gameObject.AddComponent<EffectShield>();
        }
        shield.m_Ar = ar;
        shield.enabled = false;
        shield.m_fEnableTime = Time.time + wait;
        m_Effects.Add(shield);
    }

    /// <summary>
    /// Outside a story dialog, classic mode starts a turn through OnStart, and cosmos mode only
    /// clears m_IsAttackRunning so CosmosStart and onClickCombo accept taps again.
    /// </summary>
    public void WarningDestory()
    {
        if (!m_TalkMode)
        {
            if (!m_bCosmosMode)
            {
                SendMessage("OnStart");
            }
            else
            {
                m_IsAttackRunning = false;
            }
        }
    }

    /// <summary>
    /// Start handler for type 41, set in Start. It packs the current order like OnStart and posts
    /// it as a C2M_BattleResult without running the battle locally, then empties m_Orders.
    /// </summary>
    private void TeamBossSendBattle()
    {
        // One byte per slot packs its skill orders at two bits each, skill 0 lowest, and the last
        // byte packs the slot orders the same way. For example, slot orders 0, 1, 2 give 0 + 1*4 +
        // 2*16 = 36. A byte holds four such fields.
        byte[] order = new byte[m_AdventurerOrders.Length + 1];
        order[order.Length - 1] = 0;
        for (int i = m_AdventurerOrders.Length - 1; i >= 0; i--)
        {
            order[order.Length - 1] *= 4;
            order[order.Length - 1] += (byte)(m_AdventurerOrders[i].m_nOrder % 4);
            order[i] = 0;
            for (int j = m_AdventurerOrders[i].m_Skills.Length - 1; j >= 0; j--)
            {
                order[i] *= 4;
                order[i] += (byte)(m_AdventurerOrders[i].m_Skills[j].m_nOrder % 4);
            }
        }
        m_Orders.AddRange(order);
        NetworkTask.PostPacket(new C2M_BattleResult() { cOrders = m_Orders.ToArray(), bCosmosMode = m_bCosmosMode });
        m_Orders.Clear();
    }

    /// <summary>
    /// Hides the team boss back button and runs an OnStart turn.
    /// </summary>
    public void TeamBossBattleStart()
    {
        m_TeamBossBack.SetActive(false);
        SendMessage("OnStart");
    }

    /// <summary>
    /// Combo tap: needs m_Linkable of at least 25, the first tier, and no running turn. It sets
    /// m_nSkillNum to 99, whose last digit matches no skill button, and skips the cast preview by
    /// sending OnCosmosStart directly.
    /// </summary>
    private void onClickCombo()
    {
        if (m_BattleAI.m_Linkable < 25)
        {
            return;
        }
        if (m_IsAttackRunning)
        {
            return;
        }
        m_IsAttackRunning = true;
        m_nSkillNum = 99;
        m_bUseCombo = true;
        SendMessage("OnCosmosStart");
    }

    /// <summary>
    /// Skill tap in cosmos mode: ignored while a turn runs, otherwise it stores the tapped number
    /// and plays the preview through OnReadyToCosmosStart.
    /// </summary>
    public void CosmosStart(int nSkillNum)
    {
        if (m_IsAttackRunning)
        {
            return;
        }
        m_IsAttackRunning = true;
        m_nSkillNum = nSkillNum;
        m_bUseCombo = false;
        SendMessage("OnReadyToCosmosStart");
    }

    /// <summary>
    /// Finds the button whose number matches m_nSkillNum and plays that slot's cast animation and
    /// EffectClickSkillIcon. It then waits 0.8 s, scaled by Time.timeScale, and starts
    /// OnCosmosStart. If no button matches, nothing starts and m_IsAttackRunning stays set.
    /// </summary>
    public IEnumerator OnReadyToCosmosStart()
    {
        for (int i = 0; i < m_AdventurerOrders.Length; i++)
        {
            for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; j++)
            {
                // 看來真正的勾選有使用到技能id,不需要再作對應
                if (m_AdventurerOrders[i].m_Skills[j].m_nSkillNum == m_nSkillNum)
                {
                    m_Adventurers[i].m_Animation.namePrefix = m_Adventurers[i].m_pPrefix + "cast";
                    m_Adventurers[i].m_Animation.loop = false;
                    m_Adventurers[i].m_Animation.framesPerSecond = 9;
                    m_Adventurers[i].m_Animation.enabled = true;
                    EffectClickSkillIcon effect = m_Adventurers[i].gameObject.AddComponent<EffectClickSkillIcon>();
                    effect.m_Icon = m_AdventurerOrders[i].m_Skills[j].m_Icon;
                    effect.m_bIsEnemy = false;
                    effect.enabled = true;

                    yield return new WaitForSeconds(0.8f);
                    SendMessage("OnCosmosStart");
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// One cosmos turn: switches off the battle and foreground cameras, hands BattleAI a two-byte
    /// order and steps ExecuteMain until it returns false, waiting out each step's effects.
    /// Afterwards orders reset, dead slots get marked and spent, a skill reset runs when every
    /// living slot has spent its skills, and GetWinnder chooses what follows.
    /// </summary>
    public IEnumerator OnCosmosStart()
    {
        GData.m_CameraBattle.enabled = false;
        GData.m_CameraForeground.enabled = false;
        float oldtime = Time.time;
        Vector3 oldPos = m_Start.transform.position;
        m_BattleSpeedBtn.SetActive(true);
        // 依照人物順序作成回傳資料
        byte[] order = new byte[2];
        int i;
        // order[0] packs the slot orders at two bits each with slot 0 lowest, e.g. orders 1, 0, 2
        // give 1 + 0*4 + 2*16 = 33; order[1] is the skill number, 99 for the combo.
        for (i = m_AdventurerOrders.Length - 1; i >= 0; i--)
        {
            order[0] *= 4;
            order[0] += (byte)(m_AdventurerOrders[i].m_nOrder % 4);
        }

        order[1] = (byte)m_nSkillNum;
        m_Orders.AddRange(order);
        // Target marks are hidden while the turn plays and redrawn by setTargetMark afterwards.
        for (i = 0; i < m_Mark.Length; ++i)
        {
            m_Mark[i].SetActive(false);
        }
        m_BattleAI.StartMainCosmos(order);
        // NGUI's static flag stops the panel checking its widgets for movement while effects play;
        // it is cleared after the loop.
        GetComponent<UIPanel>().widgetsAreStatic = true;
        while (m_BattleAI.ExecuteMain())
        {
            // Each step starts from an empty effect list, and buffs forget the attacks of the
            // previous step before new results arrive.
            m_Effects.Clear();
            EffectBuff[] buffs = m_BattleMainScreen.GetComponentsInChildren<EffectBuff>();
            foreach (EffectBuff eb in buffs)
            {
                eb.m_AttackResults.Clear();
            }
            
            float WaitTime = 0;
            int attackcount = 0;
            BattleAI.AttackResult AttackerResult = null;
            // Results are handled in order. Each follow-up uses the delay returned by the latest
            // attack, buffs are tied to that attack, and results before any attack get no delay.
            foreach (BattleAI.ActionResult ar in m_BattleAI.m_ActionResules)
            {
                if (ar is BattleAI.AttackResult)
                {
                    attackcount++;
                }
                if (ar is BattleAI.AttackResult)
                {
                    WaitTime = CreateAttackResult(AttackerResult = ar as BattleAI.AttackResult);
                }
                else if (ar is BattleAI.MissResult)
                {
                    CreateMissResult(ar as BattleAI.MissResult, WaitTime);
                }
                else if (ar is BattleAI.HPResult)
                {
                    CreateHPResult(ar as BattleAI.HPResult, WaitTime);
                }
                else if (ar is BattleAI.HurtResult)
                {
                    CreateHurtResult(ar as BattleAI.HurtResult, WaitTime);
                }
                else if (ar is BattleAI.DeadResult)
                {
                    CreateDeadResult(ar as BattleAI.DeadResult, WaitTime);
                }
                else if (ar is BattleAI.RebornResult)
                {
                    CreateRebornResult(ar as BattleAI.RebornResult, WaitTime);
                }
                else if (ar is BattleAI.BuffResult)
                {
                    CreateBuffResult(ar as BattleAI.BuffResult, AttackerResult, WaitTime);
                }
                else if (ar is BattleAI.DropResult)
                {
                    CreateDropResult(ar as BattleAI.DropResult, WaitTime);
                }
                else if (ar is BattleAI.ComboResult)
                {
                    CreateComboResult(ar as BattleAI.ComboResult);
                }
                else if (ar is BattleAI.EnemyComboResult)
                {
                    CreateEnemyComboResult(ar as BattleAI.EnemyComboResult);
                }
                else if (ar is BattleAI.CosmosShieldResult)
                {
                    CreateShieldResult(ar as BattleAI.CosmosShieldResult, WaitTime);
                }
            }
            // A step with exactly one attack, made by a party member as the first result, ticks
            // and spends that member's button and recounts. A step with no attack that opens with
            // a party hurt only spends the button. Any other step clears the ticks.
            if (attackcount == 1 && m_BattleAI.m_ActionResules[0] is BattleAI.AttackResult
                && (m_BattleAI.m_ActionResules[0] as BattleAI.AttackResult).owner % 2 == 0)
            {
                CheckSkillButton((m_BattleAI.m_ActionResules[0] as BattleAI.AttackResult).owner / 2);
                UseSkillButton((m_BattleAI.m_ActionResules[0] as BattleAI.AttackResult).owner / 2);
                CheckSkillReset();
            }
            else if (attackcount == 0 && m_BattleAI.m_ActionResules[0] is BattleAI.HurtResult
                && (m_BattleAI.m_ActionResules[0] as BattleAI.HurtResult).owner % 2 == 0)
            {
                UseSkillButton((m_BattleAI.m_ActionResules[0] as BattleAI.HurtResult).owner / 2);
                CheckSkillReset();
            }
            else
            {
                UncheckSkillButton();
            }
            // Waits until every delayed effect has started, then enables anything still off.
            while (!EnableEffects())
            {
                yield return null;
            }
            foreach (EffectBase eb in m_Effects)
            {
                if (eb != null && !eb.enabled)
                    eb.enabled = true;
            }
            // Also waits while the quit confirmation is open, so steps don't advance behind it.
            while (HasEffect() || (m_AskWnd != null && m_AskWnd.m_OKFunc == OnQuitBattleOK))
            {
                yield return null;
            }
            // A 0.2 s gap between steps, after which the gauge, counter and idle poses are
            // refreshed.
            yield return new WaitForSeconds(0.2f);
            UpdateComboCount();
            CheckSkillReset();
            if (m_bCosmosMode)
            {
                for (i = 0; i < m_Adventurers.Length; ++i)
                {
                    if (m_Adventurers[i].gameObject.activeSelf)
                    {
                        m_Adventurers[i].Idle();
                    }
                }
            }
        }
        // Orders go back to 0, 1, 2 for slots and 0 to 3 for skills once the turn is over.
        for (i = 0; i < m_AdventurerOrders.Length; ++i)
        {
            m_AdventurerOrders[i].m_nOrder = i;
            for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
            {
                m_AdventurerOrders[i].m_Skills[j].m_nOrder = j;
            }
        }
        GetComponent<UIPanel>().widgetsAreStatic = false;
        
        UncheckSkillButton();
        // The branches below read 0 as a battle still going, 1 as a loss and 2 as a cleared round.
        int WinCheck = m_BattleAI.GetWinnder();
        m_IsAttackRunning = false;
        if (WinCheck == 0)
        {
            // A party sprite that is inactive counts as dead: it gets its mark and every skill
            // marked spent.
            for (i = 0; i < m_Adventurers.Length; ++i)
            {
                if (!m_Adventurers[i].gameObject.activeSelf)
                {
                    m_AdventurerOrders[i].m_DeadMark.SetActive(true);
                    for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
                    {
                        m_AdventurerOrders[i].m_Skills[j].m_bIsUsed = true;
                    }
                }
            }
            int teamSkillNum = 0;
            int ediSkillNum = 0;
            for (i = 0; i < m_AdventurerOrders.Length; ++i)
            {
                if (!m_AdventurerOrders[i].m_DeadMark.activeInHierarchy)
                {
                    teamSkillNum++;
                    for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
                    {
                        if (m_AdventurerOrders[i].m_Skills[j].m_bIsUsed)
                        {
                            ediSkillNum++;
                        }
                    }
                }
            }
            // When living slots have spent at least 3 skills each, e.g. 2 living slots with 6
            // spent, every button is recoloured, unlocked and marked unspent. Icons that were
            // spent start at alpha 0 and go to EffectSkillReset, and the coroutine waits 1 s for
            // it.
            if (ediSkillNum >= teamSkillNum * 3)
            {
                List<UISprite> ediList = new List<UISprite>();
                // 執行技能重置
                EffectSkillReset esr = m_BigSkillFrame.gameObject.AddComponent<EffectSkillReset>();
                esr.m_Background = m_BigSkillFrame;
                esr.m_StarSprite = m_UsedSkillSprite;
                for (i = 0; i < m_AdventurerOrders.Length; ++i)
                {
                    for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
                    {
                        m_AdventurerOrders[i].m_Skills[j].m_Icon.color = GData.PlayerParams.GetSkillIconColor(m_AdventurerOrders[i].m_Skills[j].m_MagicData.cColor);
                        if (m_AdventurerOrders[i].m_Skills[j].m_bIsUsed)
                        {
                            ediList.Add(m_AdventurerOrders[i].m_Skills[j].m_Icon);
                            m_AdventurerOrders[i].m_Skills[j].m_Icon.alpha = 0;
                        }
                        m_AdventurerOrders[i].m_Skills[j].m_bIsUsed = false;
                        m_AdventurerOrders[i].m_Skills[j].UnLock();
                    }
                }
                esr.m_Icon = ediList.ToArray();
                esr.enabled = true;
                yield return new WaitForSeconds(1f);
            }
            CheckSkillReset();

            // Manual speeds hand control back: the cameras return and marks and shields are
            // redrawn for the next tap. Under XAUTO the next turn starts by itself.
            if (GData.PlayerParams.GetBattleSpeedWord() != "XAUTO")
            {
                GData.m_CameraBattle.enabled = true;
                GData.m_CameraForeground.enabled = true;
                // With bit 0x0002 of the player flag clear, on point 10 round 1, the gauge is set
                // to 25, the level at which onClickCombo accepts a tap.
                if ((GData.PlayerParams.m_uFlag & 0x0002) == 0 && m_PointData.id == 10 && m_nRound == 1)
                    m_BattleAI.m_Linkable = 25;
                setTargetMark();
                setEnemyShield();
            }
            else
            {
                m_BattleSpeedBtn.SetActive(true);
                if (m_bCosmosMode)
                {
                    setEnemyShield();
                    // Picks the first unspent skill by scanning skill columns across living slots,
                    // e.g. if slot 0 spent skill 0 but slot 1 didn't, slot 1 skill 0 is chosen. If
                    // none is found, m_nSkillNum keeps its previous value.
                    bool bNext = false;
                    for (i = 0; i < m_AdventurerOrders[0].m_Skills.Length; ++i)
                    {
                        for (int j = 0; j < m_AdventurerOrders.Length; j++)
                        {
                            if (m_AdventurerOrders[j].m_DeadMark.activeInHierarchy)
                                continue;
                            if (!m_AdventurerOrders[j].m_Skills[i].m_bIsUsed)
                            {
                                m_nSkillNum = m_AdventurerOrders[j].m_Skills[i].m_nSkillNum;
                                bNext = true;
                                break;
                            }
                        }
                        if (bNext)
                        {
                            break;
                        }
                    }
                }
                setEnemyShield();
                SendMessage("OnReadyToCosmosStart");
            }

            UpdateComboCount();
            CheckSkillReset();
        }
        else if (WinCheck == 1)
        {
            // Loss: plays the lose sound, replaces any ask window with the lose window and lets
            // both buttons report through SendBattleFinish. Type 39 uses the territory version,
            // and CN servers use the CN set.
            AudioClip MusicClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleLose");
            if (MusicClip != null)
            {
                NGUITools.PlaySound(MusicClip);
            }
            if (m_AskWnd != null)
            {
                Destroy(m_AskWnd.gameObject);
            }
            m_bIsWin = false;
            m_MainScreen.m_IsWin = false;
            if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
                || (GData.g_ServerType == GData.SERVERTYPE.CN)
                || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouLoseCN : m_CachedYouLoseCN) as CommonAskWnd));
            }
            else
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouLose : m_CachedYouLose) as CommonAskWnd));
            }
        }
        else if (WinCheck == 2 && m_nRound >= m_PointData.uRound)
        {
            // Final round cleared: party buffs are reset and the coroutine waits for the remaining
            // effects before the win sound.
            for (i = 0; i < m_Adventurers.Length; ++i)
            {
                EffectBuff buff = m_Adventurers[i].gameObject.GetComponent<EffectBuff>();
                if (buff != null)
                {
                    buff.m_Ar = BattleAI.BuffResult.Empty;
                    buff.enabled = true;
                }
            }
            while (HasEffect())
            {
                yield return null;
            }
            AudioClip MusicClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleWin");
            if (MusicClip != null)
            {
                NGUITools.PlaySound(MusicClip);
            }
            if (m_AskWnd != null)
            {
                Destroy(m_AskWnd.gameObject);
            }
            m_bIsWin = true;
            m_MainScreen.m_IsWin = true;
            // Points 7 to 10 switch m_VestigesData to group 1 before the win window reads its
            // type.
            if (m_PointData.id <= 10 && m_PointData.id >= 7)
            {
                m_VestigesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(1);
            }
            // m_nBattleEnd = 1 lets the closing paths of a dialog opened by BattleEdDialogCheck
            // show the win window, which is held back here while m_TalkMode is set.
            m_Orders.Add(0);
            m_nBattleEnd = 1;
            BattleEdDialogCheck();
            if (!m_TalkMode)
            {
                ShowBattleWin();
            }
        }
        else if (WinCheck == 2 && m_nRound < m_PointData.uRound)
        {
            // Next round: records which party sprites were active, slides a black bar 1660 units
            // left over 0.5 s, then InitRound builds the next round.
            bool[] flag = new bool[m_Adventurers.Length];
            for (i = 0; i < m_Adventurers.Length; ++i)
            {
                flag[i] = m_Adventurers[i].gameObject.activeInHierarchy;
            }
            m_nRound++;
            UISprite roundblack = Instantiate(m_CacheRoundBlack) as UISprite;
            roundblack.gameObject.transform.parent = gameObject.transform;
            roundblack.gameObject.transform.localPosition = new Vector3(830, 180, -5);
            roundblack.gameObject.layer = gameObject.layer;
            oldtime = Time.time;
            oldPos = roundblack.transform.localPosition;
            while (Time.time < oldtime + 0.5f)
            {
                roundblack.gameObject.transform.localPosition = oldPos + new Vector3(Mathf.Lerp(0, -1660, (Time.time - oldtime) / 0.5f), 0, 0);
                yield return null;
            }
            roundblack.gameObject.transform.localPosition = oldPos + new Vector3(-1660, 0, 0);
            Destroy(roundblack.gameObject);
            AudioClip NextMonsterAudio = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleNextMonster");
            if (NextMonsterAudio != null)
            {
                NGUITools.PlaySound(NextMonsterAudio);
            }
            InitRound();
            BattleMeDialogCheck();
            m_Orders.Add(0);
            m_Effects.Clear();
            // Active enemies and party members shown again by InitRound, active now but not
            // before, get EffectReborn, and buffs are reset; the coroutine waits for them.
            for (i = 0; i < m_Enemys.Length; ++i)
            {
                if (m_Enemys[i].gameObject.activeInHierarchy)
                {
                    m_Effects.Add(m_Enemys[i].gameObject.AddComponent<EffectReborn>());
                }
            }
            for (i = 0; i < m_Adventurers.Length; ++i)
            {
                if (m_Adventurers[i].gameObject.activeInHierarchy && !flag[i])
                {
                    m_Effects.Add(m_Adventurers[i].gameObject.AddComponent<EffectReborn>());
                }
                EffectBuff buff = m_Adventurers[i].gameObject.GetComponent<EffectBuff>();
                if (buff != null)
                {
                    buff.m_Ar = BattleAI.BuffResult.Empty;
                    buff.enabled = true;
                }
            }
            while (HasEffect())
            {
                yield return null;
            }
            setTargetMark();
            setEnemyShield();
            // Manual speeds slide the start button in from 108 units below over 0.2 s. Under XAUTO
            // the next turn starts only with no dialog open and not on the boss round.
            if (GData.PlayerParams.GetBattleSpeedWord() != "XAUTO")
            {
                // 儲存起始位置
                oldtime = Time.time;
                oldPos = m_Start.transform.position;
                while (Time.time < oldtime + 0.2f)
                {
                    m_Start.transform.position = oldPos + new Vector3(0, Mathf.Lerp(-108, 0, (Time.time - oldtime) / 0.2f), 0) + new Vector3(0, 0, 60);
                    yield return null;
                }
                m_Start.transform.position = oldPos;
                GData.m_CameraBattle.enabled = true;
                GData.m_CameraForeground.enabled = true;
            }
            else
            {
                if (!m_TalkMode)
                {
                    m_BattleSpeedBtn.SetActive(true);
                    if (m_bCosmosMode)
                    {
                        setEnemyShield();
                        bool bNext = false;
                        for (i = 0; i < m_AdventurerOrders[0].m_Skills.Length; ++i)
                        {
                            for (int j = 0; j < m_AdventurerOrders.Length; j++)
                            {
                                if (m_AdventurerOrders[j].m_DeadMark.activeInHierarchy)
                                    continue;
                                if (!m_AdventurerOrders[j].m_Skills[i].m_bIsUsed)
                                {
                                    m_nSkillNum = m_AdventurerOrders[j].m_Skills[i].m_nSkillNum;
                                    bNext = true;
                                    break;
                                }
                            }
                            if (bNext)
                            {
                                break;
                            }
                        }
                    }
                    setEnemyShield();
                    if (!m_bIsBoss)
                    {
                        SendMessage("OnReadyToCosmosStart");
                    }
                }
            }
        }
    }

    /// <summary>
    /// One classic turn: slides the start button away, packs a full order, then runs the same step
    /// loop as OnCosmosStart. The ending differs: no skill reset, dead marks only under manual
    /// speed, XAUTO restarts OnStart directly, and no 0 bytes go into m_Orders.
    /// </summary>
    private IEnumerator OnStart()
    {
        GData.m_CameraBattle.enabled = false;
        GData.m_CameraForeground.enabled = false;
        float oldtime;
        Vector3 oldPos;
        // The slide only runs while the button is shown: it drops 108 units over 0.2 s, with z
        // offset by 60 during the motion, then hides and returns to its position.
        if (m_Start.activeSelf)
        {
            oldtime = Time.time;
            oldPos = m_Start.transform.position;
            while (Time.time < oldtime + 0.2f)
            {
                m_Start.transform.position = oldPos + new Vector3(0, Mathf.Lerp(0, -108, (Time.time - oldtime) / 0.2f), 0) + new Vector3(0, 0, 60);
                yield return null;
            }
            m_Start.SetActive(false);
            m_Start.transform.position = oldPos;
        }
        m_BattleSpeedBtn.SetActive(true);
        // Packed the same way as in TeamBossSendBattle: one byte of skill orders per slot and a
        // final byte of slot orders.
        byte[] order = new byte[m_AdventurerOrders.Length + 1];
        order[order.Length - 1] = 0;
        for (int i = m_AdventurerOrders.Length - 1; i >= 0; i--)
        {
            order[order.Length - 1] *= 4;
            order[order.Length - 1] += (byte)(m_AdventurerOrders[i].m_nOrder % 4);
            order[i] = 0;
            for (int j = m_AdventurerOrders[i].m_Skills.Length - 1; j >= 0; j--)
            {
                order[i] *= 4;
                order[i] += (byte)(m_AdventurerOrders[i].m_Skills[j].m_nOrder % 4);
            }
        }
        m_Orders.AddRange(order);
        // Classic mode hands BattleAI the full packed order, where cosmos mode uses
        // StartMainCosmos with two bytes.
        m_BattleAI.StartMain(order);
        GetComponent<UIPanel>().widgetsAreStatic = true;
        while (m_BattleAI.ExecuteMain())
        {
            m_Effects.Clear();
            EffectBuff[] buffs = m_BattleMainScreen.GetComponentsInChildren<EffectBuff>();
            foreach (EffectBuff eb in buffs)
            {
                eb.m_AttackResults.Clear();
            }

            float WaitTime = 0;
            int attackcount = 0;
            BattleAI.AttackResult AttackerResult = null;
            foreach (BattleAI.ActionResult ar in m_BattleAI.m_ActionResules)
            {
                if (ar is BattleAI.AttackResult)
                {
                    attackcount++;
                }
                if (ar is BattleAI.AttackResult)
                {
                    WaitTime = CreateAttackResult(AttackerResult = ar as BattleAI.AttackResult);
                }
                else if (ar is BattleAI.MissResult)
                {
                    CreateMissResult(ar as BattleAI.MissResult, WaitTime);
                }
                else if (ar is BattleAI.HPResult)
                {
                    CreateHPResult(ar as BattleAI.HPResult, WaitTime);
                }
                else if (ar is BattleAI.HurtResult)
                {
                    CreateHurtResult(ar as BattleAI.HurtResult, WaitTime);
                }
                else if (ar is BattleAI.DeadResult)
                {
                    CreateDeadResult(ar as BattleAI.DeadResult, WaitTime);
                }
                else if (ar is BattleAI.RebornResult)
                {
                    CreateRebornResult(ar as BattleAI.RebornResult, WaitTime);
                }
                else if (ar is BattleAI.BuffResult)
                {
                    CreateBuffResult(ar as BattleAI.BuffResult, AttackerResult, WaitTime);
                }
                else if (ar is BattleAI.DropResult)
                {
                    CreateDropResult(ar as BattleAI.DropResult, WaitTime);
                }
                else if (ar is BattleAI.ComboResult)
                {
                    CreateComboResult(ar as BattleAI.ComboResult);
                }
                else if (ar is BattleAI.EnemyComboResult)
                {
                    CreateEnemyComboResult(ar as BattleAI.EnemyComboResult);
                }
                else if (ar is BattleAI.CosmosShieldResult)
                {
                    CreateShieldResult(ar as BattleAI.CosmosShieldResult, WaitTime);
                }
            }
            // Classic mode only ticks the attacker's button; buttons are never marked spent here.
            if (attackcount == 1 && m_BattleAI.m_ActionResules[0] is BattleAI.AttackResult
                && (m_BattleAI.m_ActionResules[0] as BattleAI.AttackResult).owner % 2 == 0)
            {
                CheckSkillButton((m_BattleAI.m_ActionResules[0] as BattleAI.AttackResult).owner / 2);
            }
            else
            {
                UncheckSkillButton();
            }
            while (!EnableEffects())
            {
                yield return null;
            }
            foreach (EffectBase eb in m_Effects)
            {
                if (eb != null && !eb.enabled)
                    eb.enabled = true;
            }
            while (HasEffect() || (m_AskWnd != null && m_AskWnd.m_OKFunc == OnQuitBattleOK))
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < m_AdventurerOrders.Length; ++i)
        {
            m_AdventurerOrders[i].m_nOrder = i;
            for (int j = 0; j < m_AdventurerOrders[i].m_Skills.Length; ++j)
            {
                m_AdventurerOrders[i].m_Skills[j].m_nOrder = j;
            }
        }
        GetComponent<UIPanel>().widgetsAreStatic = false;
        UncheckSkillButton();
        int WinCheck = m_BattleAI.GetWinnder();
        // A battle still going brings back the start button under manual speed and restarts
        // OnStart under XAUTO.
        if (WinCheck == 0)
        {
            // 非自動時顯示開始按鈕讓玩家操作
            if(GData.PlayerParams.GetBattleSpeedWord() != "XAUTO")
            {
                for (int i = 0; i < m_Adventurers.Length; ++i)
                {
                    if (!m_Adventurers[i].gameObject.activeSelf)
                    {
                        m_AdventurerOrders[i].m_DeadMark.SetActive(true);
                    }
                }
                m_BattleSpeedBtn.SetActive(false);
                m_Start.SetActive(true);
                oldtime = Time.time;
                oldPos = m_Start.transform.position;
                while (Time.time < oldtime + 0.2f)
                {
                    m_Start.transform.position = oldPos + new Vector3(0, Mathf.Lerp(-108, 0, (Time.time - oldtime) / 0.2f), 0) + new Vector3(0, 0, 60);
                    yield return null;
                }
                m_Start.transform.position = oldPos;
                GData.m_CameraBattle.enabled = true;
                GData.m_CameraForeground.enabled = true;
            }
            else
            {
                m_BattleSpeedBtn.SetActive(true);
                SendMessage("OnStart");
            }

            // 更新新版技能次數
            UpdateComboCount();
            CheckSkillReset();
        }
        // Same loss handling as in OnCosmosStart.
        if (WinCheck == 1)
        {
            AudioClip MusicClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleLose");
            if (MusicClip != null)
            {
                NGUITools.PlaySound(MusicClip);
            }
            if (m_AskWnd != null)
            {
                Destroy(m_AskWnd.gameObject);
            }
            m_bIsWin = false;
            m_MainScreen.m_IsWin = false;
            if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
                || (GData.g_ServerType == GData.SERVERTYPE.CN)
                || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouLoseCN : m_CachedYouLoseCN) as CommonAskWnd));
            }
            else
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouLose : m_CachedYouLose) as CommonAskWnd));
            }
        }
        else if (WinCheck == 2 && m_nRound >= m_PointData.uRound)
        {
            for (int i = 0; i < m_Adventurers.Length; ++i)
            {
                EffectBuff buff = m_Adventurers[i].gameObject.GetComponent<EffectBuff>();
                if (buff != null)
                {
                    buff.m_Ar = BattleAI.BuffResult.Empty;
                    buff.enabled = true;
                }
            }
            while (HasEffect())
            {
                yield return null;
            }
            AudioClip MusicClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleWin");
            if (MusicClip != null)
            {
                NGUITools.PlaySound(MusicClip);
            }
            if (m_AskWnd != null)
            {
                Destroy(m_AskWnd.gameObject);
            }
            m_bIsWin = true;
            m_MainScreen.m_IsWin = true;
            if (m_PointData.id <= 10 && m_PointData.id >= 7)
            {
                m_VestigesData = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(1);
            }
            m_nBattleEnd = 1;
            BattleEdDialogCheck();
            if (!m_TalkMode)
            {
                ShowBattleWin();
            }
        }
        else if (WinCheck == 2 && m_nRound < m_PointData.uRound)
        {
            // Same round change as in OnCosmosStart, also without the 0 order byte.
            bool[] flag = new bool[m_Adventurers.Length];
            for (int i = 0; i < m_Adventurers.Length; ++i)
            {
                flag[i] = m_Adventurers[i].gameObject.activeInHierarchy;
            }
            m_nRound++;
            UISprite roundblack = Instantiate(m_CacheRoundBlack) as UISprite;
            roundblack.gameObject.transform.parent = gameObject.transform;
            roundblack.gameObject.transform.localPosition = new Vector3(830, 180, -5);
            roundblack.gameObject.layer = gameObject.layer;
            oldtime = Time.time;
            oldPos = roundblack.transform.localPosition;
            // 執行此小特效表示換敵人
            while (Time.time < oldtime + 0.5f)
            {
                roundblack.gameObject.transform.localPosition = oldPos + new Vector3(Mathf.Lerp(0, -1660, (Time.time - oldtime) / 0.5f), 0, 0);
                yield return null;
            }
            roundblack.gameObject.transform.localPosition = oldPos + new Vector3(-1660, 0, 0);
            Destroy(roundblack.gameObject);

            // 表示下一波敵人來了
            AudioClip NextMonsterAudio = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleNextMonster");
            if (NextMonsterAudio != null)
            {
                NGUITools.PlaySound(NextMonsterAudio);
            }

            InitRound();
            BattleMeDialogCheck();
            m_Effects.Clear();
            for (int i = 0; i < m_Enemys.Length; ++i)
            {
                if (m_Enemys[i].gameObject.activeInHierarchy)
                {
                    m_Effects.Add(m_Enemys[i].gameObject.AddComponent<EffectReborn>());
                }
            }
            for (int i = 0; i < m_Adventurers.Length; ++i)
            {
                if (m_Adventurers[i].gameObject.activeInHierarchy && !flag[i])
                {
                    m_Effects.Add(m_Adventurers[i].gameObject.AddComponent<EffectReborn>());
                }
                EffectBuff buff = m_Adventurers[i].gameObject.GetComponent<EffectBuff>();
                if (buff != null)
                {
                    buff.m_Ar = BattleAI.BuffResult.Empty;
                    buff.enabled = true;
                }
            }
            while (HasEffect())
            {
                yield return null;
            }
            // Manual speeds show the start button again; under XAUTO the boss round is not started
            // here, and in classic mode WarningDestory sends OnStart instead.
            if (GData.PlayerParams.GetBattleSpeedWord() != "XAUTO")
            {
                m_BattleSpeedBtn.SetActive(false);
                m_Start.SetActive(true);
                // 儲存起始位置
                oldtime = Time.time;
                oldPos = m_Start.transform.position;
                while (Time.time < oldtime + 0.2f)
                {
                    m_Start.transform.position = oldPos + new Vector3(0, Mathf.Lerp(-108, 0, (Time.time - oldtime) / 0.2f), 0) + new Vector3(0, 0, 60);
                    yield return null;
                }
                m_Start.transform.position = oldPos;
                GData.m_CameraBattle.enabled = true;
                GData.m_CameraForeground.enabled = true;
            }
            else
            {
                if (!m_TalkMode)
                {
                    m_BattleSpeedBtn.SetActive(true);
                    if (!m_bIsBoss)
                    {
                        SendMessage("OnStart");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the win window with SendBattleFinish on both buttons. Type 39 uses the territory
    /// version, a still-active third enemy the boss-not-dead version, and anything else the plain
    /// one; CN servers use the CN set.
    /// </summary>
    private void ShowBattleWin()
    {
        if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
            || (GData.g_ServerType == GData.SERVERTYPE.CN)
            || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
        {
            if (m_VestigesData.uType == 39)
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_CachedTerritoryYouWinCN) as CommonAskWnd));
            }
            else if (m_Enemys[2].gameObject.activeSelf)
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_CachedTeamBossBossNoDeadCN) as CommonAskWnd));
            }
            else
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_CachedYouWinCN) as CommonAskWnd));
            }
        }
        else
        {
            m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouWin : m_Enemys[2].gameObject.activeSelf ? m_CachedTeamBossBossNoDead : m_CachedYouWin) as CommonAskWnd));
        }
    }

    /// <summary>
    /// Result window callback that returns false on every path. Type 41 reports only once, guarded
    /// by m_MenuLock, to the team boss control's BattleOver. Other battles do nothing while a
    /// network request is loading, then post m_Orders with this window and close the battle view.
    /// Both paths reset Time.timeScale to 1 so the battle speed doesn't carry over.
    /// </summary>
    private bool SendBattleFinish()
    {
        if (m_VestigesData != null && m_VestigesData.uType == 41)
        {
            if (m_MenuLock)
            {
                return false;
            }
            m_MenuLock = true;
            Time.timeScale = 1;
            if (m_MainScreen.m_VestigesWndControll != null)
            {
                if (m_MainScreen.m_VestigesWndControll.m_GuildVestigesControl != null)
                {
                    if (m_MainScreen.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl != null)
                    {
                        m_MainScreen.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.BattleOver();
                    }
                }
            }
        }
        else
        {
            NetworkTask task = GData.GetTask(TaskType.NetworkTask) as NetworkTask;
            if (task != null)
            {
                if (task.m_NowLoading != null)
                {
                    return false;
                }
            }
            NetworkTask.PostPacket(new C2M_BattleResult() { cOrders = m_Orders.ToArray(), bCosmosMode = m_bCosmosMode }, this);
            Time.timeScale = 1;
            if (m_MainScreen.m_VestigesWndControll != null)
            {
                m_MainScreen.m_VestigesWndControll.BattleClose();
            }
        }
        return false;
    }

    /// <summary>
    /// Calls BattleOpen, the counterpart of the BattleClose issued by SendBattleFinish.
    /// </summary>
    private void OnTimeout()
    {
        if (m_MainScreen.m_VestigesWndControll != null)
        {
            m_MainScreen.m_VestigesWndControll.BattleOpen();
        }
    }

    /// <summary>
    /// Speed button: steps the saved index through 0 to the limit and wraps to 0, e.g. a limit of 2
    /// goes 0, 1, 2, 0, then applies time scale and sprites as Start does. With a limit of 0 or
    /// less it shows the speed tip for 2 seconds, unless it is already showing.
    /// </summary>
    private void SetBattleSpeed()
    {
        int speedpos = PlayerPrefs.GetInt("BattleSpeed", 0);
        int maxspeed = GData.PlayerParams.GetBattleSpeedLimit();
        if (maxspeed > 0)
        {
            if (speedpos < maxspeed)
            {
                speedpos++;
            }
            else
            {
                speedpos = 0;
            }
            PlayerPrefs.SetInt("BattleSpeed", speedpos);
            Time.timeScale = GData.PlayerParams.GetBattleSpeed();
            m_BattleSpeed.spriteName = GData.PlayerParams.GetBattleSpeedWord();
            m_BattleSpeed.MakePixelPerfect();

            if (m_bCosmosMode)
            {
                switch (m_BattleSpeed.spriteName)
                {
                    case "X1":
                        m_BattleSpeedFrame.spriteName = "speed1";
                        break;
                    case "X2":
                        m_BattleSpeedFrame.spriteName = "speed2";
                        break;
                    case "X3":
                        m_BattleSpeedFrame.spriteName = "speed3";
                        break;
                    case "XAUTO_CN":
                    case "XAUTO":
                        m_BattleSpeedFrame.spriteName = "speed3";
                        break;
                    default:
                        m_BattleSpeedFrame.spriteName = "speed1";
                        break;
                }
            }
        }
        else if (!m_BattleSpeedTip.gameObject.activeSelf)
        {
            m_BattleSpeedTip.gameObject.SetActive(true);
            StartCoroutine(TipOff(2f));
        }
    }

    /// <summary>
    /// Only in the GUILD_BATTLE scene: sets m_bIsTeamBossBack so OnDisable skips the battle end
    /// music, then passes control to the team boss control.
    /// </summary>
    private void TeamBossBack()
    {
        if (m_MainScreen.m_VestigesWndControll != null)
        {
            if (m_MainScreen.m_VestigesWndControll.m_NowScene == VestigesWndControll.Scene.GUILD_BATTLE)
            {
                m_bIsTeamBossBack = true;
                if (m_MainScreen.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl != null)
                {
                    m_MainScreen.m_VestigesWndControll.m_GuildVestigesControl.m_TeamBossControl.TeamBossBack();
                }
            }
        }
    }

    /// <summary>
    /// Waits in scaled time, so a faster battle speed hides the tip sooner.
    /// </summary>
    private IEnumerator TipOff(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_BattleSpeedTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tap on the territory title: stops the named timer and hides the title at once.
    /// </summary>
    private void TouchTerritoryEffect()
    {
        StopCoroutine("TerritoryEffect");
        m_TerritoryTitle.SetActive(false);
    }

    /// <summary>
    /// Hides the territory title after fDelayTime seconds, 2 when started from Start.
    /// </summary>
    private IEnumerator TerritoryEffect(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_TerritoryTitle.SetActive(false);
    }

    #region 選單

    /// <summary>
    /// Opens the settings menu and checks one box of each pair from PlayerPrefs; any value other
    /// than "ON" checks the Off box.
    /// </summary>
    private void MenuOn()
    {
        m_NowScene = Scene.MENU;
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
        m_Menu.SetActive(true);
    }

    private void MenuOff()
    {
        m_NowScene = Scene.MAIN;
        m_Menu.SetActive(false);
    }

    /// <summary>
    /// Leave button; goes through the same confirmation as the back key.
    /// </summary>
    private void LeaveBattle()
    {
        OnMenuSelection(string.Empty);
    }

    /// <summary>
    /// Quit request. Battles with vestiges data of a type other than 41 open one yes/no prompt
    /// (string 202) whose yes runs OnQuitBattleOK, and a request while any ask window is open is
    /// ignored. Type 41 or missing vestiges data goes to TeamBossBack; the argument is not used.
    /// </summary>
    public void OnMenuSelection(string p)
    {
        if (m_VestigesData != null && m_VestigesData.uType != 41)
        {
            if (m_AskWnd == null)
            {
                m_AskWnd = CommonAskWnd.CreateCommonYesNoWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(202).pString, OnQuitBattleOK, null);
            }
        }
        else
        {
            TeamBossBack();
        }
    }

    /// <summary>
    /// Confirms quitting: if the final round is already won, the win window opens, otherwise the
    /// lose window. Returns true after replacing the prompt.
    /// </summary>
    private bool OnQuitBattleOK()
    {
        m_Menu.SetActive(false);
        if (m_AskWnd != null)
        {
            Destroy(m_AskWnd.gameObject);
        }
        if (m_BattleAI.GetWinnder() == 2 && m_nRound >= m_PointData.uRound)
        {
            AudioClip MusicClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleWin");
            if (MusicClip != null)
            {
                NGUITools.PlaySound(MusicClip);
            }
            m_bIsWin = true;
            m_MainScreen.m_IsWin = true;
            if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
                || (GData.g_ServerType == GData.SERVERTYPE.CN)
                || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouWinCN : m_CachedYouWinCN) as CommonAskWnd));
            }
            else
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouWin : m_CachedYouWin) as CommonAskWnd));
            }
        }
        else
        {
            AudioClip MusicClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleLose");
            if (MusicClip != null)
            {
                NGUITools.PlaySound(MusicClip);
            }
            m_bIsWin = false;
            m_MainScreen.m_IsWin = false;
            if ((GData.g_ServerType == GData.SERVERTYPE.CN_TEST)
                || (GData.g_ServerType == GData.SERVERTYPE.CN)
                || ((GData.g_ServerType == GData.SERVERTYPE.LOCAL) && (GData.g_SettingType == GData.SettingType.LOCAL_CN)))
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouLoseCN : m_CachedYouLoseCN) as CommonAskWnd));
            }
            else
            {
                m_AskWnd = CommonAskWnd.CreateCommonAskWnd(string.Empty, string.Empty, SendBattleFinish, SendBattleFinish, (Instantiate(m_VestigesData.uType == 39 ? m_CachedTerritoryYouLose : m_CachedYouLose) as CommonAskWnd));
            }
            // A quit counts as a loss, so the last slots + 1 bytes, one packed classic order (4
            // bytes for three slots), are dropped from m_Orders when that many are present.
            if (m_Orders.Count >= m_AdventurerOrders.Length + 1)
            {
                m_Orders.RemoveRange(m_Orders.Count - m_AdventurerOrders.Length - 1, m_AdventurerOrders.Length + 1);
            }
        }
        // Stops any running turn or timer so the battle doesn't continue under the result window.
        StopAllCoroutines();
        return true;
    }

    /// <summary>
    /// Saves the preference and sets the volume of the second AudioSource on the main game object,
    /// 0.7 here and 0 in BGMusicOff; that object needs at least two AudioSources.
    /// </summary>
    private void BGMusicOn()
    {
        PlayerPrefs.SetString("BGMusic", "ON");
        AudioSource PlayMusic = null;
        PlayMusic = GData.gameMainObject.GetComponents<AudioSource>()[1];
        if(PlayMusic != null)
        {
            PlayMusic.volume = 0.7f;
        }
    }

    private void BGMusicOff()
    {
        PlayerPrefs.SetString("BGMusic", "OFF");
        AudioSource PlayMusic = null;
        PlayMusic = GData.gameMainObject.GetComponents<AudioSource>()[1];
        if (PlayMusic != null)
        {
            PlayMusic.volume = 0.0f;
        }
    }
    /// <summary>
    /// Only saved; CreateAttackResult and CreateHurtResult read it when queuing sounds, so it
    /// applies from the next step.
    /// </summary>
    private void EffectMusicOn()
    {
        PlayerPrefs.SetString("EffectMusic", "ON");
    }
    private void EffectMusicOff()
    {
        PlayerPrefs.SetString("EffectMusic", "OFF");
    }

    /// <summary>
    /// Only saved here; MenuOn reads it back to set the boxes.
    /// </summary>
    private void SkillDetailOn()
    {
        PlayerPrefs.SetString("SkillDetail", "ON");
    }

    private void SkillDetailOff()
    {
        PlayerPrefs.SetString("SkillDetail", "OFF");
    }

    #endregion

    #region 故事事件

    public GameObject m_AwardTip;//取得彩蛋後跳出來的框框
    public GameObject m_TalkWnd;
    public GameObject m_BlackMark;
    /// <summary>
    /// MAIN, MENU or STORY; TouchBack and DialogInner branch on it.
    /// </summary>
    public Scene m_NowScene = Scene.MAIN;
    /// <summary>
    /// Story id of the open dialog, checked against the player's story list when the dialog closes.
    /// </summary>
    private uint m_uStoryID = 0;
    /// <summary>
    /// Index of the next line in m_DialogDataList; reset to 0 when the dialog closes.
    /// </summary>
    private int m_nDialgoCount = 0;
    /// <summary>
    /// Portraits by speaker name, created on first line and destroyed with their wrapper panels at
    /// close.
    /// </summary>
    private Dictionary<string, GameObject> m_DialogCharacterList = new Dictionary<string, GameObject>();
    private List<_SDIALOGDATA_> m_DialogDataList = null;
    public UILabel m_Caller;
    public UILabel m_Content;
    public AwardTipSet m_AwardTipSet;

    /// <summary>
    /// uMeDialog holds (round, story) pairs, and each pair for the current round opens its story
    /// unless the player's list for that story's type has it. With m_cServant 1, ids up to 10000
    /// are shifted by 4000, e.g. 120 becomes 4120. Nothing opens while the player's story list is
    /// empty.
    /// </summary>
    private void BattleMeDialogCheck()
    {
        _STORYDATA_ data = null;
        uint story = 0;
        if (m_PointData != null)
        {
            if (m_PointData.uMeDialog.Length > 0)
            {
                for (int i = 0; i < m_PointData.uMeDialog.Length; i += 2)//2個一組
                {
                    story = 0;
                    if (m_nRound == m_PointData.uMeDialog[i])
                    {
                        if (GData.PlayerParams.m_cServant == 1)//女版
                        {
                            if (m_PointData.uMeDialog[i + 1] < 10000 + 1)//原始是1~10000有
                            {
                                story = m_PointData.uMeDialog[i + 1] + 4000;
                            }
                            else
                            {
                                story = m_PointData.uMeDialog[i + 1];
                            }
                        }
                        else
                        {
                            story = m_PointData.uMeDialog[i + 1];
                        }
                        data = _GAMEDATA_<uint, _STORYDATA_>.GetData(story);
                        if (data != null)
                        {
                            if (GData.PlayerParams.m_StoryList.Count > 0)
                            {
                                if (!GData.PlayerParams.m_StoryList[data.cType].Contains(data.id))
                                {
                                    StoryDialog(data.uDialog, data.id);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same lookup for the single uEdDialog id, called when the final round is won; 0 means no
    /// ending dialog.
    /// </summary>
    private void BattleEdDialogCheck()
    {
        _STORYDATA_ data = null;
        if (m_PointData != null)
        {
            if (m_PointData.uEdDialog > 0)
            {
                uint story = 0;
                if (m_PointData.uEdDialog < 10000 + 1)//原始是1~10000有
                {
                    if (GData.PlayerParams.m_cServant == 1)//女版
                    {
                        story = m_PointData.uEdDialog + 4000;
                    }
                    else
                    {
                        story = m_PointData.uEdDialog;
                    }
                }
                else
                {
                    story = m_PointData.uEdDialog;
                }
                data = _GAMEDATA_<uint, _STORYDATA_>.GetData(story);
                if (data != null)
                {
                    if (GData.PlayerParams.m_StoryList.Count > 0)
                    {
                        if (!GData.PlayerParams.m_StoryList[data.cType].Contains(data.id))
                        {
                            StoryDialog(data.uDialog, data.id);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Opens a dialog group that has data: switches to STORY, shows the black mask and the first
    /// line, and sets m_TalkMode, which holds back automatic turns and the win window.
    /// </summary>
    public void StoryDialog(uint uDialogGroup, uint uStoryID)
    {
        if ((m_DialogDataList = _SDIALOGDATA_.GetDialog(uDialogGroup)) != null)
        {
            m_NowScene = Scene.STORY;//教學對話接觸控制變換
            m_BlackMark.SetActive(true);
            m_uStoryID = uStoryID;
            DialogInner();
            m_TalkWnd.SetActive(true);
            m_TalkMode = true;
        }
    }

    /// <summary>
    /// Shows the next line, or closes the dialog after the last. A portrait is in front when its z
    /// is below -100: the speaker moves 100 forward and others move 100 back. Lines without an
    /// atlas send everyone back. New speakers get a portrait from the Adventurer prefab that slides
    /// in over m_fMoveSpeed seconds.
    /// </summary>
    private void DialogInner()
    {
        if (m_NowScene == Scene.STORY)
        {
            GameObject Adventurer = null;
            UISprite MyHead = null;
            if (m_nDialgoCount < m_DialogDataList.Count)
            {
                _SDIALOGDATA_ data = m_DialogDataList[m_nDialgoCount];
                if (data.pAtlas == string.Empty)
                {
                    // The caller name "user" is replaced by the player's name.
                    if (data.pCaller == "user")
                    {
                        m_Caller.text = GData.PlayerParams.m_pName;
                    }
                    else
                    {
                        m_Caller.text = data.pCaller;
                    }
                    if (m_DialogCharacterList.Count != 0)
                    {
                        foreach (GameObject arrarObjt in m_DialogCharacterList.Values)
                        {
                            if (arrarObjt.transform.localPosition.z < -100)
                            {
                                arrarObjt.transform.localPosition = arrarObjt.transform.localPosition + new Vector3(0, 0, 100);
                            }
                        }
                    }
                }
                else
                {
                    m_Caller.text = data.pCaller;
                    if (m_DialogCharacterList.TryGetValue(m_Caller.text, out Adventurer))
                    {
                        MyHead = Adventurer.GetComponent<UISprite>();
                        MyHead.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
                        // The full-body sprites maid1, maid2, witch1 and witch2 keep their sprite;
                        // other speakers use head1 or head2 chosen by cShy.
                        if (data.pSprite != "maid1" && data.pSprite != "maid2" && data.pSprite != "witch1" && data.pSprite != "witch2")
                        {
                            if (data.cShy == 0)
                            {
                                MyHead.spriteName = data.pSprite + "head1";//沒害羞
                            }
                            else
                            {
                                MyHead.spriteName = data.pSprite + "head2";//害羞
                            }
                            MyHead.MakePixelPerfect();
                        }
                        if (Adventurer.transform.localPosition.z > -100)
                        {
                            Adventurer.SetActive(true);
                            Adventurer.transform.localPosition = Adventurer.transform.localPosition + new Vector3(0, 0, -100);
                        }
                        foreach (string Name in m_DialogCharacterList.Keys)
                        {
                            if (Name != m_Caller.text)
                            {
                                if (m_DialogCharacterList[Name].transform.localPosition.z < -100)
                                {
                                    m_DialogCharacterList[Name].transform.localPosition = m_DialogCharacterList[Name].transform.localPosition + new Vector3(0, 0, 100);
                                }
                                // Another portrait at the speaker's x is hidden so two don't
                                // overlap.
                                if (m_DialogCharacterList[Name].transform.localPosition.x == Adventurer.transform.localPosition.x)
                                {
                                    m_DialogCharacterList[Name].SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        Adventurer = Instantiate(Resources.Load("THSGUIEx/MaidWnd/Adventurer")) as GameObject;
                        Adventurer.transform.parent = gameObject.transform;
                        // cTpos 1 places the new portrait at x 650 and other values at -650;
                        // cHorizontal 1 gives it a y rotation.
                        if (data.cTpos == 1)
                        {
                            Adventurer.transform.localPosition = new Vector3(650, -260, -150);
                        }
                        else
                        {
                            Adventurer.transform.localPosition = new Vector3(-650, -260, -150);
                        }
                        if (data.cHorizontal == 1)
                        {
                            Adventurer.transform.rotation = new Quaternion(0, 180, 0, 0);
                        }
                        // The portrait is moved under a new GameObject carrying its own UIPanel, a
                        // child of this window, and closing the dialog destroys that wrapper.
                        Adventurer.transform.parent = new GameObject().AddComponent<UIPanel>().transform;
                        Adventurer.transform.parent.parent = gameObject.transform;
                        Adventurer.layer = m_TalkWnd.gameObject.layer;
                        Adventurer.transform.parent.gameObject.layer = m_TalkWnd.gameObject.layer;
                        MyHead = Adventurer.GetComponent<UISprite>();
                        MyHead.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
                        if (data.pSprite == "maid1" || data.pSprite == "maid2" || data.pSprite == "witch1" || data.pSprite == "witch2")
                        {
                            Adventurer.transform.localPosition = new Vector3(Adventurer.transform.localPosition.x, -530, Adventurer.transform.localPosition.z);
                            MyHead.spriteName = data.pSprite;
                        }
                        else
                        {
                            if (data.cShy == 0)
                            {
                                MyHead.spriteName = data.pSprite + "head1";//沒害羞
                            }
                            else
                            {
                                MyHead.spriteName = data.pSprite + "head2";//害羞
                            }
                        }
                        MyHead.MakePixelPerfect();
                        // cTpos 0 slides from x -650 to 0, cTpos 1 from -650 to -160 and other
                        // values from 650 to 160. In the last two cases, front portraits at the
                        // target x are hidden and all front ones are pushed back.
                        if (data.cTpos == 0)//過來時的方向
                        {
                            StartCoroutine(DialogLeftInto(Adventurer, new Vector3(0f, Adventurer.transform.localPosition.y, Adventurer.transform.localPosition.z), new Vector3(-650f, 0f, 0f)));
                        }
                        else
                        {
                            Vector3 YReposition, TempMoveDis;
                            if (data.cTpos == 1)
                            {
                                YReposition = new Vector3(-160, Adventurer.transform.localPosition.y, Adventurer.transform.localPosition.z);
                                TempMoveDis = new Vector3(-490f, 0f, 0f);
                            }
                            else
                            {
                                YReposition = new Vector3(160, Adventurer.transform.localPosition.y, Adventurer.transform.localPosition.z);
                                TempMoveDis = new Vector3(490f, 0f, 0f);
                            }
                            if (data.cTpos == 1)
                            {
                                StartCoroutine(DialogLeftInto(Adventurer, YReposition, TempMoveDis));
                            }
                            else
                            {
                                StartCoroutine(DialogRightInto(Adventurer, YReposition, TempMoveDis));
                            }
                            foreach (GameObject arrarObjt in m_DialogCharacterList.Values)
                            {
                                if (arrarObjt.transform.localPosition.z < -100)
                                {
                                    if (arrarObjt.transform.localPosition.x == YReposition.x)
                                    {
                                        arrarObjt.SetActive(false);
                                    }
                                    arrarObjt.transform.localPosition = arrarObjt.transform.localPosition + new Vector3(0, 0, 100);
                                }
                            }
                        }
                        m_DialogCharacterList.Add(m_Caller.text, Adventurer);
                    }
                }
                m_Content.text = data.pContent;
                m_nDialgoCount++;
            }
            else
            {
                // Closing clears the lines and portraits. A story already in the player's list
                // drops the mask and then either shows the pending win window or, under XAUTO,
                // resumes with OnStart. Otherwise C2M_SaveStory is posted and the mask stays up.
                m_DialogDataList.Clear();
                m_nDialgoCount = 0;
                m_TalkWnd.SetActive(false);
                m_TalkMode = false;
                foreach (GameObject Arrar in m_DialogCharacterList.Values)
                {
                    Destroy(Arrar.transform.parent.gameObject);
                }
                m_DialogCharacterList.Clear();
                bool Sent = true;
                _STORYDATA_ data = _GAMEDATA_<uint, _STORYDATA_>.GetData(m_uStoryID);//檢查是否寄給server過
                if (data != null)
                {
                    if (GData.PlayerParams.m_StoryList[data.cType].Contains(m_uStoryID))
                    {
                        Sent = false;
                    }
                    if (Sent)
                    {
                        NetworkTask.PostPacket(new C2M_SaveStory() { uStoryID = m_uStoryID, bIsInBattle = true });//送去給server儲存
                    }
                    else
                    {
                        m_BlackMark.SetActive(false);
                        if (m_nBattleEnd == 1 && m_nRound >= m_PointData.uRound)
                        {
                            ShowBattleWin();
                        }
                        else if (GData.PlayerParams.GetBattleSpeedWord() == "XAUTO")
                        {
                            m_BattleSpeedBtn.SetActive(true);
                            SendMessage("OnStart");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skip button: closes the dialog at once with the same end handling as DialogInner's final
    /// step.
    /// </summary>
    private void DialogSkip()
    {
        m_DialogDataList.Clear();
        m_nDialgoCount = 0;
        m_TalkWnd.SetActive(false);
        m_TalkMode = false;
        foreach (GameObject Arrar in m_DialogCharacterList.Values)
        {
            Destroy(Arrar.transform.parent.gameObject);
        }
        m_DialogCharacterList.Clear();
        bool Sent = true;
        _STORYDATA_ data = _GAMEDATA_<uint, _STORYDATA_>.GetData(m_uStoryID);//檢查是否寄給server過
        if (data != null)
        {
            if (GData.PlayerParams.m_StoryList[data.cType].Contains(m_uStoryID))
            {
                Sent = false;
            }
            if (Sent)
            {
                NetworkTask.PostPacket(new C2M_SaveStory() { uStoryID = m_uStoryID, bIsInBattle = true });//送去給server儲存
            }
            else
            {
                m_BlackMark.SetActive(false);
                if (m_nBattleEnd == 1 && m_nRound >= m_PointData.uRound)
                {
                    ShowBattleWin();
                }
                else if (GData.PlayerParams.GetBattleSpeedWord() == "XAUTO")
                {
                    m_BattleSpeedBtn.SetActive(true);
                    SendMessage("OnStart");
                }
            }
        }
    }
    /// <summary>
    /// Shows the award tip for the saved story in BATTLE mode and gives it this window.
    /// </summary>
    public void SaveStory(uint uStoryID)
    {
        m_AwardTipSet.m_BattleWnd = this;
        m_AwardTipSet.StoryGet(uStoryID);
        m_AwardTipSet.m_NowScene = AwardTipSet.Scene.BATTLE;
        m_AwardTipSet.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the tip. When the final round was won it shows the win window and clears m_nBattleEnd,
    /// so this path shows it only once.
    /// </summary>
    public void AwardTipSetClose()
    {
        m_AwardTipSet.gameObject.SetActive(false);
        if (m_nBattleEnd == 1 && m_nRound >= m_PointData.uRound)
        {
            ShowBattleWin();
            m_nBattleEnd = 0;
        }
    }

    /// <summary>
    /// Moves linearly from StartPos + MoveDis to StartPos over m_fMoveSpeed seconds, then snaps to
    /// StartPos; with 0.3 s, at 0.15 s half of MoveDis remains.
    /// </summary>
    IEnumerator DialogRightInto(GameObject Adventurer, Vector3 StartPos, Vector3 MoveDis)
    {
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }
        Adventurer.transform.localPosition = StartPos;
    }
    /// <summary>
    /// Same motion as DialogRightInto; DialogInner chooses between them by cTpos.
    /// </summary>
    IEnumerator DialogLeftInto(GameObject Adventurer, Vector3 StartPos, Vector3 MoveDis)
    {
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1.0f - fFactor);
            yield return new WaitForEndOfFrame();
        }
        Adventurer.transform.localPosition = StartPos;
    }
    #endregion
}
