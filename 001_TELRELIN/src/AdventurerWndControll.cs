/*
 * Drives a three-level menu window: a main menu, an adventurer sub-menu and an item sub-menu, each
 * made of a title bar, a menu container, a clipping panel and a list of entries. Start finds the
 * MainScreenControll on the parent object, then Init parks every title, container and entry at its
 * hidden offset and StartOpen slides the main menu in. A Goto/Open button method takes m_MenuLock
 * and starts the current list's leave animation; each entry slides out on a staggered delay, and
 * entry 0 then starts the title's leave coroutine. That coroutine switches on the target name to
 * show a sub-menu, create or reopen a child screen, or hand off to MainScreenControll.LoadNextWnd
 * and destroy this window, and it releases the lock. m_NowScene records which level or child
 * screen is showing, and ChangeScene and TouchBack use it to route calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//파일명 AdventurerWndControll.cs

public class AdventurerWndControll : MonoBehaviour {

    /// <summary>
    /// Identifies which level or child screen is showing; ChangeScene and TouchBack switch on it,
    /// and TitleLeavel, AdventurerTitleLeavel and ItemTitleLeavel set it when they open something.
    /// </summary>
    public enum Scene
    {
        MAINMENU = 0,
        ADVENTURERMAINMENU,
        ITEMMAINMENU,
        ADVENTURERORGANIZE,
        ADVENTURERLIST,
        ADVENTURERSTRENGTHEN,
        ADVENTURERRANKUP,
        PECULIARITYCHANGE,
        SKILLCOMBINE,
        SKILLDELET,
        ADVENTURERDELET,
        ITEMLIST,
        ITEMWORKSHOP,
        SELLITEM
    }

#region 각종 변수
    //UI 오브젝트들
    public GameObject m_Title;
    /// <summary>
    /// Container that slides vertically: Init lowers it by 800, and StartOpen raises it by 800
    /// before its entries slide in.
    /// </summary>
    public GameObject m_Menu;

    public GameObject m_AdventurerTitle;
    public GameObject m_AdventurerMenu;

    public GameObject m_ItemTitle;
    public GameObject m_ItemMenu;

    public UIPanel m_MenuPanel;
    public UIPanel m_AdventurerMenuPanel;
    public UIPanel m_ItemMenuPanel;

    //이동 애니메이션 관련 변수들
    GameObject m_TSParent;
    /// <summary>
    /// World positions the titles hold at rest, recorded in Init before they are shifted; every
    /// title open and leave coroutine interpolates relative to these.
    /// </summary>
    Vector3 m_TitleStartPos;
    Vector3 m_AdventurerTitleStartPos;
    Vector3 m_ItemTitleStartPos;
    /// <summary>
    /// Entries of each level. Every open and leave coroutine indexes these by position, so the
    /// stagger order follows list order and entry 0 is the one that starts the title's leave.
    /// </summary>
    public List<GameObject> m_MenuList = new List<GameObject>();
    public List<GameObject> m_AdventurerMenuList = new List<GameObject>();
    public List<GameObject> m_ItemMenuList = new List<GameObject>();

    /// <summary>
    /// Step added per entry to the stagger delay; five steps is the longest wait any entry gets.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Used as the duration, in seconds, of every title and entry slide rather than as a speed.
    /// With 0.1 each slide finishes 0.1 s after it starts.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    //스크립트 변수들
    MainScreenControll m_MainScreenControll;
    
    //하위 스크립드들 변수
    public AdventurerOrganize m_AdventurerOrganize;
    /// <summary>
    /// Child screens. A field left null is filled the first time its screen is opened, from a
    /// prefab under Resources, and is reused after that.
    /// </summary>
    public AdventurerList m_AdventurerList;
    public AdventurerDelet m_AdventurerDelet;
    public AdventurerStrengthen m_AdventurerStrengthen;
    public PeculiarityChange m_PeculiarityChange;

    public AdventurerRankUp m_AdventurerRankup;
    public SkillCombine m_SkillCombine;
    public SkillDelet m_SkillDelet;

    public ItemListControll m_ItemListControll;
    public ItemWorkShopControll m_ItemWorkShopControll;
    /// <summary>
    /// Separate from m_ItemListControll although it uses the same ItemListControll type and the
    /// same prefab, so the sell list and the item list are two instances.
    /// </summary>
    public ItemListControll m_SellItemControll;

    /// <summary>
    /// Set to MAINMENU by StartOpen and to a child or sub-menu value by the leave coroutines; the
    /// three *MainMenu values make TouchBack quit the app.
    /// </summary>
    public Scene m_NowScene;
    /// <summary>
    /// Set by each button method before a leave animation starts and cleared only at the end of a
    /// title leave coroutine, so taps during the transition are ignored. ChangeScene does not check
    /// it.
    /// </summary>
    bool m_MenuLock;

    private static Dictionary<string, int> idToIndex_skills;
    private static Dictionary<string, int> idToIndex_peculiaritys;
    private static Dictionary<string, int> idToIndex_abilities;

#endregion

#region 각종 함수들
    /**********************
    *static 함수         *
    *********************/
    // Use this for initialization
	void Start () {
        // Needs a parent whose object carries MainScreenControll; the parent reference is used
        // only to fetch that component.
        m_TSParent = transform.parent.gameObject;
        m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();

        // Init must come first: it records the rest positions that StartOpen's TitleOpen slides
        // back to, and it applies the offsets StartOpen then reverses.
        Init();
        StartOpen();
	}
	
	// Update is called once per frame
	void Update () {

    }

    /**********************
    *전역 함수           *
    *********************/

    void OnDestroy()
    {
        // Raises a global flag when this window goes away, including through Destroy in the leave
        // coroutines' default branches.
        GData.g_NeedUnload = true;
    }

    //인터페이스 함수
    public void ChangeScene(string pNextWnd)
    {
        // An empty target does nothing, at this level and in the three leave helpers it calls.
        if (pNextWnd == string.Empty)
            return;

        // At one of the three menu levels the matching list leaves, and its title leave coroutine
        // then acts on pNextWnd. At a child screen the request goes to that screen's own
        // ChangeSence, so this window does not animate anything itself.
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
            {
                EndLeavel(pNextWnd);
            }break;
            case Scene.ADVENTURERMAINMENU:
            {
                AdventurerEndLeavel(pNextWnd);
            }break;
            case Scene.ITEMMAINMENU:
            {
                ItemEndLeavel(pNextWnd);
            }break;
            // Every child case assumes its field is already set; a screen that has never been
            // opened leaves the field null unless it was assigned in the inspector.
            case Scene.ADVENTURERORGANIZE:
            {
                m_AdventurerOrganize.ChangeScene(pNextWnd);
            }break;
            case Scene.ADVENTURERLIST:
            {
                m_AdventurerList.ChangeSence(pNextWnd);
            }break;
            case Scene.ADVENTURERDELET:
            {
                m_AdventurerDelet.ChangeSence(pNextWnd);
            }break;
            case Scene.ADVENTURERSTRENGTHEN:
            {
                m_AdventurerStrengthen.ChangeSence(pNextWnd);
            }break;
            case Scene.PECULIARITYCHANGE:
            {
                m_PeculiarityChange.ChangeSence(pNextWnd);
            } break;
            case Scene.ADVENTURERRANKUP:
            {
                m_AdventurerRankup.ChangeSence(pNextWnd);
            }break;
            case Scene.SKILLCOMBINE:
            {
                m_SkillCombine.ChangeSence(pNextWnd);
            }break;
            case Scene.SKILLDELET:
            {
                m_SkillDelet.ChangeSence(pNextWnd);
            }break;
            case Scene.ITEMLIST:
            {
                m_ItemListControll.ChangeSence(pNextWnd);
            } break;
            case Scene.ITEMWORKSHOP:
            {
                m_ItemWorkShopControll.ChangeSence(pNextWnd);
            } break;
            case Scene.SELLITEM:
            {
                m_SellItemControll.ChangeSence(pNextWnd);
            } break;
            default:
            {

            }break;
        }
    }

    //상단 타이틀바의 동전 아이콘 및 뒤로가기 버튼 메서드
    public void TouchBack()
    {
        // Back at any of the three menu levels quits the app through MainScreenControll. Inside a
        // child screen it is passed on to that screen's TouchBack.
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
                m_MainScreenControll.AppQuit();
                break;

            case Scene.ADVENTURERMAINMENU:
                m_MainScreenControll.AppQuit();
                break;

            case Scene.ITEMMAINMENU:
                m_MainScreenControll.AppQuit();
                break;

            // As in ChangeScene, the child field must already be set for the current scene.
            case Scene.ADVENTURERORGANIZE:
                m_AdventurerOrganize.TouchBack();
                break;

            case Scene.ADVENTURERLIST:
                m_AdventurerList.TouchBack();
                break;

            case Scene.ADVENTURERSTRENGTHEN:
                m_AdventurerStrengthen.TouchBack();
                break;

            case Scene.ADVENTURERRANKUP:
                m_AdventurerRankup.TouchBack();
                break;

            case Scene.ADVENTURERDELET:
                m_AdventurerDelet.TouchBack();
                break;

            case Scene.SKILLCOMBINE:
                m_SkillCombine.TouchBack();
                break;

            case Scene.SKILLDELET:
                m_SkillDelet.TouchBack();
                break;

            case Scene.PECULIARITYCHANGE:
                m_PeculiarityChange.TouchBack();
                break;

            case Scene.ITEMLIST:
                m_ItemListControll.TouchBack();
                break;

            case Scene.ITEMWORKSHOP:
                m_ItemWorkShopControll.TouchBack();
                break;

            case Scene.SELLITEM:
                m_SellItemControll.TouchBack();
                break;

            default:
                break;
        }
    }
#endregion

#region 각종 버튼 메서드
    /**********************
    *ON/OFF 함수         *
    *********************/
    void Init()
    {
        // Rest positions have to be read before the offsets below move the objects.
        m_TitleStartPos = m_Title.transform.position;
        m_AdventurerTitleStartPos = m_AdventurerTitle.transform.position;
        m_ItemTitleStartPos = m_ItemTitle.transform.position;

        // Hides each level: titles move 370 left and containers 800 down. StartOpen, TitleLeavel
        // and the other leave coroutines undo or reapply these exact amounts.
        m_Title.transform.position += new Vector3(-370.0f, 0.0f, 0.0f);
        m_Menu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);

        m_AdventurerTitle.transform.position += new Vector3(-370.0f, 0.0f, 0.0f);
        m_AdventurerMenu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);

        m_ItemTitle.transform.position += new Vector3(-370.0f, 0.0f, 0.0f);
        m_ItemMenu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);

        // Puts every entry's local x at -670, the offset that MenuOpen, AdventurerMenuOpen and
        // ItemMenuOpen slide back from to x = 0. The y and z values stay as laid out.
        foreach (GameObject Menu in m_MenuList) 
        {
            if (Menu.transform.localPosition.x != -670.0f)
                Menu.transform.localPosition = new Vector3(-670.0f, Menu.transform.localPosition.y, Menu.transform.localPosition.z);
        }

        foreach (GameObject Menu in m_AdventurerMenuList)
        {
            if (Menu.transform.localPosition.x != -670.0f)
                Menu.transform.localPosition = new Vector3(-670.0f, Menu.transform.localPosition.y, Menu.transform.localPosition.z);
        }

        foreach (GameObject Menu in m_ItemMenuList)
        {
            if (Menu.transform.localPosition.x != -670.0f)
                Menu.transform.localPosition = new Vector3(-670.0f, Menu.transform.localPosition.y, Menu.transform.localPosition.z);
        }

        // Only the main level starts active; the adventurer and item levels are turned on when a
        // leave coroutine opens them.
        m_Title.SetActive(true);
        m_Menu.SetActive(true);

        m_AdventurerTitle.SetActive(false);
        m_AdventurerMenu.SetActive(false);

        m_ItemTitle.SetActive(false);
        m_ItemMenu.SetActive(false);
    }
#region 열고 닫는 함수들
    public void StartOpen()
    {
        // Opens the main menu with no follow-up action.
        StartOpen(0);
    }

    //초기 시작 유아이 움직임 함수(완성)
    public void StartOpen(int nParam)
    {
        // Scene is set at once, though the slide-in coroutines are still running.
        m_NowScene = Scene.MAINMENU;

        NGUITools.SetActive(m_Title, true);
        NGUITools.SetActive(m_Menu, true);

        // Reverses Init's 800 downward shift. After TitleLeavel the container sits at world (0,
        // -800, 0), so this puts it at (0, 0, 0).
        m_Menu.transform.position += new Vector3(0.0f, 800.0f, 0.0f);

        // Title and entries animate in parallel coroutines; TitleOpen works from m_TitleStartPos,
        // not from the current position.
        StartCoroutine(TitleOpen());

        // Dividing the panel clip range y by -130 gives nUpLimit, and nDownLimit is 5 past it.
        // Entries before nUpLimit start at once, entries past nDownLimit wait five steps, and
        // those between wait one step per index from nUpLimit. With clip y = -260 and a step of
        // 0.05: nUpLimit 2, nDownLimit 7. Entries 0 and 1 wait 0, entries 2 to 7 wait 0 to 0.25,
        // and entry 8 onward waits 0.25. Casting to int truncates toward zero, so -390.5 / -130
        // gives 3.
        int nUpLimit = (int)(m_MenuPanel.clipRange.y / -130.0f);
        int nDownLimit = (int)(m_MenuPanel.clipRange.y / -130.0f) + 5;
        float fDelayTime = 0.0f;

        // Each entry gets its own MenuOpen coroutine. nParam is passed through, but MenuOpen does
        // not read it.
        for (int i = 0; i < m_MenuList.Count; ++i)
        {
            if (i < nUpLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 0;
            }
            else if (i > nDownLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 5;
            }
            else
            {
                fDelayTime = m_fMoveTimeDelta * (i - nUpLimit);
            }

            StartCoroutine(MenuOpen(i, fDelayTime, nParam));
        }

        // Entry 3 is shown only when GData.g_cItemSwitch is 1, so the list needs at least four
        // entries. After this, an nParam of 4 calls GotoAdventurerStrengthen, which takes the lock
        // and starts the adventurer list's leave with that target while the main menu is still
        // sliding in.
        if (GData.g_cItemSwitch == 1)
            m_MenuList[3].SetActive(true);
        else
            m_MenuList[3].SetActive(false);

        //Param 이 4일때는 모험가 강화 화면으로 이동
        if (nParam == 4)
            GotoAdventurerStrengthen();
    }

    //메뉴리스트를 끄는 함수 (완성)
    void EndLeavel(string pNextWnd)
    {
        // ChangeScene checks for an empty target too, but the button methods call this method
        // directly.
        if (pNextWnd == string.Empty)
            return;

        // Uses the same window as StartOpen with the delays mirrored, so the slide-out runs bottom
        // to top. Entries past nDownLimit go at once, entries before nUpLimit wait five steps, and
        // those between wait nDownLimit - i steps. With nUpLimit 2 and a step of 0.05: entry 7
        // waits 0, entry 2 waits 0.25, and entries 0 and 1 wait 0.25.
        int nUpLimit = (int)(m_MenuPanel.clipRange.y / -130.0f);
        int nDownLimit = (int)(m_MenuPanel.clipRange.y / -130.0f) + 5;
        float fDelayTime = 0.0f;

        // Starting from the end means the coroutines are started in reverse index order. Entry 0
        // is the one that then starts TitleLeavel with pNextWnd. When nUpLimit is zero or more,
        // entry 0 always waits the full five steps, so the title leaves after the other entries'
        // delays.
        for (int i = m_MenuList.Count - 1; i >= 0; --i)
        {
            if (i < nUpLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nDownLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fDelayTime = m_fMoveTimeDelta * (nDownLimit - i);
            }

            // pNextWnd travels through each coroutine, but only index 0 acts on it.
            StartCoroutine(MenuLeavel(i, pNextWnd, fDelayTime));
        }
    }

    /// <summary>
    /// Adventurer-level version of EndLeavel: same mirrored stagger computed from the adventurer
    /// panel, with entry 0 handing pNextWnd to AdventurerTitleLeavel.
    /// </summary>
    void AdventurerEndLeavel(string pNextWnd)
    {
        if (pNextWnd == string.Empty)
            return;

        int nUpLimit = (int)(m_AdventurerMenuPanel.clipRange.y / -130.0f);
        int nDownLimit = (int)(m_AdventurerMenuPanel.clipRange.y / -130.0f) + 5;
        float fDelayTime = 0.0f;

        for (int i = m_AdventurerMenuList.Count - 1; i >= 0; --i)
        {
            if (i < nUpLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nDownLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fDelayTime = m_fMoveTimeDelta * (nDownLimit - i);
            }

            StartCoroutine(AdventurerMenuLeavel(i, pNextWnd, fDelayTime));
        }
    }

    /// <summary>
    /// Item-level version of EndLeavel: same stagger computed from the item panel, with entry 0
    /// handing pNextWnd to ItemTitleLeavel.
    /// </summary>
    void ItemEndLeavel(string pNextWnd)
    {
        if (pNextWnd == string.Empty)
            return;

        int nUpLimit = (int)(m_ItemMenuPanel.clipRange.y / -130.0f);
        int nDownLimit = (int)(m_ItemMenuPanel.clipRange.y / -130.0f) + 5;
        float fDelayTime = 0.0f;

        for (int i = m_ItemMenuList.Count - 1; i >= 0; --i)
        {
            if (i < nUpLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 5;
            }
            else if (i > nDownLimit)
            {
                fDelayTime = m_fMoveTimeDelta * 0;
            }
            else
            {
                fDelayTime = m_fMoveTimeDelta * (nDownLimit - i);
            }

            StartCoroutine(ItemMenuLeavel(i, pNextWnd, fDelayTime));
        }
    }
#endregion

#region 액자 기능 함수들
    /******************************
    *유아이 관련 함수             *
    *****************************/
    //메인메뉴 첫화면에서 각종 화면들 여는 메서드(완성)
    public void OpenAdventurerMainMenuList()
    {
        // Every button method follows this pattern: return if a transition holds the lock, take
        // it, then start a leave whose title coroutine releases it.
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        // The main list leaves, and TitleLeavel then opens the adventurer sub-menu in place of
        // handing off to another window.
        EndLeavel("AdventurerMainMenuList");
    }

    public void OpenItemMainMenuList()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        // TitleLeavel's ItemMainMenuList branch brings in the item sub-menu.
        EndLeavel("ItemMainMenuList");
    }

    //뒤로가기 버튼을 각종 화면에서 쓰는 메서드(완성)
    void BackToMenuList()
    {
        // "Back" makes AdventurerTitleLeavel call StartOpen, which brings the main menu in again.
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("Back");
    }

    /// <summary>
    /// Item-level counterpart: ItemTitleLeavel handles "Back" by calling StartOpen.
    /// </summary>
    void BackToMenuList2()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        ItemEndLeavel("Back");
    }
#endregion

#region 각종 화면 여는 버튼 메서드
    /********************************
    *화면전환-액자 부분 함수         *
    ********************************/

    //메인 메뉴 화면
    void GotoAdventurerOrganize()
    {
        // Opened from the main list: TitleLeavel creates or reuses the organize screen.
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        EndLeavel("AdventurerOrganize");
    }

    /// <summary>
    /// Also leaves the main list; TitleLeavel creates or reuses the adventurer list screen.
    /// </summary>
    void GotoAdventurerList()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        EndLeavel("AdventurerList");
    }

    /// <summary>
    /// Leaves the adventurer list with the target "AdventurerDelet". AdventurerTitleLeavel loads
    /// that screen from the 06_AdventurerSell prefab.
    /// </summary>
    void GotoAdventurerSell()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("AdventurerDelet");
    }

    /// <summary>
    /// Public so StartOpen can chain into it when nParam is 4.
    /// </summary>
    public void GotoAdventurerStrengthen()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("AdventurerStrengthen");
    }

    /// <summary>
    /// Adventurer-level target; AdventurerTitleLeavel opens the rank-up screen.
    /// </summary>
    public void GotoAdventurerRankUp()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("AdventurerRankUp");
    }

    /// <summary>
    /// Adventurer-level target; AdventurerTitleLeavel opens the skill combine screen.
    /// </summary>
    public void GotoSkillCombine()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("SkillCombine");
    }

    /// <summary>
    /// Adventurer-level target; AdventurerTitleLeavel opens the skill delete screen.
    /// </summary>
    public void GotoSkillDelet()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("SkillDelet");
    }

    /// <summary>
    /// Adventurer-level target; AdventurerTitleLeavel opens the peculiarity change screen.
    /// </summary>
    public void GotoPeculiarityChange()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        AdventurerEndLeavel("PeculiarityChange");
    }

    //각종 화면으로 이동 함수
    public void GotoItemList()
    {
        // Opens the shared item list screen with argument 0.
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        ItemEndLeavel("ItemList");
    }

    /// <summary>
    /// Opens the same m_ItemListControll instance as GotoItemList, but ItemTitleLeavel calls
    /// Open(4) instead of Open(0).
    /// </summary>
    public void GotoEquipList()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        ItemEndLeavel("EquipList");
    }

    /// <summary>
    /// Item-level target; ItemTitleLeavel opens the workshop screen.
    /// </summary>
    public void GotoItemWorkShop()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        ItemEndLeavel("ItemWorkShop");
    }

    /// <summary>
    /// Opens the second ItemListControll instance, m_SellItemControll, with argument 2.
    /// </summary>
    public void GotoSellItemList()
    {
        if (m_MenuLock)
            return;
        m_MenuLock = true;

        ItemEndLeavel("SellItem");
    }
#endregion
#endregion

#region 유아이 움직일때 쓰는 코루틴 메서드들(완성)
    /********************************
    *유아이 애니메이션 관련 코루틴 함수*
    ********************************/
//오픈 된 화면이 들어오는 애니메이션 함수
    IEnumerator TitleOpen()
    {
        // Linear slide from 370 left of the rest position back to it. fFactor runs from 0 to 1
        // over m_fMoveSpeed seconds, so with 0.1 s at 0.05 s the title sits 185 left of rest.
        float fMoveTime = m_fMoveSpeed;
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        // Steps once per frame, so the number of steps depends on frame rate; the slide's length
        // in time does not.
        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        // The loop ends with fFactor just below 1, so the exact rest position is set here.
        m_Title.transform.position = m_TitleStartPos;

        yield break;
    }

    /// <summary>
    /// Same slide as TitleOpen, for the adventurer title and its recorded rest position.
    /// </summary>
    IEnumerator AdventurerTitleOpen()
    {
        float fMoveTime = m_fMoveSpeed;
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_AdventurerTitle.transform.position = m_AdventurerTitleStartPos + TitleMoveDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_AdventurerTitle.transform.position = m_AdventurerTitleStartPos;

        yield break;
    }

    /// <summary>
    /// Same slide as TitleOpen, for the item title.
    /// </summary>
    IEnumerator ItemTitleOpen()
    {
        float fMoveTime = m_fMoveSpeed;
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_ItemTitle.transform.position = m_ItemTitleStartPos + TitleMoveDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_ItemTitle.transform.position = m_ItemTitleStartPos;

        yield break;
    }

    //메뉴리스트들이 슥~ 들어오는 Open 코루틴
    IEnumerator MenuOpen(int nIndex, float fDelayTime, int nParam)
    {
        // Delay comes from the stagger computed in StartOpen.
        yield return new WaitForSeconds(fDelayTime);

        float fMoveTime = m_fMoveSpeed;
        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        // Target is local x = 0 with the entry's current y and z. The slide starts at x = -670,
        // where Init or a previous MenuLeavel left it.
        Vector3 StartPos = new Vector3(0.0f, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos;

        // Only the last entry clears TransparentMark and sets repositionClipping on the panel's
        // UIDraggablePanel, and only if the mark is still active. The last entry is not always the
        // last one to finish, since entries before nUpLimit wait less.
        if (nIndex == m_MenuList.Count - 1 && m_MainScreenControll.TransparentMark.activeSelf)
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
            m_MenuPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;
        }

        yield break;
    }

    /// <summary>
    /// Adventurer-level copy of MenuOpen, with the same end step on the last entry.
    /// </summary>
    IEnumerator AdventurerMenuOpen(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        float fMoveTime = m_fMoveSpeed;
        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_AdventurerMenuList[nIndex].transform.localPosition.y, m_AdventurerMenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_AdventurerMenuList[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_AdventurerMenuList[nIndex].transform.localPosition = StartPos;

        if (nIndex == m_AdventurerMenuList.Count - 1 && m_MainScreenControll.TransparentMark.activeSelf)
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
            m_AdventurerMenuPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;
        }

        yield break;
    }

    /// <summary>
    /// Item-level copy of MenuOpen.
    /// </summary>
    IEnumerator ItemMenuOpen(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        float fMoveTime = m_fMoveSpeed;
        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_ItemMenuList[nIndex].transform.localPosition.y, m_ItemMenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_ItemMenuList[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_ItemMenuList[nIndex].transform.localPosition = StartPos;

        if (nIndex == m_ItemMenuList.Count - 1 && m_MainScreenControll.TransparentMark.activeSelf)
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
            m_ItemMenuPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;
        }

        yield break;
    }

    //오픈된 화면이 나가는 애니메이션(완성)
    IEnumerator TitleLeavel(string pNextWnd)
    {
        // Reverse of TitleOpen: slides the title from rest to 370 left over m_fMoveSpeed seconds,
        // then acts on pNextWnd.
        float fMoveTime = m_fMoveSpeed;
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        // Sets the exact hidden positions. The container is placed at absolute (0, -800, 0), not
        // shifted by -800 as the other two levels' containers are.
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;
        // StartOpen later adds 800 to this, so the main container comes back at world (0, 0, 0)
        // whatever its original position was.
        m_Menu.transform.position = new Vector3(0.0f, -800.0f, 0.0f);

        // Targets are the strings passed by the button methods and ChangeScene. A string with no
        // case here goes to the default branch.
        switch (pNextWnd)
        {
            case "AdventurerOrganize":
                {
                    // Lazy creation: the prefab is loaded from Resources, instantiated, parented
                    // under this window and cached in the field, so later opens reuse it.
                    if (m_AdventurerOrganize == null)
                    {
                        GameObject Organize = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/02_AdventurerOrganize")) as GameObject;
                        Organize.transform.parent = transform;
                        m_AdventurerOrganize = Organize.GetComponent<AdventurerOrganize>();
                    }

                    // Scene is updated before Open so that later ChangeScene and TouchBack calls
                    // go to this screen.
                    m_NowScene = Scene.ADVENTURERORGANIZE;
                    m_AdventurerOrganize.gameObject.SetActive(true);
                    m_AdventurerOrganize.Open();
                    // These references are assigned after Open returns, on every open.
                    m_AdventurerOrganize.m_MainScreenControll = m_MainScreenControll;
                    m_AdventurerOrganize.m_AdventurerWndControll = this;
                } break;

            case "AdventurerList":
                {
                    if (m_AdventurerList == null)
                    {
                        GameObject ADList = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/03_AdventurerList")) as GameObject;
                        ADList.transform.parent = transform;
                        m_AdventurerList = ADList.GetComponent<AdventurerList>();
                    }

                    m_NowScene = Scene.ADVENTURERLIST;
                    m_AdventurerList.gameObject.SetActive(true);
                    m_AdventurerList.Open();
                    m_AdventurerList.m_MainScreenControll = m_MainScreenControll;
                    m_AdventurerList.m_AdventurerWndControll = this;
                } break;

            // Brings in the adventurer level the way StartOpen brings in the main level: activate,
            // raise the container 800, slide the title, then stagger the entries with the same
            // window formula, here read from the adventurer panel.
            case "AdventurerMainMenuList":
                {
                    m_NowScene = Scene.ADVENTURERMAINMENU;

                    NGUITools.SetActive(m_AdventurerTitle, true);
                    NGUITools.SetActive(m_AdventurerMenu, true);

                    m_AdventurerMenu.transform.position += new Vector3(0.0f, 800.0f, 0.0f);

                    StartCoroutine(AdventurerTitleOpen());

                    // Same formula as in StartOpen: with the adventurer panel's clip y at -130,
                    // nUpLimit is 1 and nDownLimit is 6.
                    int nUpLimit = (int)(m_AdventurerMenuPanel.clipRange.y / -130.0f);
                    int nDownLimit = (int)(m_AdventurerMenuPanel.clipRange.y / -130.0f) + 5;
                    float fDelayTime = 0.0f;

                    for (int i = 0; i < m_AdventurerMenuList.Count; ++i)
                    {
                        if (i < nUpLimit)
                        {
                            fDelayTime = m_fMoveTimeDelta * 0;
                        }
                        else if (i > nDownLimit)
                        {
                            fDelayTime = m_fMoveTimeDelta * 5;
                        }
                        else
                        {
                            fDelayTime = m_fMoveTimeDelta * (i - nUpLimit);
                        }

                        StartCoroutine(AdventurerMenuOpen(i, fDelayTime));
                    }
                } break;

            case "ItemMainMenuList":
                {
                    m_NowScene = Scene.ITEMMAINMENU;

                    NGUITools.SetActive(m_ItemTitle, true);
                    NGUITools.SetActive(m_ItemMenu, true);

                    m_ItemMenu.transform.position += new Vector3(0.0f, 800.0f, 0.0f);

                    StartCoroutine(ItemTitleOpen());

                    int nUpLimit = (int)(m_ItemMenuPanel.clipRange.y / -130.0f);
                    int nDownLimit = (int)(m_ItemMenuPanel.clipRange.y / -130.0f) + 5;
                    float fDelayTime = 0.0f;

                    for (int i = 0; i < m_ItemMenuList.Count; ++i)
                    {
                        if (i < nUpLimit)
                        {
                            fDelayTime = m_fMoveTimeDelta * 0;
                        }
                        else if (i > nDownLimit)
                        {
                            fDelayTime = m_fMoveTimeDelta * 5;
                        }
                        else
                        {
                            fDelayTime = m_fMoveTimeDelta * (i - nUpLimit);
                        }

                        StartCoroutine(ItemMenuOpen(i, fDelayTime));
                    }
                } break;

            // Any other name is passed to MainScreenControll.LoadNextWnd and this window is
            // destroyed. Unity's Destroy takes effect after the current frame's updates, so the
            // lines after the switch still run.
            default:
                {
                    m_MainScreenControll.LoadNextWnd(pNextWnd);
                    Destroy(gameObject);
                }break;
        }

        // Releases the lock taken by the button method, whichever branch ran.
        m_MenuLock = false;

        // The main level is turned off after a sub-menu or child screen has been shown, not
        // before.
        NGUITools.SetActive(m_Title, false);
        NGUITools.SetActive(m_Menu, false);

        yield break;
    }

    IEnumerator AdventurerTitleLeavel(string pNextWnd)
    {
        // Adventurer-level copy of TitleLeavel's slide. Its switch handles "Back" and the five
        // adventurer child screens.
        float fMoveTime = m_fMoveSpeed;
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_AdventurerTitle.transform.position = m_AdventurerTitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_AdventurerTitle.transform.position = m_AdventurerTitleStartPos + TitleMoveDis;
        // Relative shift, so it cancels the +800 applied when this level was opened.
        m_AdventurerMenu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);

        switch (pNextWnd)
        {
            // Re-enters the main menu through StartOpen(0). That sets m_NowScene to MAINMENU and
            // starts the main slide-in, while the adventurer level is turned off just below.
            case "Back":
                {
                    StartOpen();
                }break;

            case "AdventurerStrengthen":
                {
                    // Same lazy create-and-cache pattern as in TitleLeavel, loaded from the
                    // adventurer screen prefabs.
                    if (m_AdventurerStrengthen == null)
                    {
                        GameObject ADStrengthen = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/04_AdventurerStrengthen")) as GameObject;
                        ADStrengthen.transform.parent = transform;
                        m_AdventurerStrengthen = ADStrengthen.GetComponent<AdventurerStrengthen>();
                    }

                    m_NowScene = Scene.ADVENTURERSTRENGTHEN;
                    m_AdventurerStrengthen.gameObject.SetActive(true);
                    m_AdventurerStrengthen.Open();
                    m_AdventurerStrengthen.m_MainScreenControll = m_MainScreenControll;
                    m_AdventurerStrengthen.m_AdventurerWndControll = this;
                }break;

            case "AdventurerRankUp":
                {
                    if (m_AdventurerRankup == null)
                    {
                        GameObject RankUp = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/05_AdventurerRankUp")) as GameObject;
                        RankUp.transform.parent = transform;
                        m_AdventurerRankup = RankUp.GetComponent<AdventurerRankUp>();
                    }

                    m_NowScene = Scene.ADVENTURERRANKUP;
                    m_AdventurerRankup.gameObject.SetActive(true);
                    m_AdventurerRankup.Open();
                    m_AdventurerRankup.m_MainScreenControll = m_MainScreenControll;
                    m_AdventurerRankup.m_AdventurerWndControll = this;
                }break;

            case "PeculiarityChange":
                {
                    if (m_PeculiarityChange == null)
                    {
                        GameObject PEChange = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/09_PeculiarityChange")) as GameObject;
                        PEChange.transform.parent = transform;
                        m_PeculiarityChange = PEChange.GetComponent<PeculiarityChange>();
                    }

                    m_NowScene = Scene.PECULIARITYCHANGE;
                    m_PeculiarityChange.gameObject.SetActive(true);
                    m_PeculiarityChange.Open();
                    m_PeculiarityChange.m_MainScreenControll = m_MainScreenControll;
                    m_PeculiarityChange.m_AdventurerWndControll = this;
                } break;

            case "SkillCombine":
                {
                    if (m_SkillCombine == null)
                    {
                        GameObject SKCombine = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/07_SkillCombine")) as GameObject;
                        SKCombine.transform.parent = transform;
                        m_SkillCombine = SKCombine.GetComponent<SkillCombine>();
                    }

                    m_NowScene = Scene.SKILLCOMBINE;
                    m_SkillCombine.gameObject.SetActive(true);
                    m_SkillCombine.Open();
                    m_SkillCombine.m_MainScreenControll = m_MainScreenControll;
                    m_SkillCombine.m_AdventurerWndControll = this;
                } break;

            case "SkillDelet":
                {
                    if (m_SkillDelet == null)
                    {
                        GameObject SKDelet = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/08_SkillDelet")) as GameObject;
                        SKDelet.transform.parent = transform;
                        m_SkillDelet = SKDelet.GetComponent<SkillDelet>();
                    }

                    m_NowScene = Scene.SKILLDELET;
                    m_SkillDelet.gameObject.SetActive(true);
                    m_SkillDelet.Open();
                    m_SkillDelet.m_MainScreenControll = m_MainScreenControll;
                    m_SkillDelet.m_AdventurerWndControll = this;
                } break;

            // The scene and field say "delet", but the prefab loaded is 06_AdventurerSell.
            case "AdventurerDelet":
                {
                    if (m_AdventurerDelet == null)
                    {
                        GameObject ADDelet = Instantiate(Resources.Load("THSGUIEx/AdventurerWnd/06_AdventurerSell")) as GameObject;
                        ADDelet.transform.parent = transform;
                        m_AdventurerDelet = ADDelet.GetComponent<AdventurerDelet>();
                    }

                    m_NowScene = Scene.ADVENTURERDELET;
                    m_AdventurerDelet.gameObject.SetActive(true);
                    m_AdventurerDelet.Open();
                    m_AdventurerDelet.m_MainScreenControll = m_MainScreenControll;
                    m_AdventurerDelet.m_AdventurerWndControll = this;
                } break;

            // Unknown targets hand off to LoadNextWnd and destroy this window, as in TitleLeavel.
            default:
                {
                    m_MainScreenControll.LoadNextWnd(pNextWnd);
                    Destroy(gameObject);
                } break;
        }

        // Lock release and deactivation happen after the switch for every branch, including
        // "Back".
        m_MenuLock = false;

        NGUITools.SetActive(m_AdventurerTitle, false);
        NGUITools.SetActive(m_AdventurerMenu, false);

        yield break;
    }

    IEnumerator ItemTitleLeavel(string pNextWnd)
    {
        // Item-level copy of TitleLeavel's slide, handling "Back", the two item-list modes, the
        // workshop and selling.
        float fMoveTime = m_fMoveSpeed;
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_ItemTitle.transform.position = m_ItemTitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_ItemTitle.transform.position = m_ItemTitleStartPos + TitleMoveDis;
        // Undoes the +800 from the ItemMainMenuList branch of TitleLeavel.
        m_ItemMenu.transform.position += new Vector3(0.0f, -800.0f, 0.0f);

        switch (pNextWnd)
        {
            // Returns to the main menu through StartOpen, as the adventurer level does.
            case "Back":
                {
                    StartOpen();
                } break;

            // ItemList and EquipList share m_ItemListControll and set the same scene value. They
            // differ only in the argument passed to Open: 0 here, 4 for EquipList.
            case "ItemList":
                {
                    if (m_ItemListControll == null)
                    {
                        GameObject ItemList = Instantiate(Resources.Load("THSGUIEx/ItemWnd/ItemList")) as GameObject;
                        ItemList.transform.parent = transform;
                        m_ItemListControll = ItemList.GetComponent<ItemListControll>();
                    }

                    m_NowScene = Scene.ITEMLIST;
                    m_ItemListControll.gameObject.SetActive(true);
                    m_ItemListControll.Open(0);
                    m_ItemListControll.m_MainScreenControll = m_MainScreenControll;
                    m_ItemListControll.m_AdventurerWndControll = this;
                } break;

            // If ItemList has already created the instance, this reuses it.
            case "EquipList":
                {
                    if (m_ItemListControll == null)
                    {
                        GameObject ItemList = Instantiate(Resources.Load("THSGUIEx/ItemWnd/ItemList")) as GameObject;
                        ItemList.transform.parent = transform;
                        m_ItemListControll = ItemList.GetComponent<ItemListControll>();
                    }

                    m_NowScene = Scene.ITEMLIST;
                    m_ItemListControll.gameObject.SetActive(true);
                    m_ItemListControll.Open(4);
                    m_ItemListControll.m_MainScreenControll = m_MainScreenControll;
                    m_ItemListControll.m_AdventurerWndControll = this;
                } break;

            case "ItemWorkShop":
                {
                    if (m_ItemWorkShopControll == null)
                    {
                        GameObject ItemWorkShop = Instantiate(Resources.Load("THSGUIEx/ItemWnd/WorkShop")) as GameObject;
                        ItemWorkShop.transform.parent = transform;
                        m_ItemWorkShopControll = ItemWorkShop.GetComponent<ItemWorkShopControll>();
                    }

                    m_NowScene = Scene.ITEMWORKSHOP;
                    m_ItemWorkShopControll.gameObject.SetActive(true);
                    m_ItemWorkShopControll.Open();
                    m_ItemWorkShopControll.m_MainScreenControll = m_MainScreenControll;
                    m_ItemWorkShopControll.m_AdventurerWndControll = this;
                } break;

            // Creates its own instance from the ItemList prefab and stores it in
            // m_SellItemControll, then sets SELLITEM and calls Open(2).
            case "SellItem":
                {
                    if (m_SellItemControll == null)
                    {
                        GameObject ItemList = Instantiate(Resources.Load("THSGUIEx/ItemWnd/ItemList")) as GameObject;
                        ItemList.transform.parent = transform;
                        m_SellItemControll = ItemList.GetComponent<ItemListControll>();
                    }

                    m_NowScene = Scene.SELLITEM;
                    m_SellItemControll.gameObject.SetActive(true);
                    m_SellItemControll.Open(2);
                    m_SellItemControll.m_MainScreenControll = m_MainScreenControll;
                    m_SellItemControll.m_AdventurerWndControll = this;
                } break;

            // Unknown targets go to LoadNextWnd, and this window is destroyed.
            default:
                {
                    m_MainScreenControll.LoadNextWnd(pNextWnd);
                    Destroy(gameObject);
                } break;
        }

        // Clears the lock taken by GotoItemList, GotoEquipList, GotoItemWorkShop, GotoSellItemList
        // or BackToMenuList2.
        m_MenuLock = false;

        NGUITools.SetActive(m_ItemTitle, false);
        NGUITools.SetActive(m_ItemMenu, false);

        yield break;
    }

    IEnumerator MenuLeavel(int nIndex, string pNextWnd, float fDelayTime)
    {
        // Delay comes from EndLeavel's mirrored stagger.
        yield return new WaitForSeconds(fDelayTime);

        float fMoveTime = m_fMoveSpeed;
        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        // Always slides from local x = 0 to x = -670, keeping y and z, whatever the entry's x was
        // when the coroutine started.
        Vector3 StartPos = new Vector3(0.0f, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        // Leaves the entry at exactly -670, where MenuOpen expects it next time.
        m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;

        // Only entry 0 starts the title's leave, so the target is acted on once, after that
        // entry's own slide has finished.
        if (nIndex == 0)
        {
            StartCoroutine(TitleLeavel(pNextWnd));
        }

        yield break;
    }

    IEnumerator AdventurerMenuLeavel(int nIndex, string pNextWnd, float fDelayTime)
    {
        // Adventurer-level copy of MenuLeavel; entry 0 starts AdventurerTitleLeavel.
        yield return new WaitForSeconds(fDelayTime);

        float fMoveTime = m_fMoveSpeed;
        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_AdventurerMenuList[nIndex].transform.localPosition.y, m_AdventurerMenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_AdventurerMenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_AdventurerMenuList[nIndex].transform.localPosition = StartPos + MovDis;

        // The single hand-off point from the adventurer entry slides to the target switch in
        // AdventurerTitleLeavel.
        if (nIndex == 0)
        {
            StartCoroutine(AdventurerTitleLeavel(pNextWnd));
        }

        yield break;
    }

    IEnumerator ItemMenuLeavel(int nIndex, string pNextWnd, float fDelayTime)
    {
        // Item-level copy of MenuLeavel; entry 0 starts ItemTitleLeavel.
        yield return new WaitForSeconds(fDelayTime);

        float fMoveTime = m_fMoveSpeed;
        Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_ItemMenuList[nIndex].transform.localPosition.y, m_ItemMenuList[nIndex].transform.localPosition.z);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < fMoveTime)
        {
            float fFactor = (Time.time - fStartTime) / fMoveTime;
            m_ItemMenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_ItemMenuList[nIndex].transform.localPosition = StartPos + MovDis;

        // The single hand-off point from the item entry slides to the target switch in
        // ItemTitleLeavel.
        if (nIndex == 0)
        {
            StartCoroutine(ItemTitleLeavel(pNextWnd));
        }

        yield break;
    }
#endregion
}
