/*
 * Drives the guild window: on opening it either asks the server for the player's own guild or
 * builds a scrolling list of guild rows from GData.PlayerParams.m_GuildList and slides the rows,
 * header buttons and search bar in with timed coroutines. m_NowScene routes back presses and scene
 * changes to the main list, the sort popup, the create page or MyGuildControl. m_MenuLock blocks
 * new input while an animation or request is under way; it is cleared when an open animation ends,
 * a dialog is dismissed, a timeout arrives or the list is rebuilt. Leaving slides rows out in
 * reverse order, then the header, and only then opens the next window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildWndControl : MonoBehaviour {

    public GameObject m_MainPage;
    public GameObject m_MyGuildPage;
    public GameObject m_CreatePage;
    public GameObject m_BackBtn;
    public GameObject m_MyGuildBtn;
    public GameObject m_DownSearch;
    public GameObject m_Order;
    public GameObject m_Grid;

    public UILabel m_OrderWord;
    public UIInput m_SearchGuild;
    public UILabel m_MyGuildLabel;

    public UIPanel m_MainPanel;

    /// <summary>
    /// One row component per entry in GData.PlayerParams.m_GuildList, in the same order; index i
    /// sits at local y = -130 * i.
    /// </summary>
    List<GuildBtnSet> m_GuildList = new List<GuildBtnSet>();

    /// <summary>
    /// Resting positions read by Init; the slide coroutines interpolate to or from these, so they
    /// must hold the on-screen layout.
    /// </summary>
    Vector3 BackStartPos;
    Vector3 MyGuildStartPos;
    Vector3 DownSearchStartPos;
    Vector3 OrderStartScale;

    public MainScreenControll m_MainScreenControll;
    public FriendWndControll m_FriendWndControll;
    public MyGuildControl m_MyGuildControl;
    public CreateGuildControl m_CreateGuildControl;

    /// <summary>
    /// Re-entry guard: while true, Open, Leave, OrderTouch and the search and sort handlers return
    /// without doing anything.
    /// </summary>
    bool m_MenuLock = false;

    public enum Scene
    {
        MAIN,
        MYGUILD,
        CREATEGUILD,
        ORDER,
    }

    public Scene m_NowScene = Scene.MAIN;

    #region Action Speed
    /// <summary>
    /// Stagger in seconds between rows; row i of the opening list starts i * 0.05 s after row 0.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Used as the duration in seconds of every slide or zoom, not as a speed.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;
    #endregion

    /// <summary>
    /// Only MAIN and MYGUILD react; a change requested while the create page or sort popup is
    /// showing is ignored.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave(pNextWnd);
                break;
            case Scene.MYGUILD:
                m_MyGuildControl.ChangeScene(pNextWnd);
                break;
            default:
                break;
        }
    }

    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Back();
                break;
            case Scene.MYGUILD:
                m_MyGuildControl.TouchBack();
                break;
            case Scene.CREATEGUILD:
                CloseCreatePage();
                break;
            case Scene.ORDER:
                OrderTouch();
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Must run only while the widgets are at their resting layout, because it stores the current
    /// positions as the start values and then pushes the widgets off-screen and shrinks the sort
    /// popup by 0.99 on x and y. Resume puts them back so a later call reads correct values.
    /// </summary>
    void Init()
    {
        BackStartPos = m_BackBtn.transform.position;
        MyGuildStartPos = m_MyGuildBtn.transform.position;
        DownSearchStartPos = m_DownSearch.transform.position;
        OrderStartScale = m_Order.transform.localScale;

        m_BackBtn.transform.position += new Vector3(-370, 0, 0);
        m_MyGuildBtn.transform.position += new Vector3(300, 0, 0);
        m_DownSearch.transform.position += new Vector3(0, -100, 0);

        m_Order.transform.localScale += new Vector3(-0.99f, -0.99f, 0);
    }

    /// <summary>
    /// Hides the main page and puts every header widget back to its stored resting transform, ready
    /// for the next Init.
    /// </summary>
    void Resume()
    {
        m_MainPage.SetActive(false);
        m_BackBtn.transform.position = BackStartPos;
        m_MyGuildBtn.transform.position = MyGuildStartPos;
        m_DownSearch.transform.position = DownSearchStartPos;
        m_Order.transform.localScale = OrderStartScale;
    }

    public void Open()
    {
        // The detour flag or an existing guild skips the list and requests the player's guild
        // instead; the list is not built in this branch.
        if (m_FriendWndControll.m_MainScreenControll.m_bVestigesGoToGuild ||
            GData.PlayerParams.m_Member.lGuildID != 0)
        {
            Init();
            NetworkTask.PostPacket(new C2M_GetGuild() { lGuildID = GData.PlayerParams.m_Member.lGuildID }, this);
        }
        else
        {
            if (m_MenuLock) return;
            m_MenuLock = true;

            Init();
            LoadGuildList();

            foreach (GuildBtnSet pGuild in m_GuildList)
            {
                // Rows start 670 units to the left, matching the offset MainMenuOpen slides them
                // back from.
                pGuild.gameObject.transform.localPosition += new Vector3(-670, 0, 0);
            }

            m_MainPage.SetActive(true);
            StartCoroutine(MainTilteOpen());

            if (GData.PlayerParams.m_Member.lGuildID == 0)
            {
                m_MyGuildLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1237U).pString;
            }
            else
            {
                m_MyGuildLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(45U).pString;
            }

            m_NowScene = Scene.MAIN;

            for (int i = 0; i < m_GuildList.Count; i++)
            {
                // Row 0 starts at once, row 3 after 3 * 0.05 = 0.15 s, and so on.
                StartCoroutine(MainMenuOpen(i, m_fMoveTimeDelta * i));
            }
        }
    }

    void Leave(string pNextWnd)
    {
        if (m_MenuLock) return;

        m_MenuLock = true;

        // Rows still on screen leave one after another, ending with the topmost, and row 0 is the
        // last to leave. Its coroutine then starts the header exit. An empty list goes straight to
        // the header exit.
        if (m_GuildList.Count > 0)
        {
            // Converts the panel's scroll offset into row indices at 130 units per row. For
            // example, clipRange.y = -260 gives Start = 2 and End = 7.
            int Start = (int)(m_MainPanel.clipRange.y / -130);
            int End = (int)(m_MainPanel.clipRange.y / -130) + 5;

            float fTimeDelta = 0;

            for (int i = m_GuildList.Count - 1; i >= 0; i--)
            {
                if (i < Start)
                {
                    // Rows scrolled above the view share the longest delay, so row 0 still
                    // finishes last.
                    fTimeDelta = m_fMoveTimeDelta * 5;
                }
                else if (i > End)
                {
                    // Rows below the view leave at once because they are not visible.
                    fTimeDelta = m_fMoveTimeDelta * 0f;
                }
                else
                {
                    // In the example with End = 7, row 7 leaves at 0 s, row 5 at 0.1 s and row 2
                    // at 0.25 s.
                    fTimeDelta = m_fMoveTimeDelta * (End - i);
                }

                StartCoroutine(MainMenuLeavel(i, pNextWnd, fTimeDelta));
            }
        }
        else
        {
            StartCoroutine(MainTitleLeave(pNextWnd));
        }
    }

    public void LoadGuildList()
    {
        // Releases the lock because the list is being rebuilt from fresh data.
        m_MenuLock = false;

        // The saved sort key falls back to 2, the same code RandomGuild sends.
        m_OrderWord.text = OrderWord((byte)PlayerPrefs.GetInt("GuildOrder", 2));
        m_GuildList.Clear();

        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            // Destroy is deferred until the end of the frame, so the children would still be
            // counted in the grid. DetachChildren unparents them right away so the new rows start
            // from an empty grid.
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }

        m_Grid.transform.DetachChildren();

        for (int i = 0; i < GData.PlayerParams.m_GuildList.Count; i++)
        {
            GuildBtnSet pGuild = (Instantiate(Resources.Load("THSGUIEx/GuildWnd/Guild")) as GameObject).GetComponent<GuildBtnSet>();
            pGuild.gameObject.transform.parent = m_Grid.transform;
            pGuild.gameObject.transform.localPosition = new Vector3(0, -130 * i, 0);
            pGuild.m_GuildWndControl = this;
            pGuild.SetGuild(GData.PlayerParams.m_GuildList[i]);
            m_GuildList.Add(pGuild);
        }
        
    }

    /// <summary>
    /// Maps a sort code to its label using the same codes the sort handlers send as cGuildGetType.
    /// An unknown code keeps the current label.
    /// </summary>
    string OrderWord(byte Order)
    {
        switch (Order)
        {
            case 2:
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(41U).pString;
            case 4:
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(42U).pString;
            case 5:
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(43U).pString;
            case 3:
                return _GAMEDATA_<uint, _STRINGDATA_>.GetData(44U).pString;
        }

        return m_OrderWord.text;
    }

    #region Button Click
    void Back()
    {
        Leave("Back");
    }

    /// <summary>
    /// Toggles the sort popup: the first press zooms it open under the lock, and a second press
    /// while in ORDER zooms it shut.
    /// </summary>
    void OrderTouch()
    {
        if (m_NowScene != Scene.ORDER)
        {
            if (m_MenuLock) return;

            m_MenuLock = true;

            m_Order.SetActive(true);
            m_NowScene = Scene.ORDER;
            StartCoroutine(OrderOpen());
        }
        else
        {
            StartCoroutine(OrderClose());
        }
    }

    void RandomGuild()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;
        // Each sort handler sends its code, then calls OrderTouch. When the popup is open this
        // closes it, because the scene is still ORDER.
        NetworkTask.PostPacket(new C2M_GoToGuild() 
        {
            cGuildGetType = 2,
            GuildName = string.Empty,
            bHaveGuild = (GData.PlayerParams.m_Member.lGuildID != 0),
        }, this);
        OrderTouch();
    }

    void LevelGuild()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;
        NetworkTask.PostPacket(new C2M_GoToGuild() 
        {
            cGuildGetType = 4,
            GuildName = string.Empty,
            bHaveGuild = (GData.PlayerParams.m_Member.lGuildID != 0),
        }, this);
        OrderTouch();
    }

    void NewGuild()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;
        NetworkTask.PostPacket(new C2M_GoToGuild() 
        {
            cGuildGetType = 5,
            GuildName = string.Empty,
            bHaveGuild = (GData.PlayerParams.m_Member.lGuildID != 0),
        }, this);
        OrderTouch();
    }

    void NumberGuild()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;
        NetworkTask.PostPacket(new C2M_GoToGuild() 
        {
            cGuildGetType = 3,
            GuildName = string.Empty,
            bHaveGuild = (GData.PlayerParams.m_Member.lGuildID != 0),
        }, this);
        OrderTouch();
    }

    void SearchGuild()
    {
        if (m_MenuLock) return;
        m_MenuLock = true;
        // An empty search box sends no request. It shows a dialog instead, and both of that
        // dialog's buttons call IsCancel to release the lock.
        if (m_SearchGuild.text != string.Empty)
        {
            NetworkTask.PostPacket(new C2M_GoToGuild() 
            {
                cGuildGetType = 1,
                GuildName = m_SearchGuild.text,
                bHaveGuild = (GData.PlayerParams.m_Member.lGuildID != 0),
            }, this);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011U).pString, 
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(55U).pString,
                IsCancel, IsCancel);
        }
    }

    static Dictionary<string, int> py;

    void MyGuildTouch()
    {
        // Players in a guild request its data. Players without one get the create page, and the
        // lock is left untouched.
        if (GData.PlayerParams.m_Member.lGuildID != 0)
        {
            NetworkTask.PostPacket(new C2M_GetGuild() { lGuildID = GData.PlayerParams.m_Member.lGuildID }, this);
        }
        else
        {
            m_NowScene = Scene.CREATEGUILD;
            m_CreateGuildControl.SetData(false);
            m_CreatePage.SetActive(true);
        }
    }

    public void CloseCreatePage()
    {
        m_CreatePage.SetActive(false);
        m_NowScene = Scene.MAIN;
    }
    #endregion

    #region Create Guild
    /// <summary>
    /// The reply's two flags split it into four cases: create succeeded, create failed, edit
    /// succeeded, and edit failed.
    /// </summary>
    public void CreateGuild(M2C_CreateGuild protocol)
    {
        if (protocol.bIsCreate && protocol.bIsSuccess)
        {
            GData.PlayerParams.m_Guild = protocol.Guild;
            GData.PlayerParams.m_Member = protocol.Member;

            // A successful creation takes 10000 crystals off the local player and refreshes the
            // main screen display.
            GData.PlayerParams.AddCrystal(-10000);
            m_MainScreenControll.UpdatePlayer();

            // The new guild is appended only while the cached list holds fewer than 10 entries.
            if (GData.PlayerParams.m_GuildList.Count < 10)
            {
                GData.PlayerParams.m_GuildList.Add(protocol.Guild);
            }

            CloseCreatePage();

            // Dismissing this dialog runs CreateSuccess, which slides the list out and opens the
            // new guild.
            CommonAskWnd.CreateCommonAskWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035U).pString,
                protocol.pMsg, CreateSuccess, CreateSuccess);
        }
        else if (protocol.bIsCreate && !protocol.bIsSuccess)
        {
            m_CreateGuildControl.CreateFail(protocol.pMsg);
        }
        else if (!protocol.bIsCreate && protocol.bIsSuccess)
        {
            GData.PlayerParams.m_Guild = protocol.Guild;

            // The edited guild replaces its cached copy, matched by lUniqueID, and moves to the
            // end of the list. If no copy is found, the list is left unchanged.
            int nGuildIndex = GData.PlayerParams.m_GuildList.FindIndex(x => x.lUniqueID.Equals(protocol.Guild.lUniqueID));

            if (nGuildIndex >= 0)
            {
                GData.PlayerParams.m_GuildList.RemoveAt(nGuildIndex);
                GData.PlayerParams.m_GuildList.Add(protocol.Guild);
            }

            CommonAskWnd.CreateCommonAskWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035U).pString,
                protocol.pMsg, EditSuccess, EditSuccess);
        }
        else if (!protocol.bIsCreate && !protocol.bIsSuccess)
        {
            CommonAskWnd.CreateCommonAskWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(1035U).pString,
                protocol.pMsg, IsCancel, IsCancel);
        }
    }

    /// <summary>
    /// Dialog callbacks return true.
    /// </summary>
    bool CreateSuccess()
    {
        IntoMyGuild();
        return true;
    }

    bool EditSuccess()
    {
        m_MyGuildControl.EditClose();
        m_MyGuildControl.SetGuild(GData.PlayerParams.m_Guild);
        return true;
    }

    bool IsCancel()
    {
        m_MenuLock = false;
        return true;
    }

    public void IntoMyGuild()
    {
        // The flag is cleared so a later Open shows the list again instead of fetching the guild.
        m_FriendWndControll.m_MainScreenControll.m_bVestigesGoToGuild = false;
        Leave("MyGuild");
    }
    #endregion


    /// <summary>
    /// If the request was made on the detour path, the window goes back to the friend window. In
    /// every case the lock is released.
    /// </summary>
    void OnTimeout()
    {
        if (m_FriendWndControll.m_MainScreenControll.m_bVestigesGoToGuild)
        {
            m_FriendWndControll.m_MainScreenControll.m_bVestigesGoToGuild = false;
            Resume();
            m_FriendWndControll.StartOpen();
        }

        m_MenuLock = false;
    }

    IEnumerator MainTilteOpen()
    {
        Vector3 BackMoveDis = new Vector3(-370, 0, 0);
        Vector3 MyGuildMoveDis = new Vector3(370, 0, 0);
        Vector3 DownMoveDis = new Vector3(0, -100, 0);

        float fStartTime = Time.time;
        // Each frame fFactor rises from 0 toward 1, moving the widgets from their offset back to
        // rest. The values after the loop snap them exactly, because the loop ends before fFactor
        // reaches 1.
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_BackBtn.transform.position = BackStartPos + BackMoveDis * (1 - fFactor);
            m_MyGuildBtn.transform.position = MyGuildStartPos + MyGuildMoveDis * (1 - fFactor);
            m_DownSearch.transform.position = DownSearchStartPos + DownMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MenuLock = false;
        m_BackBtn.transform.position = BackStartPos;
        m_MyGuildBtn.transform.position = MyGuildStartPos;
        m_DownSearch.transform.position = DownSearchStartPos;
        yield break;
    }

    IEnumerator MainMenuOpen(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670, 0, 0);
        // x is fixed to 0, the column LoadGuildList places rows in, so the row ends aligned even
        // if it started anywhere on x.
        Vector3 StartPos = new Vector3(0, m_GuildList[nIndex].gameObject.transform.localPosition.y, m_GuildList[nIndex].gameObject.transform.localPosition.z);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_GuildList[nIndex].gameObject.transform.localPosition = StartPos + MovDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_GuildList[nIndex].gameObject.transform.localPosition = StartPos;
        yield break;
    }

    IEnumerator MainTitleLeave(string pNextWnd)
    {
        Vector3 BackMoveDis = new Vector3(-370, 0, 0);
        Vector3 MyGuildMoveDis = new Vector3(370, 0, 0);
        Vector3 DownMoveDis = new Vector3(0, -100, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            // Mirror of MainTilteOpen: the widgets move from rest out to their offsets.
            m_BackBtn.transform.position = BackStartPos + BackMoveDis * fFactor;
            m_MyGuildBtn.transform.position = MyGuildStartPos + MyGuildMoveDis * fFactor;
            m_DownSearch.transform.position = DownSearchStartPos + DownMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_MenuLock = false;
        m_BackBtn.transform.position = BackStartPos + BackMoveDis;
        m_MyGuildBtn.transform.position = MyGuildStartPos + MyGuildMoveDis;
        m_DownSearch.transform.position = DownSearchStartPos + DownMoveDis;

        // Resets the widgets to rest while the page is hidden, so the next Init stores correct
        // start positions.
        Resume();

        switch (pNextWnd)
        {
            case "Back":
                m_FriendWndControll.StartOpen();
                break;
            case "MyGuild":
                m_NowScene = Scene.MYGUILD;

                m_MyGuildControl.gameObject.SetActive(true);
                m_MyGuildControl.SetGuild(GData.PlayerParams.m_Guild);
                m_MyGuildControl.Open();

                break;
            default:
                // Any other name is passed to the main screen as the window to load, and the
                // friend window object is destroyed.
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_FriendWndControll.gameObject);
                break;
        }

        

        yield break;
    }

    IEnumerator MainMenuLeavel(int nIndex, string pNextWnd, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_GuildList[nIndex].gameObject.transform.localPosition.y, m_GuildList[nIndex].gameObject.transform.localPosition.z);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_GuildList[nIndex].gameObject.transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_GuildList[nIndex].gameObject.transform.localPosition = StartPos + MovDis;

        // Row 0 has the longest delay in Leave, so it is the last row to finish, and its end
        // starts the header exit.
        if (nIndex == 0)
        {
            StartCoroutine(MainTitleLeave(pNextWnd));
        }

        yield break;
    }

    IEnumerator OrderOpen()
    {
        Vector3 ZoomSize = new Vector3(-0.99f, -0.99f, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            // The popup grows from its shrunk scale back to OrderStartScale, and the lock is
            // released only when the zoom ends.
            m_Order.transform.localScale = OrderStartScale + ZoomSize * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_MenuLock = false;
        m_Order.transform.localScale = OrderStartScale;
        yield break;
    }

    IEnumerator OrderClose()
    {
        Vector3 ZoomSize = new Vector3(-0.99f, -0.99f, 0);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_Order.transform.localScale = OrderStartScale + ZoomSize * fFactor;

            yield return new WaitForEndOfFrame();
        }

        // Ends shrunk and hidden, back in the MAIN scene, which matches the state Init leaves the
        // popup in.
        m_Order.transform.localScale = OrderStartScale + ZoomSize;
        m_Order.SetActive(false);
        m_NowScene = Scene.MAIN;
        
        yield break;
    }
}
