/*
 * Drives the shop's main menu. The title and menu entries slide in and out through staggered
 * coroutines. The menu opens the energy-refill and adventurer-slot dialogs itself and hands other
 * entries to sub-controllers for point purchase, the three draw screens and crystal exchange.
 * m_NowSence records which part is active, and ChangeScene and TouchBack route navigation and back
 * presses through it. m_MenuLock blocks repeated leaves and purchase requests until an animation
 * ends, a dialog closes or a three-second timer runs out. Purchases are posted as network packets,
 * and public handlers such as OpenFenceExpandSuccess and DrawResult apply the replies to
 * GData.PlayerParams and the labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;

/// <summary>
/// Expects to sit under the main screen object, because Start reads MainScreenControll from
/// transform.parent and passes it to every sub-controller.
/// </summary>
public class ShopWndControll : MonoBehaviour
{
    public GameObject m_TitleObj;       //标题;

    public GameObject m_MenuObj;        //选单根节点;

    public GameObject m_ScrollObj;      //滑动区域根节点;

    /// <summary>
    /// The four energy objects are hidden by Init, shown by OpenEnergyResume and the tip and
    /// success handlers, and hidden again through CloseEnergyResume.
    /// </summary>
    public GameObject m_EnergyResumeMark;

    public GameObject m_EnergyResume;

    public GameObject m_EnergyResumeTip;

    public GameObject m_EnergyResumeSuccess;

    /// <summary>
    /// The four fence objects follow the same pattern as the energy ones: Init hides them,
    /// OpenFenceExpand shows the dialog, and CloseFenceExpand hides it.
    /// </summary>
    public GameObject m_FenceExpandMark;

    public GameObject m_FenceExpand;

    public GameObject m_FenceExpandTip;

    public GameObject m_FenceExpandSuccess;

    /// <summary>
    /// These are shared tip panels. Their close handlers use m_NowSence and the active dialog to
    /// decide which screen to return to.
    /// </summary>
    public GameObject m_PointNotEnough;

    public GameObject m_ReputationNotEnough;

    public GameObject m_AdventurerFull;

    /// <summary>
    /// Weekday-dependent badges set in StartOpen.
    /// </summary>
    public GameObject m_RateUp;

    public GameObject m_HighRateUp;

    /// <summary>
    /// Shows the current adventurer limit through string entry 338. It is refreshed when the dialog
    /// opens and after a successful expansion.
    /// </summary>
    public UILabel m_FenceNumber;

    /// <summary>
    /// Each of these draw labels is filled on entering its draw screen with how many draws the
    /// player can afford.
    /// </summary>
    public UILabel m_ReputationDraw;

    public UILabel m_PointDraw;

    public UILabel m_HighPointDraw;

    public UILabel m_EnergyResumeMsg;

    public UILabel m_FenceExpandMsg;

    public UILabel m_AdventurerLimitMsg;

    /// <summary>
    /// Menu entries in display order. Start toggles the first three by platform flags, so at least
    /// three must be assigned. Every entry is expected to rest at local x 0, because MenuOpen and
    /// MenuLeave rebuild positions from x 0.
    /// </summary>
    public List<GameObject> m_MenuList = new List<GameObject>();

    GameObject m_TSParent;                                  //父节点;

    /// <summary>
    /// The world position where the title rests. Init captures it before pushing the title 370
    /// units left, and both title animations move relative to it.
    /// </summary>
    Vector3 m_TitleStartPos;

    /// <summary>
    /// Example: with 0.05 and five entries, entry 4 starts sliding 0.2 s after entry 0 on open. On
    /// leave the order is reversed.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;                  //菜单滑出的间隔;

    /// <summary>
    /// Used as the duration in seconds of every slide, not as a speed: each animation runs until
    /// 0.1 s have passed.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;                       //菜单滑出速度;

    /// <summary>
    /// Lets Update do its one-time hiding and panel setup on the first frame only.
    /// </summary>
    bool m_bStartOpen = false;                              //是否开启;

    public MainScreenControll m_MainScreenControll;         //主选单控制;

    public BuyPointControll m_BuyPointControll;             //购买祝福点控制;

    public DrawControll m_PointDrawControll;                //祝福点扭蛋;

    public DrawControll m_ReputationDrawControll;           //名声扭蛋;

    public DrawControll m_HighPointDrawControll;            //高级点数扭蛋;

    public CrystalChangeControll m_CrystalChangeControll;   //殒晶交换;

    /// <summary>
    /// Set by EndLeave and by sending a purchase. It is cleared by TitleLeave, the dialog close
    /// handlers, TouchTip and UnLock. While it is set, EndLeave and both purchase confirmations
    /// return at once.
    /// </summary>
    bool m_MenuLock = false;

    /// <summary>
    /// Set from outside before the menu opens. A value of 1 continues to OpenBuyPoint and 2 to
    /// OpenCrystalChange once the last entry finishes sliding in, but only while the main screen's
    /// TransparentMark is active. It is then reset to 0.
    /// </summary>
    public int nNextAction = 0;

    /// <summary>
    /// Toggles the first three entries before the open animation starts, then wires the main-screen
    /// controller into each sub-controller. Assigning it after StartOpen is still in time, because
    /// MenuOpen yields before it reads m_MainScreenControll.
    /// </summary>
    void Start()
    {
        if (GData.g_bGooglePlay == true)
        {
            m_MenuList[0].SetActive(true);
        }
        else
        {
            m_MenuList[0].SetActive(false);
        }

        if (GData.g_bMyCard == true)
        {
            m_MenuList[1].SetActive(true);
        }
        else
        {
            m_MenuList[1].SetActive(false);
        }

        // Entry 2 is hidden on the JP servers and on a local server with the LOCAL_JP_COSMOS
        // setting.
        if ((GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS) ||
            GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            m_MenuList[2].SetActive(false);
        }
        else
        {
            m_MenuList[2].SetActive(true);
        }

        Init();
        StartOpen();

        m_TSParent = transform.parent.gameObject;
        m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();
        m_BuyPointControll.m_MainScreenControll = m_MainScreenControll;
        m_PointDrawControll.m_MainScreenControll = m_MainScreenControll;
        m_ReputationDrawControll.m_MainScreenControll = m_MainScreenControll;
        m_CrystalChangeControll.m_MainScreenControll = m_MainScreenControll;
        m_HighPointDrawControll.m_MainScreenControll = m_MainScreenControll;
    }

    /// <summary>
    /// On the first frame after Start, moves every entry 670 units left so each stays off screen
    /// until its staggered MenuOpen begins. An entry already at x -670 is left alone so it is not
    /// pushed twice.
    /// </summary>
    void Update()
    {
        if (m_bStartOpen == false)       //第一次开启隐藏部分选单;
        {
            m_bStartOpen = true;

            foreach (GameObject obj in m_MenuList)
            {
                if (obj.transform.localPosition.x != -670f)
                {
                    obj.transform.localPosition = obj.transform.localPosition + new Vector3(-670, 0, 0);
                }
            }

            // With more than five entries, the panel shifts 10 units left and clips to 650 by 650.
            // Otherwise the clip is 650 wide and 670 tall. The count includes entries that Start
            // deactivated.
            if (m_MenuList.Count > 5)
            {
                m_MenuObj.transform.localPosition = new Vector3(-10f, 209f, -1f);
                m_MenuObj.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 650f, 650f); 
            }
            else
            {
                m_MenuObj.transform.localPosition = new Vector3(0f, 209f, -1f);
                m_MenuObj.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 650f, 670f);
            }
        }
    }

    /// <summary>
    /// Raises the global unload flag whenever the shop object is destroyed, including by the
    /// Destroy in TitleLeave.
    /// </summary>
    void OnDestroy()
    {
        GData.g_NeedUnload = true;
    }

    /// <summary>
    /// Leaves toward pNextWnd from whichever part of the shop is showing. The main menu slides out
    /// directly, the two inline dialogs close first and then slide out, and sub-screens delegate to
    /// their own controller. TIP and unknown values do nothing, so navigation is ignored while a
    /// tip is up.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowSence)
        {
            case Scene.MAINMENU:
                EndLeave(pNextWnd);
                break;

            case Scene.BUYPOINT:
                m_BuyPointControll.ChangeSence(pNextWnd);
                break;
                
            case Scene.POINTEGG:
                m_PointDrawControll.ChangeScene(pNextWnd);
                break;

            case Scene.REPUTATIONEGG:
                m_ReputationDrawControll.ChangeScene(pNextWnd);
                break;

            case Scene.FENCEEXPAND:
                CloseFenceExpand();
                EndLeave(pNextWnd);
                break;

            case Scene.ENERGYRESUME:
                CloseEnergyResume();
                EndLeave(pNextWnd);
                break;

            case Scene.CRYSTALCHANGE:
                m_CrystalChangeControll.ChangeSence(pNextWnd);
                break;

            case Scene.HIGHPOINTEGG:
                m_HighPointDrawControll.ChangeScene(pNextWnd);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// At the main menu, the back press asks the main screen to quit the app. The inline dialogs
    /// close, sub-screens handle it themselves, and a TIP state ignores it.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowSence)
        {
            case Scene.MAINMENU:
                m_MainScreenControll.AppQuit();
                break;

            case Scene.BUYPOINT:
                m_BuyPointControll.TouchBack();
                break;

            case Scene.POINTEGG:
                m_PointDrawControll.TouchBack();
                break;

            case Scene.REPUTATIONEGG:
                m_ReputationDrawControll.TouchBack();
                break;

            case Scene.FENCEEXPAND:
                CloseFenceExpand();
                break;

            case Scene.ENERGYRESUME:
                CloseEnergyResume();
                break;

            case Scene.CRYSTALCHANGE:
                m_CrystalChangeControll.TouchBack();
                break;

            case Scene.HIGHPOINTEGG:
                m_HighPointDrawControll.TouchBack();
                break;

            default:
                break;
        }
    }

    //==============================================================================

    public Scene m_NowSence;

    /// <summary>
    /// TIP marks an open tip or success panel. ChangeScene and TouchBack have no case for it, and
    /// the tip close handlers test for it to find which dialog to close.
    /// </summary>
    public enum Scene
    { 
        MAINMENU,
        BUYPOINT,
        POINTEGG,
        REPUTATIONEGG,
        ENERGYRESUME,
        FENCEEXPAND,
        TIP,
        CRYSTALCHANGE,
        HIGHPOINTEGG,
    }

    //==============================================================================

    private void Init()
    {
       // Captures the title's resting position, then parks the title 370 units left so TitleOpen
       // can slide it back. Every dialog and tip panel starts hidden.
       m_TitleStartPos = 
        m_TitleObj.transform.position;

        m_TitleObj.transform.position
          = m_TitleObj.transform.position
          + new Vector3(-370, 0, 0);

        m_EnergyResumeMark.SetActive(false);

        m_EnergyResume.SetActive(false);

        m_EnergyResumeTip.SetActive(false);

        m_EnergyResumeSuccess.SetActive(false);

        m_FenceExpandMark.SetActive(false);

        m_FenceExpand.SetActive(false);

        m_FenceExpandTip.SetActive(false);

        m_FenceExpandSuccess.SetActive(false);

        m_PointNotEnough.SetActive(false);

        m_ReputationNotEnough.SetActive(false);

        m_AdventurerFull.SetActive(false);
    }

    private static Dictionary<string, int> rc;

    /// <summary>
    /// Shows the menu roots, returns to MAINMENU, sets the rate badges and starts the title and
    /// staggered menu slides. It is public and is also called from Start.
    /// </summary>
    public void StartOpen()
    {
        m_TitleObj.SetActive(true);

        m_MenuObj.SetActive(true);

        m_ScrollObj.SetActive(true);

        m_NowSence = Scene.MAINMENU;

        // JP servers always show only the high-rate badge. Other servers choose by local weekday:
        // Saturday and Sunday show the high-rate badge, and Monday to Friday show the regular one.
        // The range test works because DayOfWeek runs from Sunday = 0 to Saturday = 6.
        if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
        {
            m_RateUp.SetActive(false);

            m_HighRateUp.SetActive(true);
        }
        else
        {
            if (System.DateTime.Now.DayOfWeek == System.DayOfWeek.Saturday ||
                System.DateTime.Now.DayOfWeek == System.DayOfWeek.Sunday)
            {
                m_HighRateUp.SetActive(true);

            }
            else
            {
                m_HighRateUp.SetActive(false);
            }

            if (System.DateTime.Now.DayOfWeek >= System.DayOfWeek.Monday &&
            System.DateTime.Now.DayOfWeek <= System.DayOfWeek.Friday)
            {
                m_RateUp.SetActive(true);
            }
            else
            {
                m_RateUp.SetActive(false);
            }
        }

        StartCoroutine(TitleOpen());

        // Entry i waits m_fMoveTimeDelta * i, so entries slide in top to bottom.
        for (int i = 0; i < m_MenuList.Count; ++i)
        {
            StartCoroutine(MenuOpen(i, m_fMoveTimeDelta * i));
        }
    }

    /// <summary>
    /// Starts the leave slide only once, because the lock makes later calls return until TitleLeave
    /// clears it. The delays run in reverse, so the last entry leaves first. With five entries and
    /// 0.05, entry 0 waits 0.2 s, and its MenuLeave then starts TitleLeave, which opens pNextWnd.
    /// </summary>
    void EndLeave(string pNextWnd)
    {
        if (m_MenuLock == true)
            return;

        m_MenuLock = true;

        for (int i = m_MenuList.Count - 1; i >= 0; --i)
        {
            StartCoroutine(MenuLeave(i, pNextWnd,
                  m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
        }
    }

    //==============================================================================

    #region Enter
    private void OpenBuyPoint()
    {
        // Sets the scene before leaving so ChangeScene and TouchBack route to the buy-point
        // controller. TitleLeave sets it again once the slide ends.
        m_NowSence = Scene.BUYPOINT;

        EndLeave("BuyPoint");
    }

    private void OpenCrystalChange()
    {
        m_NowSence = Scene.CRYSTALCHANGE;

        EndLeave("CrystalChange");
    }

    private void OpenPointEgg()
    {
        // The label shows how many single draws the combined paid and free points cover, using
        // integer division. For example, 950 points at a cost of 300 shows 3.
        int nOnetime = _EXPDATA_.g_MallCost.GetMallCost(1);

        m_NowSence = Scene.POINTEGG;

        m_PointDraw.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(316).pString, (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / nOnetime);

        EndLeave("PointEgg");
    }

    private void OpenHighPointEgg()
    {
        // Same count as the point draw, but priced with mall cost entry 8.
        int nOnetime = _EXPDATA_.g_MallCost.GetMallCost(8);

        m_NowSence = Scene.POINTEGG;

        m_HighPointDraw.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(316).pString, (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / nOnetime);

        EndLeave("HighPointEgg");
    }

    private void OpenReputationEgg()
    {
        m_NowSence = Scene.REPUTATIONEGG;

        // Affordable reputation draws are reputation divided by 200 with the remainder dropped, so
        // 1,050 reputation shows 5.
        m_ReputationDraw.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(316).pString, (GData.PlayerParams.GetReputation() / 200));

        EndLeave("ReputationEgg");
    }

    /// <summary>
    /// Fills the energy dialog message in one of three ways and shows the dialog. Nothing is sent
    /// from here.
    /// </summary>
    private void OpenEnergyResume()
    {
        int nOnetime = _EXPDATA_.g_MallCost.GetMallCost(3);

        m_NowSence = Scene.ENERGYRESUME;

        System.DateTime dateEnergyResume = new System.DateTime(GData.PlayerParams.m_lBuyEnergyDate);

        // m_lBuyEnergyDate holds ticks. A stored local day other than today, including the zero
        // default, means no refills were bought today. The message then shows the base price and
        // the full daily limit.
        if (dateEnergyResume.Date != System.DateTime.Now.Date)
        {
            m_EnergyResumeMsg.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(333).pString, nOnetime,
               GData.PlayerParams.GetEnergyResumeTimesLimit());
        }
        else if (GData.PlayerParams.m_uBuyEnergyTimes >= GData.PlayerParams.GetEnergyResumeTimesLimit())
        {
           // When the daily limit is reached, VIP 0 and VIP 10 or above get fixed messages. Levels
           // in between show the points still needed for the next VIP level, or the fixed message
           // if that level has no data. Example: a next level at 5,000 with 3,200 total points
           // shows 1,800.
           uint vipLevel = GData.PlayerParams.GetVIPLevel();

           if (vipLevel == 0)
           {
               m_EnergyResumeMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(346).pString;
           }
           else if (vipLevel >= 10)
           {
               m_EnergyResumeMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(348).pString;
           }
           else
           {
               _VIPDATA_ vipData = _GAMEDATA_<uint, _VIPDATA_>.GetData(vipLevel + 1);

               if (vipData == null)
               {
                   m_EnergyResumeMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(348).pString;
               }
               else
               {
                   long nUnlockPoint = vipData.nPoint - GData.PlayerParams.GetTotalPoints();

                   m_EnergyResumeMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(347).pString, nUnlockPoint);
               }
           }
        }
        else
        {
            // JP servers show the base price. Other servers show a price that rises every two
            // refills, ((times + 1) / 2 + 1) * cost with integer division: times 0 gives 1x, 1 and
            // 2 give 2x, and 3 gives 3x. Both show the refills left, which is the limit minus
            // times.
            if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
            {
                m_EnergyResumeMsg.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(333).pString, nOnetime,
                    GData.PlayerParams.GetEnergyResumeTimesLimit() - GData.PlayerParams.m_uBuyEnergyTimes);
            }
            else
            {
                m_EnergyResumeMsg.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(333).pString, ((GData.PlayerParams.m_uBuyEnergyTimes + 1) / 2 + 1) * nOnetime,
                    GData.PlayerParams.GetEnergyResumeTimesLimit() - GData.PlayerParams.m_uBuyEnergyTimes);
            }
        }

        m_EnergyResumeMark.SetActive(true);

        m_EnergyResume.SetActive(true);
    }

    /// <summary>
    /// Confirms a refill. It sets the lock, then either shows a tip (daily limit reached, energy
    /// full or points short) or posts the request and frees the lock after 3 seconds. In the tip
    /// cases the lock stays set until the tip's close handler runs CloseEnergyResume or TouchTip.
    /// </summary>
    private void EneryResumeEnter()
    {
        if (m_MenuLock == true)
            return;

        m_MenuLock = true;

        int nOnetime = _EXPDATA_.g_MallCost.GetMallCost(3);

        System.DateTime dateEnergyResume = new System.DateTime(GData.PlayerParams.m_lBuyEnergyDate);

        if (dateEnergyResume.Date == System.DateTime.Now.Date &&
            GData.PlayerParams.m_uBuyEnergyTimes >= GData.PlayerParams.GetEnergyResumeTimesLimit())
        {
            m_NowSence = Scene.TIP;

            // The ask window gets TouchTip for both callbacks, so either choice returns to the
            // main menu.
            CommonAskWnd.CreateCommonAskWnd("",
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(348).pString,
                TouchTip,
                TouchTip);
        }
        else if (GData.PlayerParams.GetEnergy() >= GData.PlayerParams.GetEnergyLimit())
        {
            m_EnergyResumeTip.SetActive(true);

            m_NowSence = Scene.TIP;
        }
        else
        {
            // The daily counter is reset before the price check, so the first refill of a new day
            // is priced at times 0.
            if (dateEnergyResume.Date != System.DateTime.Now.Date)
            {
                GData.PlayerParams.m_lBuyEnergyDate = System.DateTime.Now.Ticks;

                GData.PlayerParams.m_uBuyEnergyTimes = 0;
            }

            // Uses the same rising price as the non-JP message. With a cost of 50 and times 2, 100
            // points are needed.
            if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() 
                < ((GData.PlayerParams.m_uBuyEnergyTimes + 1) / 2 + 1) * nOnetime)
            {
                m_PointNotEnough.SetActive(true);

                m_NowSence = Scene.TIP;
            }
            else
            {
                //开战祝福;

                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_EnergyResume Proto = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_EnergyResume();

                TELRELIN.NetworkTasks.NetworkTask.PostPacket(Proto);

                // The lock is freed on a timer rather than by the reply, so another request
                // becomes possible after 3 seconds even without an answer.
                StartCoroutine(UnLock(3f));
            }

        }
    }

    /// <summary>
    /// Callback for the ask window. It returns to the main menu, clears the lock, hides the energy
    /// dialog and reports true.
    /// </summary>
    private bool TouchTip()
    {
        m_NowSence = Scene.MAINMENU;

        m_MenuLock = false;

        m_EnergyResumeMark.SetActive(false);

        m_EnergyResume.SetActive(false);

        return true;
    }

    /// <summary>
    /// The common exit of every energy path. Clearing m_MenuLock here is what lets EndLeave run
    /// right after it, as in ChangeScene's ENERGYRESUME case.
    /// </summary>
    private void CloseEnergyResume()
    {
        m_NowSence = Scene.MAINMENU;

        m_MenuLock = false;

        m_EnergyResumeMark.SetActive(false);

        m_EnergyResume.SetActive(false);
    }

    /// <summary>
    /// Hides the energy-full tip, then closes the dialog behind it.
    /// </summary>
    private void CloseEneryResumeTip()
    {
        m_EnergyResumeTip.SetActive(false);

        CloseEnergyResume();
    }

    /// <summary>
    /// Plays the point-spending sound if it loads and shows the success panel. Setting TIP makes
    /// navigation wait until CloseEnergyResumeSuccess. It changes no player values itself.
    /// </summary>
    public void OpenEnergyResumeSuccess()
    {
        AudioClip MoneySound = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/DecPoint");

        if (MoneySound != null)
        {
            NGUITools.PlaySound(MoneySound);
        }

        m_EnergyResumeSuccess.SetActive(true);

        m_NowSence = Scene.TIP;
    }

    private void CloseEnergyResumeSuccess()
    { 
        m_EnergyResumeSuccess.SetActive(false);

        CloseEnergyResume();
    }

    private void OpenFenceExpand()
    {
        m_NowSence = Scene.FENCEEXPAND;

        // The label is rebuilt from m_nAdventurerLimit each time the dialog opens.
        m_FenceNumber.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(338).pString, GData.PlayerParams.m_nAdventurerLimit);

        m_FenceExpandMark.SetActive(true);

        m_FenceExpand.SetActive(true);
    }

    /// <summary>
    /// Confirms a slot expansion. The lock is only checked on entry and set on the sending path, so
    /// the tip paths leave it unchanged. The checks run in order: the limit ceiling first, then
    /// points against one cost, then the request is sent.
    /// </summary>
    private void FenceExpandEnter()
    {
        if (m_MenuLock == true)
            return;

        int nOnetime = _EXPDATA_.g_MallCost.GetMallCost(4);

        // m_nAdventurerLimit is the current limit and GetAdventurerLimit the ceiling. Reaching the
        // ceiling picks a message as in the energy case: fixed for VIP 0 and for 10 or above,
        // otherwise the points still needed for the next VIP level.
        if (GData.PlayerParams.m_nAdventurerLimit >= GData.PlayerParams.GetAdventurerLimit())
        {
           uint vipLevel = GData.PlayerParams.GetVIPLevel();

           if (vipLevel == 0)
           {
               m_AdventurerLimitMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(353).pString;
           }
           else if (vipLevel >= 10)
           {
               m_AdventurerLimitMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(341).pString;
           }
           else
           {
               _VIPDATA_ vipData = _GAMEDATA_<uint, _VIPDATA_>.GetData(vipLevel + 1);

               if (vipData == null)
               {
                   m_AdventurerLimitMsg.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(341).pString;
               }
               else
               {
                   long nUnlockPoint = vipData.nPoint - GData.PlayerParams.GetTotalPoints();

                   m_AdventurerLimitMsg.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(354).pString, nUnlockPoint);
               }
           }

            m_FenceExpandTip.SetActive(true);

            m_NowSence = Scene.TIP;
        }
        else if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < nOnetime)
        {
            // Unlike the energy refill, the expansion price does not rise. A single mall cost
            // entry 4 is compared against paid plus free points.
            m_PointNotEnough.SetActive(true);

            m_NowSence = Scene.TIP;
        }
        else
        {
            //扩充冒险者位置;
            m_MenuLock = true;

            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_FenceExpand Proto = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_FenceExpand();

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(Proto);

            StartCoroutine(UnLock(3f));
        }
    }

    /// <summary>
    /// Clears the lock after the delay even if something cleared it earlier, without checking which
    /// request set it.
    /// </summary>
    private IEnumerator UnLock(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        m_MenuLock = false;
    }

    private void CloseFenceExpand()
    {
        m_NowSence = Scene.MAINMENU;
        
        // Clearing the lock here lets ChangeScene's FENCEEXPAND case call EndLeave immediately
        // afterwards.
        m_MenuLock = false;

        m_FenceExpandMark.SetActive(false);

        m_FenceExpand.SetActive(false);
    }

    private void CloseFenceExpandTip()
    {
        m_FenceExpandTip.SetActive(false);

        CloseFenceExpand();
    }

    /// <summary>
    /// Closes the not-enough-points tip and goes to the buy-point screen. The screen that raised
    /// the tip is closed first, because closing an inline dialog clears m_MenuLock. Without that,
    /// OpenBuyPoint's EndLeave would return at once. In the TIP state the active panel decides
    /// which screen raised the tip, and the draw screens are checked through their title objects.
    /// </summary>
    private void ClosePointNotEnoughTipAndGoBuyPoint()
    {
        if (m_NowSence == Scene.TIP)
        {
            if (m_FenceExpand.activeSelf == true)
            {
                CloseFenceExpand();
            }
            else if (m_EnergyResume.activeSelf == true)
            {
                CloseEnergyResume();
            }
            else if (m_PointDrawControll.m_Title.activeSelf == true)
            {
                m_PointDrawControll.LeaveAndGoBuyPoint();
            }
            else if (m_HighPointDrawControll.m_Title.activeSelf == true)
            {
                m_HighPointDrawControll.LeaveAndGoBuyPoint();
            }
            else if (m_ReputationDrawControll.m_Title.activeSelf == true)
            {
                m_ReputationDrawControll.LeaveAndGoBuyPoint();
            }
        }
        else if (m_NowSence == Scene.POINTEGG)
        {
            m_PointDrawControll.LeaveAndGoBuyPoint();
        }
        else if (m_NowSence == Scene.HIGHPOINTEGG)
        {
            m_HighPointDrawControll.LeaveAndGoBuyPoint();
        }

        m_PointNotEnough.SetActive(false);

        OpenBuyPoint();
    }

    /// <summary>
    /// Applies a successful expansion reply. It deducts the charged points, raises the limit by
    /// nLimitAdd, and refreshes the success message, the main screen's point label and the dialog's
    /// limit label. Example: a limit of 40 with nLimitAdd 5 shows 45 in both labels.
    /// </summary>
    public void OpenFenceExpandSuccess(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FenceExpand data)
    {
        AudioClip MoneySound = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/DecPoint");

        if (MoneySound != null)
        {
            NGUITools.PlaySound(MoneySound);
        }

        GData.PlayerParams.DecPoints(data.lPoint);

        GData.PlayerParams.m_nAdventurerLimit += data.nLimitAdd;

        m_FenceExpandMsg.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(343).pString, data.nLimitAdd, GData.PlayerParams.m_nAdventurerLimit);

        m_FenceExpandSuccess.SetActive(true);

        m_MainScreenControll.m_MainPoint.text = (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()).ToString();

        m_FenceNumber.text = string.Format(_GAMEDATA_<System.UInt32, _STRINGDATA_>.GetData(338).pString, GData.PlayerParams.m_nAdventurerLimit);
    }

    /// <summary>
    /// Hides the success panel and returns to the main menu, clearing the lock before the 3-second
    /// UnLock would.
    /// </summary>
    private void CloseFenceExpandSuccess()
    {
        m_FenceExpandSuccess.SetActive(false);

        m_MenuLock = false;

        m_NowSence = Scene.MAINMENU;
    }

    /// <summary>
    /// Closes the not-enough-points tip without navigating. An inline dialog that raised it is
    /// closed, and a draw screen is set back to its own MAINMENU state so it accepts input again.
    /// </summary>
    private void ClosePointNotEnoughTip()
    {
        if (m_NowSence == Scene.TIP)
        {
            if (m_FenceExpand.activeSelf == true)
            {
                CloseFenceExpand();
            }
            else if (m_EnergyResume.activeSelf == true)
            {
                CloseEnergyResume();
            }
        }
        else if (m_NowSence == Scene.POINTEGG)
        {
            m_PointDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }
        else if (m_NowSence == Scene.HIGHPOINTEGG)
        {
            m_HighPointDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }

        m_PointNotEnough.SetActive(false);
    }

    /// <summary>
    /// Works the same way for the reputation tip, but only the reputation draw screen is reset.
    /// </summary>
    private void CloseReputationNotEnoughTip()
    {
        if (m_NowSence == Scene.TIP)
        {
            if (m_FenceExpand.activeSelf == true)
            {
                CloseFenceExpand();
            }
            else if (m_EnergyResume.activeSelf == true)
            {
                CloseEnergyResume();
            }
        }
        else if (m_NowSence == Scene.REPUTATIONEGG)
        {
            m_ReputationDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }

        m_ReputationNotEnough.SetActive(false);
    }

    /// <summary>
    /// Resets whichever draw screen is active to its own main state, then hides the adventurer-full
    /// tip.
    /// </summary>
    private void CloseAdventurerFullTip()
    {
        if (m_NowSence == Scene.REPUTATIONEGG)
        {
            m_ReputationDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }
        else if (m_NowSence == Scene.POINTEGG)
        {
            m_PointDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }
        else if (m_NowSence == Scene.HIGHPOINTEGG)
        {
            m_HighPointDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }

        m_AdventurerFull.SetActive(false);
    }

    /// <summary>
    /// After resetting the draw screen, this calls FenceExpandEnter directly. Accepting the tip
    /// therefore starts a slot expansion with its own limit and point checks.
    /// </summary>
    private void CloseAdventurerFullTipAndGoBuyPoint()
    {
        if (m_NowSence == Scene.REPUTATIONEGG)
        {
            m_ReputationDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }
        else if (m_NowSence == Scene.POINTEGG)
        {
            m_PointDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }
        else if (m_NowSence == Scene.HIGHPOINTEGG)
        {
            m_HighPointDrawControll.m_NowSence = DrawControll.Scene.MAINMENU;
        }

        m_AdventurerFull.SetActive(false);

        FenceExpandEnter();
    }

    /// <summary>
    /// Applies a draw reply. It starts the sound fade, converts DrawType to the request enum, bumps
    /// the matching per-day counter and passes the adventurers to the matching screen's EggAnime.
    /// Each counter resets to 1 on the first draw of a new local day and otherwise adds 1. An
    /// unknown type only plays the sound.
    /// </summary>
    public void DrawResult(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard data )
    {
        StartCoroutine(EggSoundSmall());

        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume drawType = (TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume)data.DrawType;

        switch (drawType)
        {
            case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DrawComponent:
                {
                    System.DateTime pointDrawDate = new System.DateTime(GData.PlayerParams.m_lPointOneDrawDate);

                    if (pointDrawDate.Date != System.DateTime.Now.Date)
                    {
                        GData.PlayerParams.m_lPointOneDrawDate = System.DateTime.Now.Ticks;

                        GData.PlayerParams.m_uPointOneDraw = 1;
                    }
                    else
                    {
                        GData.PlayerParams.m_uPointOneDraw += 1;
                    }

                }
                m_PointDrawControll.EggAnime(data.AdventurerList, drawType);
                break;
            case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DrawTenComponent:
                {
                    System.DateTime point10DrawDate = new System.DateTime(GData.PlayerParams.m_lPointTenDrawDate);

                    if (point10DrawDate.Date != System.DateTime.Now.Date)
                    {
                        GData.PlayerParams.m_lPointTenDrawDate = System.DateTime.Now.Ticks;

                        GData.PlayerParams.m_uPointTenDraw = 1;
                    }
                    else
                    {
                        GData.PlayerParams.m_uPointTenDraw += 1;
                    }
                }
                m_PointDrawControll.EggAnime(data.AdventurerList, drawType);
                break;

            case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.ReputationType:
                {
                    System.DateTime drawDate = new System.DateTime(GData.PlayerParams.m_lReputationOneDrawDate);

                    if (drawDate.Date != System.DateTime.Now.Date)
                    {
                        GData.PlayerParams.m_lReputationOneDrawDate = System.DateTime.Now.Ticks;

                        GData.PlayerParams.m_uReputationOneDraw = 1;
                    }
                    else
                    {
                        GData.PlayerParams.m_uReputationOneDraw++;
                    }
                }
                m_ReputationDrawControll.EggAnime(data.AdventurerList, drawType);
                break;

            case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.ReputationTenType:
                {
                    System.DateTime drawDate = new System.DateTime(GData.PlayerParams.m_lReputationTenDrawDate);

                    if (drawDate.Date != System.DateTime.Now.Date)
                    {
                        GData.PlayerParams.m_lReputationTenDrawDate = System.DateTime.Now.Ticks;

                        GData.PlayerParams.m_uReputationTenDraw = 1;
                    }
                    else
                    {
                        GData.PlayerParams.m_uReputationTenDraw++;
                    }
                }
                m_ReputationDrawControll.EggAnime(data.AdventurerList, drawType);
                break;

            // The high-point types update the same single and ten-draw counters as the regular
            // point draws.
            case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.HighPointDrawComponent:
                {
                    System.DateTime pointDrawDate = new System.DateTime(GData.PlayerParams.m_lPointOneDrawDate);

                    if (pointDrawDate.Date != System.DateTime.Now.Date)
                    {
                        GData.PlayerParams.m_lPointOneDrawDate = System.DateTime.Now.Ticks;

                        GData.PlayerParams.m_uPointOneDraw = 1;
                    }
                    else
                    {
                        GData.PlayerParams.m_uPointOneDraw += 1;
                    }

                }
                m_HighPointDrawControll.EggAnime(data.AdventurerList, drawType);
                break;
            case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.HighPointDrawTenComponent:
                {
                    System.DateTime point10DrawDate = new System.DateTime(GData.PlayerParams.m_lPointTenDrawDate);

                    if (point10DrawDate.Date != System.DateTime.Now.Date)
                    {
                        GData.PlayerParams.m_lPointTenDrawDate = System.DateTime.Now.Ticks;

                        GData.PlayerParams.m_uPointTenDraw = 1;
                    }
                    else
                    {
                        GData.PlayerParams.m_uPointTenDraw += 1;
                    }
                }
                m_HighPointDrawControll.EggAnime(data.AdventurerList, drawType);
                break;

            default:
                break;
        }
    }

    #endregion

    //==============================================================================

    #region Anime

    IEnumerator TitleOpen()
    {
        // Slides the title linearly over m_fMoveSpeed from 370 units left back to m_TitleStartPos,
        // so halfway through it sits 185 units left. The final assignment snaps it into place
        // because the loop ends before the factor reaches 1.
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_TitleObj.transform.position =
               m_TitleStartPos + TitleMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_TitleObj.transform.position = m_TitleStartPos;
    }

    /// <summary>
    /// Waits its stagger delay, then slides entry nIndex from x -670 to x 0, keeping y and z. If
    /// TransparentMark is active, the last entry also enables clipping reposition, hides the mark
    /// and runs any queued nNextAction.
    /// </summary>
    IEnumerator MenuOpen(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670, 0, 0);

        Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MenuList[nIndex].transform.localPosition
               = StartPos + MovDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos;

        if (nIndex == m_MenuList.Count - 1 && m_MainScreenControll.TransparentMark.activeSelf == true)
        {
            UIDraggablePanel component = m_MenuObj.GetComponent<UIDraggablePanel>();

            component.repositionClipping = true;   //开启裁剪补偿;

            m_MainScreenControll.TransparentMark.SetActive(false);

            if(nNextAction == 1)
            {
                nNextAction = 0;

                OpenBuyPoint();
            }
            else if (nNextAction == 2)
            {
                nNextAction = 0;

                OpenCrystalChange();
            }
        }
    }

    /// <summary>
    /// Mirrors TitleOpen, then hides the menu roots, clears the lock and continues by name. The
    /// five in-shop screens set the scene and open their controller. Any other name is loaded by
    /// the main screen, and this object is destroyed.
    /// </summary>
    IEnumerator TitleLeave(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-370, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_TitleObj.transform.position =
               m_TitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis;

        m_TitleObj.SetActive(false);

        m_MenuObj.SetActive(false);

        m_ScrollObj.SetActive(false);

        m_MenuLock = false;

        switch (pNextWnd)
        {
            case "BuyPoint":
                m_NowSence = Scene.BUYPOINT;
                m_BuyPointControll.Open();
                break;

            case "PointEgg":
                m_NowSence = Scene.POINTEGG;
                m_PointDrawControll.Open();
                break;

            case "ReputationEgg":
                m_NowSence = Scene.REPUTATIONEGG;
                m_ReputationDrawControll.Open();
                break;

            case "CrystalChange":
                m_NowSence = Scene.CRYSTALCHANGE;
                m_CrystalChangeControll.Open();
                break;

            case "HighPointEgg":
                m_NowSence = Scene.HIGHPOINTEGG;
                m_HighPointDrawControll.Open();
                break;

            default:
                m_MainScreenControll.LoadNextWnd(pNextWnd);

                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Slides entry nIndex from x 0 to -670. Entry 0 starts last under EndLeave's reversed delays,
    /// and when it finishes it starts TitleLeave, so the title leaves after every entry.
    /// </summary>
    IEnumerator MenuLeave(int nIndex, string pNextWnd, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670, 0, 0);

        Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MenuList[nIndex].transform.localPosition
              = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;

        if (nIndex == 0)
        {
            StartCoroutine(TitleLeave(pNextWnd));
        }

    }

    /// <summary>
    /// Fades an AudioSource on the main game object from 0.7 to 0 over one second, reaching 0.35 at
    /// 0.5 s. With no source present it adds two. It then uses the second source if there are at
    /// least two, otherwise the first. A source already at volume 0 is left untouched.
    /// </summary>
    IEnumerator EggSoundSmall()
    {
        float DecSound = -0.7f;

        float StartSound = 0.7f;

        AudioSource Source;

        if (GData.gameMainObject.GetComponents<AudioSource>().Length <= 0)
        {
            Source = GData.gameMainObject.gameObject.AddComponent<AudioSource>();

            Source = GData.gameMainObject.gameObject.AddComponent<AudioSource>();
        }

        if (GData.gameMainObject.GetComponents<AudioSource>().Length < 2)
        {
            Source = GData.gameMainObject.gameObject.GetComponent<AudioSource>();
        }
        else
        {
            Source = GData.gameMainObject.gameObject.GetComponents<AudioSource>()[1];
        }

        if (Source.volume != 0)
        {
            float fStartTime = Time.time;

            while (Time.time - fStartTime < 1.0f)
            {
                float fFactor = (Time.time - fStartTime) / 1.0f;

                Source.volume =
                  StartSound + DecSound * fFactor;

                yield return new WaitForEndOfFrame();
            }

            Source.volume = 0;
        }

    }

    #endregion

    #region MyCard 充值

    // MyCard InAppBilling.
    private void MyCardInAppBilling()
    {
        // Hands the fixed product id, the player's invite id and the login id as text to the
        // native billing call.
        TELRELIN.Native.MyCardInAppBilling(  product:              "90006",
                                    facextra:             GData.PlayerParams.m_pInviteId,                // Client 端指定，用於判別商品已發送，注意不能重複。
                                    userid:               GData.PlayerParams.m_lLoginID.ToString(),    // 可放入玩家帳號等資訊，參數為自由格式。
                                    acctsrc:              "fy" );

    }

    #endregion

    /// <summary>
    /// Acts only on resume, not on pause. It posts message 20003 to the network task, then requests
    /// the point balance with the login id, passing this object along with the packet.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            return;
        }

        //为了更新祝福点数;
        
        GData.PostMessage(TELRELIN.Tasks.Base.TaskType.NetworkTask, 20003, null);

        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_RequestPoint Proto = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_RequestPoint();

        Proto.lLoginID = GData.PlayerParams.m_lLoginID;

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(Proto,this);
    }
}
