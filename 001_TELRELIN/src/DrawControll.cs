/*
 * Runs the draw (gacha) screen: it slides the title, menu and detail panels in and out, checks
 * capacity and currency before posting a draw request, and plays the egg and model reveal for the
 * result. Each draw method sets m_MenuLock before posting C2M_DrawCard, so repeated taps cannot
 * post a second request. EggAnime stores the returned adventurers in m_data and the draw type in
 * m_DrawTpye, and it charges the local balance. EggOpenEnd and OpenOneDrawDetail later switch on
 * that shared state, so they must run after EggAnime. m_NowSence records the visible layer so
 * TouchBack and ChangeScene can route input to the right sub-window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class DrawControll : MonoBehaviour
{
	/// <summary>
	/// Screen layer currently shown. TouchBack and ChangeScene switch on it, and DETAIL and TIP
	/// fall to their default branches.
	/// </summary>
	public enum Scene
	{
		MAINMENU = 0,
		ONEDRAW = 1,
		TENDRAW = 2,
		DETAIL = 3,
		TIP = 4,
		DRAWDETAIL = 5,
	};

	public GameObject m_BlackMarkDown;
	public GameObject m_Title;
	public GameObject m_Menu;
	public GameObject m_EggBG;
	public GameObject m_DrawScreen;
	public GameObject m_Egg;
    public GameObject m_ModelBG;
    public GameObject m_Model;
    public GameObject m_RareTip;
	public GameObject m_DrawDetail;
	public UILabel    m_AddRateTip;

	/// <summary>
	/// On-screen resting positions captured in Init. The slide coroutines compute every frame's
	/// position from these plus a fixed offset, so these must be recorded before anything is moved.
	/// </summary>
	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;
	private Vector3 m_DrawDetailStartPos;

    private Vector3 m_ModelBGStartPos;
    private Vector3 m_ModelStartPos;
    private Vector3 m_RareTipStartPos;
    /// <summary>
    /// Adventurers from the most recent draw, refilled by EggAnime. Single-draw paths read only
    /// element 0, and ten-draw paths pass the whole list on.
    /// </summary>
    private List<M2C_DB_ADVENTURER_DATA> m_data = new List<M2C_DB_ADVENTURER_DATA>();
	/// <summary>
	/// Type of the most recent draw. EggAnime, EggOpenEnd and OpenOneDrawDetail all branch on it.
	/// </summary>
	private C2M_DrawCard.Colume m_DrawTpye  = C2M_DrawCard.Colume.DrawComponent;

	/// <summary>
	/// Duration in seconds of each slide animation, used as the divisor for the 0-to-1 progress
	/// factor. A larger value gives a slower slide.
	/// </summary>
	public float m_fMoveSpeed        = 0.3f;
	
	public ShopWndControll  m_ShopWndControll;
	public OneDrawDetail    m_OneDrawDetail;
    public TenDrawDetail    m_TenDrawDetail;
    public MainScreenControll m_MainScreenControll;
    public DrawDetailControl  m_DrawDetailControl;

	/// <summary>
	/// Blocks draw and leave actions while one is in progress. A failed pre-check clears it at
	/// once, while a posted request keeps it set until DetailClose, OnTimeout or the end of
	/// LeaveEffect clears it.
	/// </summary>
	private	bool m_MenuLock = false;
	public  Scene m_NowSence = Scene.MAINMENU;
    /// <summary>
    /// Chooses which rate-tip text Open shows and on which weekdays the tip is visible.
    /// </summary>
    public  bool bIsHighEgg = false;
	
	// Use this for initialization
	void Start()
	{
		Init();
	}

	/// <summary>
	/// Inside the draw-detail layer the request goes to that controller. Otherwise the menus slide
	/// out and LeaveEffect acts on the window name. This path does not check m_MenuLock.
	/// </summary>
	public void ChangeScene( string pNextWnd)
	{
		switch( m_NowSence )
		{
		case Scene.DRAWDETAIL:
			m_DrawDetailControl.ChangeScene(pNextWnd);
			break;
		default:
			StartCoroutine(LeaveEffect(pNextWnd));
			break;
		}
	}

	/// <summary>
	/// Back only leaves the screen from the main menu. The ONEDRAW and TENDRAW layers close their
	/// own detail windows, and DETAIL or TIP do nothing.
	/// </summary>
	public void TouchBack()
	{
		switch( m_NowSence )
		{
		case Scene.MAINMENU:
			Leave();
			break;
		case Scene.ONEDRAW:
			m_OneDrawDetail.DetailClose();
			break;
		case Scene.TENDRAW:
			m_TenDrawDetail.DetailClose();
			break;
		case Scene.DRAWDETAIL:
			m_DrawDetailControl.TouchBack();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Records each panel's resting position, then pushes the panels off-screen and hides them so
	/// the first Open can slide them in.
	/// </summary>
	private void Init()
	{
		m_TitleStartPos		= m_Title.transform.position;
		m_MenuStartPos		= m_Menu.transform.position;
        m_ModelBGStartPos   = m_ModelBG.transform.position;
        m_ModelStartPos     = m_Model.transform.position;
        m_RareTipStartPos   = m_RareTip.transform.position;
		m_DrawDetailStartPos= m_DrawDetail.transform.position;
		
		// These offsets match the move distances in OpenEffect, LeaveEffect and ModelOpenEffect.
		// Changing one without the others makes a panel jump at the start of its slide.
		m_Title.transform.position			+= new Vector3(-370f, 0f, 0f);
		m_Menu.transform.position			+= new Vector3(700f, 0f, 0f);
		m_ModelBG.transform.position		+= new Vector3(700f, 0f, 0f);
		m_Model.transform.position			+= new Vector3(700f, 0f, 0f);
		m_RareTip.transform.position		+= new Vector3(-500f, 0f, 0f);
		m_DrawDetail.transform.position		+= new Vector3(300f, 0f, 0f);
		
		m_BlackMarkDown.SetActive(false);
		m_Title.SetActive(false);
		m_Menu.SetActive(false);
		m_EggBG.SetActive(false);
		m_ModelBG.SetActive(false);
		m_Model.SetActive(false);
		m_RareTip.SetActive(false);
		m_DrawScreen.SetActive(false);
		m_Egg.SetActive(false);
		m_DrawDetail.SetActive(false);
	}

	/// <summary>
	/// Shows the menus, sets the rate tip, then starts the slide-in. This resets m_NowSence to
	/// MAINMENU whatever layer was open before.
	/// </summary>
	public void Open()
	{
		m_NowSence = Scene.MAINMENU;
		m_Title.SetActive(true);
		m_Menu.SetActive(true);
		m_DrawDetail.SetActive(true);

		GData.m_CameraBackground.gameObject.SetActive(true);

		if (m_AddRateTip != null)
		{
			// For the JP and JP_TEST server types the tip is always shown, with a fixed text
			// chosen only by bIsHighEgg.
			if(GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
			{
				m_AddRateTip.gameObject.SetActive(true);
				if(bIsHighEgg == true)
				{
					m_AddRateTip.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(372).pString;
				}
				else
				{
					m_AddRateTip.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(356).pString;
				}
			}
			else
			{
				// For other server types the tip shows a countdown to a midnight boundary.
				// TimeSpan.Hours is only the 0-23 hour part of the gap, so gaps longer than a day
				// need a correction.
				DateTime NowTime = DateTime.Now;
				DateTime EndLimit = new DateTime();
				TimeSpan RemainTimeSpan = new TimeSpan();
				
				if(bIsHighEgg == true)
				{
					
					// Saturday counts down to Monday 00:00. For example, at 10:30 on Saturday the
					// gap is 37h30m, Hours is 13, and 13 + 24 gives 37 hours and 30 minutes.
					if( System.DateTime.Now.DayOfWeek == DayOfWeek.Saturday )
					{
						m_AddRateTip.gameObject.SetActive(true);
						EndLimit = System.DateTime.Now.Date.AddDays(2);
						RemainTimeSpan = EndLimit - NowTime;
						
						m_AddRateTip.text = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(356).pString, RemainTimeSpan.Hours + 24, RemainTimeSpan.Minutes);
					}
					else if( System.DateTime.Now.DayOfWeek == DayOfWeek.Sunday )
					{
						m_AddRateTip.gameObject.SetActive(true);
						EndLimit = System.DateTime.Now.Date.AddDays(1);
						RemainTimeSpan = EndLimit - NowTime;
						
						m_AddRateTip.text = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(356).pString, RemainTimeSpan.Hours, RemainTimeSpan.Minutes);
					}
					else
					{
						m_AddRateTip.gameObject.SetActive(false);
					}
				}
				else
				{
					// The non-high tip is hidden at weekends. On weekdays it counts down to the
					// next midnight, so at 22:15 it shows 1 hour and 45 minutes.
					if( System.DateTime.Now.DayOfWeek == DayOfWeek.Saturday )
					{
						m_AddRateTip.gameObject.SetActive(false);
					}
					else if( System.DateTime.Now.DayOfWeek == DayOfWeek.Sunday )
					{
						m_AddRateTip.gameObject.SetActive(false);
					}
					else
					{
						m_AddRateTip.gameObject.SetActive(true);
						EndLimit = System.DateTime.Now.Date.AddDays(1);
						RemainTimeSpan = EndLimit - NowTime;
						
						m_AddRateTip.text = string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData(356).pString, RemainTimeSpan.Hours, RemainTimeSpan.Minutes);
					}
				}
			}
		}

		StartCoroutine(OpenEffect());
	}

	/// <summary>
	/// Only works while unlocked. The lock set here is cleared by LeaveEffect once the slide-out
	/// finishes.
	/// </summary>
	private void Leave()
	{
		if(m_MenuLock == true)
			return;

		m_MenuLock = true;

        // An empty window name makes LeaveEffect reopen the shop window. The asset unload runs at
        // once rather than after the slide.
        StartCoroutine(LeaveEffect(string.Empty));
        Resources.UnloadUnusedAssets();
	}

    public void LeaveAndGoBuyPoint()
    {
        if (m_MenuLock == true)
            return;

        m_MenuLock = true;

        StartCoroutine(LeaveEffect("BuyPoint"));
        Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// Clears the lock so draw and leave actions are accepted again.
	/// </summary>
	private void OnTimeout()
	{
		m_MenuLock = false;
	}

    //HighPointDrawDetail
    private void HighPointDrawDetail()
    {
        // Prepares the draw-detail controller with a numbered data set, then slides the menus out.
        // LeaveEffect's "DrawDetail" branch then sets the DRAWDETAIL layer and opens the
        // controller.
        m_DrawDetailControl.Init();
        m_DrawDetailControl.gameObject.SetActive(true);
        m_DrawDetailControl.DrawData(3);
        StartCoroutine(LeaveEffect("DrawDetail"));
    }

    //PointDrawDetail
    private void PointDrawDetail()
    {
        // Same sequence as the high-point detail, with data set 1.
        m_DrawDetailControl.Init();
        m_DrawDetailControl.gameObject.SetActive(true);
        m_DrawDetailControl.DrawData(1);
        StartCoroutine(LeaveEffect("DrawDetail"));
    }

    //ReputationDrawDetail
    private void ReputationDrawDetail()
    {
        // Same sequence again, with data set 2.
        m_DrawDetailControl.Init();
        m_DrawDetailControl.gameObject.SetActive(true);
        m_DrawDetailControl.DrawData(2);
        StartCoroutine(LeaveEffect("DrawDetail"));
    }

    //PointOneDraw
    private void PointOneDraw()
	{
		// Taking the lock before any checks ensures one tap posts at most one request.
		if(m_MenuLock == true)
			return;
		
		m_MenuLock = true;
		
		int nCost = _EXPDATA_.g_MallCost.GetMallCost(1);

        Resources.UnloadUnusedAssets();

        // The room check counts the adventurers this draw would add. With a limit of 100 and 99
        // owned, a single draw passes because 100 is not greater than 100, while a ten draw fails
        // because 109 is.
        if ((GData.PlayerParams.m_AdventurerList.Count + 1) > GData.PlayerParams.m_nAdventurerLimit)
        {
            m_ShopWndControll.m_AdventurerFull.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else if ((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) < nCost)
        {
            // Each failed check shows its warning, moves to the TIP layer and releases the lock so
            // the player can try again.
            m_ShopWndControll.m_PointNotEnough.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else
        {
            // The request passes this controller as the second argument. Points are not deducted
            // here; EggAnime charges them when results arrive.
            NetworkTask.PostPacket
                (
                new C2M_DrawCard()
                {
                    DrawType = (int)C2M_DrawCard.Colume.DrawComponent
                },
                    this
                );
        }
	}

    //PointTenDraw
    private void PointTenDraw()
	{

		// Ten-draw version of the point draw. It reserves ten roster slots and checks a separate
		// mall cost against points plus free points.
		if(m_MenuLock == true)
			return;
		
		m_MenuLock = true;
		
		int nCost = _EXPDATA_.g_MallCost.GetMallCost(2);
        
        Resources.UnloadUnusedAssets();

        if ((GData.PlayerParams.m_AdventurerList.Count + 10) > GData.PlayerParams.m_nAdventurerLimit)
        {
            m_ShopWndControll.m_AdventurerFull.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else if ((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) < nCost)
        {
            m_ShopWndControll.m_PointNotEnough.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else
        {
            NetworkTask.PostPacket
                (
                new C2M_DrawCard()
                {
                    DrawType = (int)C2M_DrawCard.Colume.DrawTenComponent
                },
                    this
                );
        }
	}

    //HighPointOneDraw
    private void HighPointOneDraw()
    {
        // High-point single draw. It differs from the point draw only in its cost entry and
        // request type.
        if (m_MenuLock == true)
            return;

        m_MenuLock = true;

        int nCost = _EXPDATA_.g_MallCost.GetMallCost(8);

        Resources.UnloadUnusedAssets();

        if ((GData.PlayerParams.m_AdventurerList.Count + 1) > GData.PlayerParams.m_nAdventurerLimit)
        {
            m_ShopWndControll.m_AdventurerFull.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else if ((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) < nCost)
        {
            m_ShopWndControll.m_PointNotEnough.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else
        {
            NetworkTask.PostPacket
                (
                new C2M_DrawCard()
                {
                    DrawType = (int)C2M_DrawCard.Colume.HighPointDrawComponent
                },
                    this
                );
        }
    }

    //HighPointTenDraw
    private void HighPointTenDraw()
    {

        if (m_MenuLock == true)
            return;

        m_MenuLock = true;

        int nCost = _EXPDATA_.g_MallCost.GetMallCost(9);

        Resources.UnloadUnusedAssets();

        // Ten roster slots are reserved before the cost check, as in the other ten-draw paths.
        if ((GData.PlayerParams.m_AdventurerList.Count + 10) > GData.PlayerParams.m_nAdventurerLimit)
        {
            m_ShopWndControll.m_AdventurerFull.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else if ((GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) < nCost)
        {
            m_ShopWndControll.m_PointNotEnough.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else
        {
            NetworkTask.PostPacket
                (
                new C2M_DrawCard()
                {
                    DrawType = (int)C2M_DrawCard.Colume.HighPointDrawTenComponent
                },
                    this
                );
        }
    }

    //ReputationOneDraw
    private void ReputationOneDraw()
	{
		// Reputation draws check a fixed balance of 200 instead of a mall cost. EggAnime deducts
		// the same 200 afterwards.
		if(m_MenuLock == true)
			return;
		
		m_MenuLock = true;

        Resources.UnloadUnusedAssets();

        if ((GData.PlayerParams.m_AdventurerList.Count + 1) > GData.PlayerParams.m_nAdventurerLimit)
        {
            m_ShopWndControll.m_AdventurerFull.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else if ((GData.PlayerParams.GetReputation()) < 200)
        {
            m_ShopWndControll.m_ReputationNotEnough.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else
        {
            NetworkTask.PostPacket
                (
                new C2M_DrawCard()
                {
                    DrawType = (int)C2M_DrawCard.Colume.ReputationType
                },
                    this
                );
        }
	}

    //ReputationTenDraw
    private void ReputationTenDraw()
	{
		if(m_MenuLock == true)
			return;
		
		m_MenuLock = true;

        Resources.UnloadUnusedAssets();

        if ((GData.PlayerParams.m_AdventurerList.Count + 10) > GData.PlayerParams.m_nAdventurerLimit)
        {
            m_ShopWndControll.m_AdventurerFull.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else if ((GData.PlayerParams.GetReputation()) < 2000)
        {
            // The fixed reputation cost for ten draws is 2000, matching the deduction in
            // EggAnime's ReputationTenType case.
            m_ShopWndControll.m_ReputationNotEnough.SetActive(true);
            m_NowSence = Scene.TIP;
            m_MenuLock = false;
        }
        else
        {
            NetworkTask.PostPacket
                (
                new C2M_DrawCard()
                {
                    DrawType = (int)C2M_DrawCard.Colume.ReputationTenType
                },
                    this
                );
        }
	}

    /// <summary>
    /// Applies a draw result: it adds the adventurers to the player's roster, charges the cost
    /// locally, fills the detail window and refreshes the remaining-draw label. It then swaps the
    /// menus for the egg screen and starts the egg animation.
    /// </summary>
    public void EggAnime(M2C_DB_ADVENTURER_DATA[] data, C2M_DrawCard.Colume DrawType)
	{
		AudioClip pClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/DecPoint");
		if(pClip!= null)
			NGUITools.PlaySound(pClip);

		// Clearing first means m_data never mixes adventurers from two draws.
		m_data.Clear();

		for(int ii = 0 ; ii < data.Length ; ii ++)
		{
            // Entries are keyed by their unique ID as they are stored in the roster.
            GData.PlayerParams.m_AdventurerList.Add(data[ii].lUniqueID, data[ii]);

			m_data.Add(data[ii]);
		}
        int iNeedPoints = 0;
		m_DrawTpye = DrawType;

		// The cost table entry used for each deduction must match the one its draw method checked,
		// or the local balance and the allowance check will disagree.
		switch(m_DrawTpye)
		{
            case C2M_DrawCard.Colume.DrawComponent:
				//扣Point
                iNeedPoints = _EXPDATA_.g_MallCost.GetMallCost(1);
                GData.PlayerParams.DecPoints(iNeedPoints);
				
				m_OneDrawDetail.SetData( m_data[0] );
				
                // The label shows how many more single draws the balance covers, using integer
                // division. With 1000 total points and a cost of 300, it shows 3.
                m_ShopWndControll.m_PointDraw.text 
                    = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(316).pString, 
                    ( GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() ) / iNeedPoints);

                break;

            case C2M_DrawCard.Colume.DrawTenComponent:
				//扣Point
                iNeedPoints = _EXPDATA_.g_MallCost.GetMallCost(2);
                GData.PlayerParams.DecPoints(iNeedPoints);

				m_TenDrawDetail.SetData( m_data.ToArray() );

                // The ten-draw label divides by a tenth of the ten-draw cost. For a cost of 2500
                // and a balance of 1000, that is 1000 / 250, which shows 4.
                m_ShopWndControll.m_PointDraw.text 
                    = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(316).pString,
                    (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / (iNeedPoints / 10));

                break;

            // The reputation label divides by 200, the single reputation draw cost.
            case C2M_DrawCard.Colume.ReputationType:
				//扣声望
				GData.PlayerParams.AddReputation(-200);

				m_OneDrawDetail.SetData( m_data[0] );

                m_ShopWndControll.m_ReputationDraw.text 
                    = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(316).pString, 
                    ( GData.PlayerParams.GetReputation() / 200 ));

                break;

            case C2M_DrawCard.Colume.ReputationTenType:
				//扣声望
				GData.PlayerParams.AddReputation(-2000);
				
				m_TenDrawDetail.SetData( m_data.ToArray() );

                m_ShopWndControll.m_ReputationDraw.text 
                    = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(316).pString, 
                    (GData.PlayerParams.GetReputation() / 200));
				break;
            case C2M_DrawCard.Colume.HighPointDrawComponent:
                //扣Point
                iNeedPoints = _EXPDATA_.g_MallCost.GetMallCost(8);
                GData.PlayerParams.DecPoints(iNeedPoints);

                m_OneDrawDetail.SetData(m_data[0]);

                m_ShopWndControll.m_HighPointDraw.text
                    = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(316).pString,
                    (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / iNeedPoints);

                break;

            case C2M_DrawCard.Colume.HighPointDrawTenComponent:
                //扣Point
                iNeedPoints = _EXPDATA_.g_MallCost.GetMallCost(9);
                GData.PlayerParams.DecPoints(iNeedPoints);

                m_TenDrawDetail.SetData(m_data.ToArray());

                m_ShopWndControll.m_HighPointDraw.text
                    = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(316).pString,
                    (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()) / (iNeedPoints / 10));
                break;
			default:
				break;
		}
		
		// Refreshes the main-screen player display so it shows the new point or reputation
		// balance.
		m_MainScreenControll.UpdatePlayer();
		
		m_Title.SetActive(false);
		m_Menu.SetActive(false);
		m_DrawDetail.SetActive(false);
		m_BlackMarkDown.SetActive(true);
		m_DrawScreen.SetActive(true);
		m_Egg.SetActive(true);
		m_EggBG.SetActive(true);
        
        // The egg object needs an EggEffect component, which runs the reveal animation.
        EggEffect cEggEffect = m_Egg.GetComponent<EggEffect>();
        cEggEffect.StartDraw();

		GData.m_CameraBackground.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns from the egg or detail view to the draw menu and unlocks it. It then resets the
	/// volume of a main-object AudioSource from the saved background-music setting.
	/// </summary>
	public void DetailClose()
	{
		m_MenuLock = false;
		m_Title.SetActive(true);
		m_Menu.SetActive(true);
		m_DrawDetail.SetActive(true);
		m_BlackMarkDown.SetActive(false);
		m_DrawScreen.SetActive(false);
		m_Egg.SetActive(false);
		m_EggBG.SetActive(false);

      

        AudioSource audioSources;
        // When the main object has no AudioSource, sources are added so the lookup below finds
        // one.
        if(GData.gameMainObject.GetComponents<AudioSource>().Length <= 0)
        {
            audioSources = GData.gameMainObject.gameObject.AddComponent<AudioSource>();
            audioSources = GData.gameMainObject.gameObject.AddComponent<AudioSource>();
        }

        // The second AudioSource is used when there are at least two; otherwise the first one is
        // used.
        if(GData.gameMainObject.GetComponents<AudioSource>().Length < 2)
        {
            audioSources = GData.gameMainObject.gameObject.GetComponent<AudioSource>();
        }
        else
        {
            audioSources = GData.gameMainObject.gameObject.GetComponents<AudioSource>()[1];
        }

         // The saved setting defaults to "ON", so a player with no saved value gets volume 0.7.
         if (PlayerPrefs.GetString("BGMusic", "ON") == "ON")
		{
            audioSources.volume = 0.7f;
		}
		else
		{
            audioSources.volume = 0f;
		}
	}


	/// <summary>
	/// Runs when the egg reveal finishes. Single draws slide in the model and show the rare tip,
	/// while ten draws show the head-photo grid.
	/// </summary>
	public void EggOpenEnd()
	{
		// With no stored result there is nothing to reveal, so the method returns before any sound
		// or UI change.
		if(m_data.Count <= 0)
			return;
		
		AudioClip pClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/GetAdventurer");
		if(pClip!= null)
			NGUITools.PlaySound(pClip);

        // The rare-tip sprite has a separate variant for the JP server types.
        if ((GData.g_ServerType == GData.SERVERTYPE.JP_TEST) || (GData.g_ServerType == GData.SERVERTYPE.JP))
		{
            m_RareTip.GetComponent<UISprite>().spriteName = "Rare_JP";
		}
        else
		{
            m_RareTip.GetComponent<UISprite>().spriteName = "Rare";
		}

        switch (m_DrawTpye)
        {
            case C2M_DrawCard.Colume.DrawComponent:
                m_ModelBG.SetActive(true);
                m_Model.SetActive(true);
                // The rare tip is shown only for rank 6 or above. ModelOpenEffect later plays the
                // rare sound only while the tip is active.
                if ( m_data[0].cRank >= 6 )
                {
                    m_RareTip.SetActive(true);
                }
                else
                {
                    m_RareTip.SetActive(false);
                }
                m_Egg.SetActive(false);

                StartCoroutine( ModelOpenEffect() );

                break;

            case C2M_DrawCard.Colume.DrawTenComponent:
                // Ten draws do not run ModelOpenEffect, so the background is placed at its resting
                // position directly instead of sliding in.
                m_ModelBG.transform.position = m_ModelBGStartPos;
				m_ModelBG.SetActive(true);
                m_Egg.SetActive(false);
                m_TenDrawDetail.OpenHeadPhoto();
                break;

            case C2M_DrawCard.Colume.ReputationType:
				m_ModelBG.SetActive(true);
				m_Model.SetActive(true);
				if ( m_data[0].cRank >= 6 )
				{
					m_RareTip.SetActive(true);
				}
				else
				{
					m_RareTip.SetActive(false);
                }
                m_Egg.SetActive(false);

                StartCoroutine( ModelOpenEffect() );

                break;

            case C2M_DrawCard.Colume.ReputationTenType:
				m_ModelBG.transform.position = m_ModelBGStartPos;
				m_ModelBG.SetActive(true);
				m_Egg.SetActive(false);
                m_TenDrawDetail.OpenHeadPhoto();
                break;
            case C2M_DrawCard.Colume.HighPointDrawComponent:
                m_ModelBG.SetActive(true);
                m_Model.SetActive(true);
                if (m_data[0].cRank >= 6)
                {
                    m_RareTip.SetActive(true);
                }
                else
                {
                    m_RareTip.SetActive(false);
                }
                m_Egg.SetActive(false);

                StartCoroutine( ModelOpenEffect() );

                break;

            case C2M_DrawCard.Colume.HighPointDrawTenComponent:
                m_ModelBG.transform.position = m_ModelBGStartPos;
                m_ModelBG.SetActive(true);
                m_Egg.SetActive(false);
                m_TenDrawDetail.OpenHeadPhoto();
                break;
			default:
				break;
		}
	}

	/// <summary>
	/// Hides the model reveal and opens the matching detail window. The model parts are shifted by
	/// the same offsets Init used.
	/// </summary>
	private void OpenOneDrawDetail()
	{
		m_ModelBG.SetActive(false);
		m_Model.SetActive(false);
		m_RareTip.SetActive(false);
		// These offsets add to the current position, so the result depends on where each object
		// was left.
		m_ModelBG.transform.position	+= new Vector3(700f, 0f, 0f);
		m_Model.transform.position		+= new Vector3(700f, 0f, 0f);
		m_RareTip.transform.position	+= new Vector3(-500f, 0f, 0f);
		m_EggBG.SetActive(false);

		//开里面的窗口！！！～
		m_NowSence = Scene.DETAIL;
		// The DETAIL value set above is replaced in every listed case. Only an unrecognised draw
		// type falls back to MAINMENU.
		switch(m_DrawTpye)
		{
            case C2M_DrawCard.Colume.DrawComponent:
				m_OneDrawDetail.OpenDetail();
				m_NowSence = Scene.ONEDRAW;
				break;
			
            case C2M_DrawCard.Colume.DrawTenComponent:
				m_NowSence = Scene.TENDRAW;
				m_TenDrawDetail.OpenDetail();
				
				break;
            case C2M_DrawCard.Colume.ReputationType:
				m_OneDrawDetail.OpenDetail();
				m_NowSence = Scene.ONEDRAW;
				break;
			
            case C2M_DrawCard.Colume.ReputationTenType:
				m_NowSence = Scene.TENDRAW;
				m_TenDrawDetail.OpenDetail();
				
				break;
            case C2M_DrawCard.Colume.HighPointDrawComponent:
                m_OneDrawDetail.OpenDetail();
                m_NowSence = Scene.ONEDRAW;
                break;

            case C2M_DrawCard.Colume.HighPointDrawTenComponent:
                m_NowSence = Scene.TENDRAW;
                m_TenDrawDetail.OpenDetail();

                break;
			default:
				m_NowSence = Scene.MAINMENU;
				break;
		}

	}

    //OpenEffect
	IEnumerator OpenEffect()
	{
		// Each offset is the distance from resting position applied in Init, so the slide starts
		// where Init left the panel.
		Vector3 TitleMoveDis	= new Vector3(-370f, 0f, 0f);
		Vector3 MenuMoveDis		= new Vector3(700f, 0f, 0f);
		Vector3 DrawMoveDis		= new Vector3(300f, 0f, 0f);

		float fStartTime		= Time.time;
		
		// The loop advances by elapsed time rather than frame count, so the slide lasts
		// m_fMoveSpeed seconds at any frame rate.
		while( (Time.time - fStartTime) < m_fMoveSpeed )
		{
			// Progress runs from 0 to nearly 1. With m_fMoveSpeed 0.3, at 0.15 s the factor is 0.5
			// and the menu sits 350 units right of its resting point.
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_Title.transform.position			= m_TitleStartPos	+ TitleMoveDis * (1f - fFactor);
			m_Menu.transform.position			= m_MenuStartPos		+ MenuMoveDis * (1f - fFactor);
			m_DrawDetail.transform.position		= m_DrawDetailStartPos + DrawMoveDis * (1f - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		// The loop exits before the factor reaches 1, so the panels are set exactly to rest here.
		m_Title.transform.position			= m_TitleStartPos;
		m_Menu.transform.position			= m_MenuStartPos;
		m_DrawDetail.transform.position		= m_DrawDetailStartPos;
	}

    //LeaveEffect
	IEnumerator LeaveEffect(string pNextWnd)
	{
		// The same distances as OpenEffect, applied with a rising factor so the panels move back
		// off-screen.
		Vector3 TitleMoveDis	= new Vector3(-370f, 0f, 0f);
		Vector3 MenuMoveDis		= new Vector3(700f, 0f, 0f);
		Vector3 DrawMoveDis		= new Vector3(300f, 0f, 0f);
		
		float fStartTime		= Time.time;
		
		while( (Time.time - fStartTime) < m_fMoveSpeed )
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			// The offset grows with the factor, the mirror of OpenEffect.
			m_Title.transform.position			= m_TitleStartPos + TitleMoveDis		* fFactor;
			m_Menu.transform.position			= m_MenuStartPos + MenuMoveDis			* fFactor;
			m_DrawDetail.transform.position		= m_DrawDetailStartPos + DrawMoveDis	* fFactor;

			yield return new WaitForEndOfFrame();
		}
		
		m_Title.transform.position			= m_TitleStartPos + TitleMoveDis;
		m_Menu.transform.position			= m_MenuStartPos + MenuMoveDis;
		m_DrawDetail.transform.position		= m_DrawDetailStartPos + DrawMoveDis;

		// The lock is released only after the panels have finished leaving.
		m_MenuLock = false;
		
		m_Title.SetActive(false);
		m_Menu.SetActive(false);
		m_DrawDetail.SetActive(false);

		// The window name picks the next step. An empty name reopens the shop, and a null name
		// takes the final branch.
		if( pNextWnd == string.Empty )
		{
			m_ShopWndControll.StartOpen();
		}
		else if(pNextWnd == "DrawDetail")
		{
			m_NowSence = Scene.DRAWDETAIL;
			m_DrawDetailControl.Open();

		}
        else if (pNextWnd == "BuyPoint")
        {
            // For "BuyPoint" nothing further happens here; the menus stay hidden and the
            // controller is kept.
            yield break;
        }
		else
		{
            
            // Any other name is loaded through the main screen, and then this whole screen is
            // destroyed via its parent object.
            m_MainScreenControll.LoadNextWnd(pNextWnd);
            
			Destroy(transform.parent.gameObject);
		}
	}



    //ModelOpenEffect
	IEnumerator ModelOpenEffect()
	{

		// Slides the model background and model in from the right and the rare tip in from the
		// left, with the offsets Init used.
		Vector3 BGMoveDis	= new Vector3(700f, 0f, 0f);
		Vector3 ModelMoveDis	= new Vector3(700f, 0f, 0f);
		Vector3 RareTipMoveDis	= new Vector3(-500f, 0f, 0f);

		float fStartTime		= Time.time;
		
		while( (Time.time - fStartTime) < m_fMoveSpeed )
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_ModelBG.transform.position		= m_ModelBGStartPos		+ BGMoveDis * (1f - fFactor);
			m_Model.transform.position			= m_ModelStartPos		+ ModelMoveDis * (1f - fFactor);
			m_RareTip.transform.position		= m_RareTipStartPos		+ RareTipMoveDis * (1f - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		m_ModelBG.transform.position	= m_ModelBGStartPos;
		m_Model.transform.position		= m_ModelStartPos;
		m_RareTip.transform.position	= m_RareTipStartPos;

		// The rare sound plays only after the slide ends and only if EggOpenEnd activated the rare
		// tip for this result.
		if(true == m_RareTip.activeSelf)
		{
			AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/Rare");		
			if(clip!= null)
				NGUITools.PlaySound(clip);
		}
	}
}
