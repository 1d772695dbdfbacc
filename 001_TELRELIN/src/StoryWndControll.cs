/*
 * Drives a three-level story browser: a main menu, a list of story groups for one type, and a
 * sub-list of the stories in one group. It also unlocks, in one request, every story the player
 * already qualifies for. Opening a level activates its objects and starts staggered slide-in
 * coroutines. Leaving starts slide-out coroutines, and the last one to finish runs a title
 * slide-out that releases m_MenuLock and routes by a string: "Back", "Story", "SubStory", "Reload"
 * or another window name. GetShowStory fills m_ShowStoryList, and LoadStory and LoadSubStory build
 * their rows from it.
 */
using System.Linq;

public class StoryWndControll : UnityEngine.MonoBehaviour {
    /* Definition */
    //準備畫面
    public enum Scene { MAIN_MENU, STORY, SUB_STORY, STORY_TALK, TIP }
    /// <summary>
    /// Title and menu roots for each level. Init records the title resting positions, moves the
    /// titles off-screen and deactivates all of these objects.
    /// </summary>
    public UnityEngine.GameObject     m_MainTitle;
    public UnityEngine.GameObject     m_MainMenu;

    public UnityEngine.GameObject     m_StoryTitle;
    public UnityEngine.GameObject     m_StoryMenu;

    public UnityEngine.GameObject     m_SubStoryTitle;
    public UnityEngine.GameObject     m_SubStoryMenu;

    /// <summary>
    /// One count badge per story type. NewStoryNumber shows a badge only when its type has at least
    /// one eligible story not yet in the player's list. Open shows m_FastGet only when at least one
    /// badge is active.
    /// </summary>
    public UnityEngine.GameObject     m_MainStoryNumber;
    public UnityEngine.GameObject     m_AdvStoryNumber;
    public UnityEngine.GameObject     m_ConStoryNumber;
    public UnityEngine.GameObject     m_ActivityStoryNumber;
    public UnityEngine.GameObject     m_FastGet;

    /// <summary>
    /// Parents for the instantiated rows. LoadStory and LoadSubStory destroy and detach all
    /// existing children before adding new rows.
    /// </summary>
    public UnityEngine.Transform      m_StoryTran;
    public UnityEngine.Transform      m_SubStoryTran;
    /// <summary>
    /// Scroll panels of the two lists. Rows are spaced 130 apart, so clipRange.y divided by -130
    /// gives the index of the top visible row, which is used to stagger the slide animations.
    /// </summary>
    public UIPanel              m_StoyPanel;
    public UIPanel              m_SubStoyPanel;
    public UIDraggablePanel     m_StoryDragPanel;
    public UIDraggablePanel     m_SubStoryDragPanel;

    public UILabel              m_StoryTypeTitle;

    public UILabel              m_MainStoryNumberLabel;
    public UILabel              m_AdvStoryNumberLabel;
    public UILabel              m_ConStoryNumberLabel;
    public UILabel              m_ActivityStoryNumberLabel;

    /// <summary>
    /// Resting positions captured in Init before any offset is applied. Open coroutines slide
    /// objects toward these positions and leave coroutines slide objects away from them.
    /// </summary>
    private UnityEngine.Vector3  m_MainTitleStartPos;
    private UnityEngine.Vector3  m_StoryTitleStartPos;
    private UnityEngine.Vector3  m_StoryMenuStartPos;
    private UnityEngine.Vector3  m_FastGetStartPos;
    private UnityEngine.Vector3  m_SubStoryTitleStartPos;
    private UnityEngine.Vector3  m_SubStoryMenuStartPos;
    /// <summary>
    /// Local panel positions that are restored on "Back", together with a zeroed clip offset, so
    /// the list reopens scrolled to the top.
    /// </summary>
    private UnityEngine.Vector3  m_StoryPanelStartPos;
    private UnityEngine.Vector3  m_SubStoryPanelStartPos;

    /* Function */
    public MaidWndControll    m_MaidWndControll;
    public MainScreenControll m_MainScreenControll;

    /// <summary>
    /// Main menu buttons, which slide in by index. The button at index 0 slides out last, and its
    /// coroutine starts MainTitleLeave.
    /// </summary>
    public  System.Collections.Generic.List<UnityEngine.GameObject>               m_Main = new System.Collections.Generic.List<UnityEngine.GameObject>();
    /// <summary>
    /// Rows currently instantiated for the story list and the sub-list. The list index matches the
    /// row order and the row's y position of i * -130.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject>               m_Story = new System.Collections.Generic.List<UnityEngine.GameObject>();
    private System.Collections.Generic.List<UnityEngine.GameObject>               m_SubStory = new System.Collections.Generic.List<UnityEngine.GameObject>();
    /// <summary>
    /// Maps a group name (m_StoryNew) or a story id (m_SubStoryNew) to that row's new badge, so
    /// UpdateNew can toggle badges without searching the rows.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> m_StoryNew = new System.Collections.Generic.Dictionary<string, UnityEngine.GameObject>();
    private System.Collections.Generic.Dictionary<uint, UnityEngine.GameObject>   m_SubStoryNew = new System.Collections.Generic.Dictionary<uint, UnityEngine.GameObject>();
    /// <summary>
    /// Rebuilt by GetShowStory each time a story type is opened. LoadStory makes one row per outer
    /// key, LoadSubStory makes one row per inner id, and UpdateNew clears the flags in place.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.SortedList<uint, bool>> m_ShowStoryList = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.SortedList<uint, bool>>(); //外Key是Main的名子。裡面的Key是子的，裡面的value是new的判斷
    /// <summary>
    /// Ids that are eligible but not yet in the player's list, gathered across all types by
    /// NewStoryNumber. Open and FastSaveStoryResponse clear this list before recounting, and
    /// FastSaveStory sends it.
    /// </summary>
    private System.Collections.Generic.List<uint> m_AllStoryID = new System.Collections.Generic.List<uint>();

    /// <summary>
    /// The sub-story id last passed to StoryDialog and the group name last passed to IntoSubStory.
    /// UpdateNew uses this pair to find the entry to clear.
    /// </summary>
    private uint                m_uNowSubStory;
    private string              m_pNowStory = string.Empty;
    /// <summary>
    /// m_fMoveDeltaTime is the stagger step between rows and m_fMoveSpeed is the length of each
    /// slide, both in seconds. With the defaults, main menu button 3 waits 0.15 s and then slides
    /// for 0.1 s.
    /// </summary>
    public  float               m_fMoveDeltaTime = 0.05f;
    public  float               m_fMoveSpeed = 0.1f;
    /// <summary>
    /// Set when a leave or a bulk unlock starts and cleared when it completes, so button presses
    /// during an animation or a pending request are ignored.
    /// </summary>
    private bool                m_MenuLock;
    /// <summary>
    /// Cleared by FastSaveStory. FastSaveStoryResponse appends a second message line only when this
    /// is true.
    /// </summary>
    private bool                m_bIsFullReputation;
    /// <summary>
    /// Only MAIN_MENU, STORY and SUB_STORY have cases in ChangeScene and TouchBack, so input
    /// arriving while in STORY_TALK or TIP does nothing.
    /// </summary>
    public  Scene               m_NowScene;

    /* Message */
    void Awake () {
        // Runs once when the component loads, so the resting positions are recorded before any
        // open or leave animation moves the objects.
        Init();
	}
	
	/* Function */
    /// <summary>初始化</summary>
    private void Init () {
        //紀錄啟始位置
        m_MainTitleStartPos = m_MainTitle.transform.position;
        // Each start position must be read before the offsets below are applied, because every
        // slide animation is measured from these values.
        m_StoryTitleStartPos = m_StoryTitle.transform.position;
        m_FastGetStartPos = m_FastGet.transform.position;
        m_SubStoryTitleStartPos = m_SubStoryTitle.transform.position;
        m_StoryPanelStartPos = m_StoyPanel.gameObject.transform.localPosition;
        m_SubStoryPanelStartPos = m_SubStoyPanel.gameObject.transform.localPosition;

        //位置移位
        m_MainTitle.transform.position += new UnityEngine.Vector3(-370, 0, 0);
        // The offsets match the MoveDis vectors in the title coroutines: titles sit 370 units left
        // of rest and m_FastGet sits 200 units right. The first slide-in therefore starts from
        // where each object already is.
        m_StoryTitle.transform.position += new UnityEngine.Vector3(-370, 0, 0);
        m_SubStoryTitle.transform.position += new UnityEngine.Vector3(-370, 0, 0);
        m_FastGet.transform.position += new UnityEngine.Vector3(200, 0, 0);
        // Buttons start 700 units to the left, the same distance MainMenuOpen slides them back.
        foreach (UnityEngine.GameObject Gameobject in m_Main) {
            Gameobject.transform.position += new UnityEngine.Vector3(-700, 0, 0);
        }

        //關閉GameObject
        m_MainTitle.SetActive(false);
        // Everything starts hidden. Open activates the main level, while StoryOpen and
        // SubStoryOpen activate the other two.
        m_MainMenu.SetActive(false);
        m_FastGet.SetActive(false);
        m_StoryTitle.SetActive(false);
        m_StoryMenu.SetActive(false);
        m_SubStoryTitle.SetActive(false);
        m_SubStoryMenu.SetActive(false);
    }

    /// <summary>根據傳來的字串，退出StoryWnd並調用相對應的Wnd</summary>
    public void ChangeScene(string pNextWnd) {
        // Calls the leave method of the current level. That method animates the level out and then
        // passes pNextWnd to its title leave coroutine, which does the routing.
        switch (m_NowScene) {
            //如果在主介面
            case Scene.MAIN_MENU:
                Leave(pNextWnd);
                break;
            //如果在介紹介面
            case Scene.STORY:
                StoryLeave(pNextWnd);
                break;
            //如果在子介紹介面
            case Scene.SUB_STORY:
                SubStoryLeave(pNextWnd);
                break;
        }
    }

    /// <summary>依照當前NowScene的值回上一頁或直接關閉</summary>
    public void TouchBack() {
        // "Back" from the sub-list returns to the story list, from the story list returns to the
        // main menu, and from the main menu returns to the maid window.
        switch (m_NowScene) {
            //如果在主介面
            case Scene.MAIN_MENU:
                Close();
                break;
            //如果在介紹介面
            case Scene.STORY:
                StoryClose();
                break;
            //如果在子介紹介面
            case Scene.SUB_STORY:
                SubStoryClose();
                break;
        }
    }

    /// <summary>打開回憶室Wnd</summary>
    public void Open() {
        // Setting MAIN_MENU first means ChangeScene and TouchBack route to Leave and Close from
        // now on.
        m_NowScene = Scene.MAIN_MENU;

        //開啟GameObject
        m_MainTitle.SetActive(true);
        m_MainMenu.SetActive(true);

        //計算個數
        m_AllStoryID.Clear();
        // NewStoryNumber handles four types and returns false for any other value. The clear above
        // is needed because each call appends to m_AllStoryID.
        for (byte i = 1; i < 5; ++i) {
            NewStoryNumber((TELRELIN.GameData._GAMEDATA_.StoryType)i);
        }
        //計算不顯示的一鍵解鎖按鈕
        m_FastGet.SetActive(m_MainStoryNumber.activeSelf || m_AdvStoryNumber.activeSelf || m_ConStoryNumber.activeSelf || m_ActivityStoryNumber.activeSelf);

        //播放Animation//
        //標題
        StartCoroutine(MainTitleOpen());

        //子選單
        for (int i = 0; i < m_Main.Count; ++i) {
            // Button i starts after i * m_fMoveDeltaTime, so the buttons slide in one after
            // another in index order.
            StartCoroutine(MainMenuOpen(i, m_fMoveDeltaTime * i));
        }
    }

    /// <summary>
    /// Slides the buttons out in reverse: button i waits (Count - 1 - i) * m_fMoveDeltaTime. With 4
    /// buttons and the default step, button 3 starts at once and button 0 starts after 0.15 s.
    /// Button 0 finishes last and starts MainTitleLeave, which unlocks and routes to pNextWnd. Does
    /// nothing while m_MenuLock is set.
    /// </summary>
    public void Leave(string pNextWnd) {
        if(m_MenuLock)
            return;
        m_MenuLock = true;

        //播放Animation//
        //主要選單
        for (int i = m_Main.Count - 1; i >= 0; --i) {
            StartCoroutine(MainMenuLeave(i, m_fMoveDeltaTime * (m_Main.Count - 1 - i), pNextWnd));
        }
    }

    /// <summary>計算此類型解鎖了多少故事</summary>
    public bool NewStoryNumber(TELRELIN.GameData._GAMEDATA_.StoryType StoryType) {
        System.Collections.Generic.SortedList<uint, TELRELIN.GameData._STORYDATA_> GameData = new System.Collections.Generic.SortedList<uint, TELRELIN.GameData._STORYDATA_>();
        int count = 0;
        UnityEngine.GameObject GameObject = null;
        UILabel UILabel = null;

        //取得可能拿到的故事
        switch(StoryType){
            case TELRELIN.GameData._GAMEDATA_.StoryType.MAIN_STORY:
                GameData = TELRELIN.GameData._STORYDATA_.GetMainStory(GData.PlayerParams.m_cServant);
                GameObject = m_MainStoryNumber;
                UILabel = m_MainStoryNumberLabel;
                break;
            case TELRELIN.GameData._GAMEDATA_.StoryType.ADVENTURER_STORY:  
                GameData = TELRELIN.GameData._STORYDATA_.GetAdventurerStory();
                GameObject = m_AdvStoryNumber;
                UILabel = m_AdvStoryNumberLabel;
                break;
            case TELRELIN.GameData._GAMEDATA_.StoryType.CONNECT_STORY:
                GameData = TELRELIN.GameData._STORYDATA_.GetConnectStory();
                GameObject = m_ConStoryNumber;
                UILabel = m_ConStoryNumberLabel;
                break;
            case TELRELIN.GameData._GAMEDATA_.StoryType.ACTIVITY_STORY: 
                GameData = TELRELIN.GameData._STORYDATA_.GetActivityStory(GData.PlayerParams.m_cServant);
                GameObject = m_ActivityStoryNumber;
                UILabel = m_ActivityStoryNumberLabel;
                break;
                default:
                return false;
        }

        // A SortedList iterates by ascending key, so each type adds its ids to m_AllStoryID in
        // ascending id order.
        for (int i = 0; i < GameData.Count; ++i) {
            if(IsGetStory(GameData.ElementAt(i).Key)){  //有達到開放條件的故事
                if (!GData.PlayerParams.m_StoryList[StoryType].Contains(GameData.ElementAt(i).Key)) {   //但是還沒解鎖
                    m_AllStoryID.Add(GameData.ElementAt(i).Key);
                    ++count;
                }
            }
        }

        // With no new stories, the badge is hidden; Open reads the badges' active state to decide
        // whether to show m_FastGet.
        if (count > 0) {
            NGUITools.SetActive(GameObject, true);
            UILabel.text = count.ToString();
            return true;
        } else {
            GameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>把全部還沒解鎖但已經可以解鎖的故事列表傳給主程式</summary>
    private void FastSaveStory() {
        if (m_MenuLock)
            return;
        m_MenuLock = true;
        m_bIsFullReputation = false;    //確認是否一鍵解鎖有更動到Reputation值

        System.Collections.Generic.List<uint> AllStoryID = new System.Collections.Generic.List<uint>();
        foreach (uint StoryID in m_AllStoryID) {
            AllStoryID.Add(StoryID);
        }
        if (AllStoryID.Count > 0) {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_FastSaveStory { Storys = AllStoryID.ToArray() }, this);
        } else {
            m_MenuLock = false;
        }
    }

    /// <summary>判斷一鍵解鎖按鈕收到回應時該做的事</summary>
    private bool IsCancel2() {
        m_NowScene = Scene.MAIN_MENU;
        m_MenuLock = false;
        return true;
    }

    /// <summary>逾時時解除選單鎖定</summary>
    private void OnTimeout() {
        m_MenuLock = false;
    }
    
    /// <summary>收到一鍵解禁Response時與其他交互動作</summary>
    public void FastSaveStoryResponse() {
        m_NowScene = Scene.TIP;
        //計算個數
        m_AllStoryID.Clear();
        for (byte i = 1; i < 5; ++i) {
            NewStoryNumber((TELRELIN.GameData._GAMEDATA_.StoryType)i);
        }

        //顯示解鎖回想的訊息
        string temp = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(723).pString;
        if(m_bIsFullReputation){
            temp += "\n" + TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1054).pString;
        }
        // Both dialog buttons use IsCancel, so either one restores MAIN_MENU and unlocks the menu.
        CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1035).pString, temp, IsCancel, IsCancel);

        //播放音樂
        UnityEngine.AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
        // The sound is skipped when the clip fails to load.
        if (clip != null) {
            NGUITools.PlaySound(clip);
        }
    }

    /// <summary>判斷回想完畢收到的Response時判斷的動作</summary>
    private bool IsCancel() {
        m_NowScene = Scene.MAIN_MENU;
        m_MenuLock = false;
        return true;
    }
    
    /// <summary>關閉請按此按鈕</summary>
    private void Close() {
        // Leaving with "Back" ends in MainTitleLeave calling UpdateStoryNew and StartOpen on
        // MaidWndControll.
        Leave("Back");
    }
    
    /// <summary>打開Story介面的函式</summary>
    private void IntoStory() {
        // The "Story" route ends in StoryOpen once the main menu has finished sliding out.
        Leave("Story");
    }

    /// <summary>打開女僆故事</summary>
    private void MainStory() {
        //設置TypeTitle
        TELRELIN.GameData._STRINGDATA_ Temp1 = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(506);
        // The type title stays unchanged when the string entry is missing.
        if (Temp1 != null) {
            m_StoryTypeTitle.text = Temp1.pString;
        }

        //取得要顯示的故事
        GetShowStory(TELRELIN.GameData._GAMEDATA_.StoryType.MAIN_STORY);
        // GetShowStory must run first, because LoadStory builds one row per group in
        // m_ShowStoryList.
        LoadStory(TELRELIN.GameData._GAMEDATA_.StoryType.MAIN_STORY);

        //位置移位
        foreach (UnityEngine.GameObject Gameobject in m_Story) {
            // LoadStory places rows at local x 0. Moving them 700 to the left keeps them out of
            // view until StoryMenuOpen slides each one back to 0. If Leave is locked, the rows are
            // still rebuilt but the screen does not change.
            if (Gameobject.transform.localPosition.x != -700) {
                Gameobject.transform.localPosition = new UnityEngine.Vector3(-700, Gameobject.transform.localPosition.y, 0);
            }
        }
        IntoStory();
    }
    
    /// <summary>打開冒險者故事</summary>
    private void AdventurerStory() {
        //設置TypeTitle
        TELRELIN.GameData._STRINGDATA_ Temp2 = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(507);
        if (Temp2 != null) {
            m_StoryTypeTitle.text = Temp2.pString;
        }

        //取得要顯示的故事
        GetShowStory(TELRELIN.GameData._GAMEDATA_.StoryType.ADVENTURER_STORY);
        // Same flow as MainStory. Rows for ADVENTURER_STORY use the AdventurerStory prefab in
        // LoadStory.
        LoadStory(TELRELIN.GameData._GAMEDATA_.StoryType.ADVENTURER_STORY);

        //位置移位
        foreach (UnityEngine.GameObject Gameobject in m_Story) {
            if (Gameobject.transform.localPosition.x != -700) {
                Gameobject.transform.localPosition = new UnityEngine.Vector3(-700, Gameobject.transform.localPosition.y, 0);
            }
        }
        IntoStory();
    }
    
    /// <summary>打開交錯檔案</summary>
    private void ConnectStory() {
        //設置TypeTitle
        TELRELIN.GameData._STRINGDATA_ Temp3 = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(508);
        if (Temp3 != null) {
            m_StoryTypeTitle.text = Temp3.pString;
        }

        //取得要顯示的故事
        GetShowStory(TELRELIN.GameData._GAMEDATA_.StoryType.CONNECT_STORY);
        // Rows for CONNECT_STORY share the MainStory prefab with the main type.
        LoadStory(TELRELIN.GameData._GAMEDATA_.StoryType.CONNECT_STORY);

        //位置移位
        foreach (UnityEngine.GameObject Gameobject in m_Story) {
            if (Gameobject.transform.localPosition.x != -700) {
                Gameobject.transform.localPosition = new UnityEngine.Vector3(-700, Gameobject.transform.localPosition.y, 0);
            }
        }
        IntoStory();
    }
    
    /// <summary>打開企畫檔案</summary>
    private void ActivityStory() {
        //設置TypeTitle
        TELRELIN.GameData._STRINGDATA_ Temp4 = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(535);
        if (Temp4 != null) {
            m_StoryTypeTitle.text = Temp4.pString;
        }

        //取得要顯示的故事
        GetShowStory(TELRELIN.GameData._GAMEDATA_.StoryType.ACTIVITY_STORY);
        // ACTIVITY_STORY also uses the main-story prefab. Like MAIN_STORY, it passes
        // GData.PlayerParams.m_cServant when fetching its candidates.
        LoadStory(TELRELIN.GameData._GAMEDATA_.StoryType.ACTIVITY_STORY);

        //位置移位
        foreach (UnityEngine.GameObject Gameobject in m_Story) {
            if (Gameobject.transform.localPosition.x != -700) {
                Gameobject.transform.localPosition = new UnityEngine.Vector3(-700, Gameobject.transform.localPosition.y, 0);
            }
        }
        IntoStory();
    }

    /// <summary>打開介紹Wnd</summary>
    private void StoryOpen() {
        //開啟GameObject
        m_StoryTitle.SetActive(true);
        // STORY is only set here, after the main menu has finished leaving. During that exit,
        // TouchBack and ChangeScene still route to the main-menu handlers, which return early
        // because m_MenuLock is set.
        m_StoryMenu.SetActive(true);
        m_NowScene = Scene.STORY;

        //播放Animation//
        //標題
        StartCoroutine(StoryTitleOpen());

        //子選單
        int Start = (int)(m_StoyPanel.clipRange.y / -130f);
        // Rows sit at y = i * -130, so clipRange.y / -130 is the index of the row at the top of
        // the view. With clipRange.y = -390, Start is 3 and End is 8. Rows above the view (0-2)
        // start at once, rows 3-8 wait 0 to 5 steps in order, and rows below the view wait the
        // full 5 steps.
        int End = (int)(m_StoyPanel.clipRange.y / -130f) + 5;
        float Temp = 0;
        for (int i = 0; i < m_Story.Count; ++i) {
            if (i < Start) {
                Temp = m_fMoveDeltaTime * 0;
            } else if (i > End) {
                Temp = m_fMoveDeltaTime * 5;
            } else {
                Temp = m_fMoveDeltaTime * (i - Start);
            }
            StartCoroutine(StoryMenuOpen(i, Temp));
        }
    }

    /// <summary>關閉此介面</summary>
    /// <param name="pNextWnd">要調用的Wnd名稱</param>
    public void StoryLeave(string pNextWnd) {
        if(m_MenuLock)
            return;
        m_MenuLock = true;

        //播放Animation//
        //子選單
        if (m_Story.Count <= 0) {
            StartCoroutine(StoryTitleLeave(pNextWnd));
        } else {
            int Start = (int)(m_StoyPanel.clipRange.y / -130f);
            int End = (int)(m_StoyPanel.clipRange.y / -130f) + 5;
            float Temp = 0;
            for (int i = m_Story.Count - 1; i >= 0; --i) {
                if (i < Start) {
                    Temp = m_fMoveDeltaTime * 5;
                } else if (i > End) {
                    Temp = m_fMoveDeltaTime * 0;
                } else {
                    Temp = m_fMoveDeltaTime * (End - i);
                }
                StartCoroutine(StoryMenuLeave(i, Temp, pNextWnd));
            }
        }
    }

    /// <summary>關閉此介面</summary>
    private void StoryClose() {
        // On the story list, "Back" rewinds the scroll and reopens the main menu inside
        // StoryTitleLeave.
        StoryLeave("Back");
    }

    /// <summary>打開子故事的函式</summary>
    /// <param name="pStoryName">字串</param>
    public void IntoSubStory(string pStoryName) {
        // Builds the sub-list for the group name and parks its rows 700 units left. It then
        // records the name for UpdateNew, slides the story list out and opens the sub-list through
        // the "SubStory" route.
        LoadSubStory(pStoryName);
        //位置移位
        foreach (UnityEngine.GameObject Gameobject in m_SubStory) {
            if (Gameobject.transform.localPosition.x != -700) {
                Gameobject.transform.localPosition = new UnityEngine.Vector3(-700, Gameobject.transform.localPosition.y, 0);
            }
        }
        m_pNowStory = pStoryName;
        StoryLeave("SubStory");
    }

    /// <summary>
    /// Groups the stories of one type by pName into m_ShowStoryList. Ids already in the player's
    /// list get false and are removed from the candidates; remaining candidates that pass
    /// IsGetStory get true, which marks them new. For example, owned ids 101 and 102 named A, plus
    /// eligible 103 named A and 201 named B, give A → {101:false, 102:false, 103:true} and B →
    /// {201:true}.
    /// </summary>
    private void GetShowStory(TELRELIN.GameData._GAMEDATA_.StoryType StoryType) {
        // Cleared first so that no groups remain from a previously opened type. An unknown type
        // returns with the map empty.
        m_ShowStoryList.Clear();
        System.Collections.Generic.SortedList<uint, TELRELIN.GameData._STORYDATA_> TempArray = new System.Collections.Generic.SortedList<uint, TELRELIN.GameData._STORYDATA_>();
        switch(StoryType){
            case TELRELIN.GameData._GAMEDATA_.StoryType.MAIN_STORY: TempArray = TELRELIN.GameData._STORYDATA_.GetMainStory(GData.PlayerParams.m_cServant); break;
            case TELRELIN.GameData._GAMEDATA_.StoryType.ADVENTURER_STORY: TempArray = TELRELIN.GameData._STORYDATA_.GetAdventurerStory(); break;
            case TELRELIN.GameData._GAMEDATA_.StoryType.CONNECT_STORY: TempArray = TELRELIN.GameData._STORYDATA_.GetConnectStory(); break;
            case TELRELIN.GameData._GAMEDATA_.StoryType.ACTIVITY_STORY: TempArray = TELRELIN.GameData._STORYDATA_.GetActivityStory(GData.PlayerParams.m_cServant); break;
            default: return;
        }

        // Owned ids whose data lookup fails are skipped. SortedList.Add throws on a duplicate key,
        // so an id that appears twice in the player's list throws here.
        for (int i = GData.PlayerParams.m_StoryList[StoryType].Count - 1; i >= 0; --i) {
            TELRELIN.GameData._STORYDATA_ Temp = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STORYDATA_>.GetData(GData.PlayerParams.m_StoryList[StoryType][i]);
            if(Temp != null){
                if (m_ShowStoryList.ContainsKey(Temp.pName)) {
                    m_ShowStoryList[Temp.pName].Add(Temp.id, false);
                } else {
                    System.Collections.Generic.SortedList<uint, bool> Temp2 = new System.Collections.Generic.SortedList<uint, bool>();
                    Temp2.Add(Temp.id, false);
                    m_ShowStoryList.Add(Temp.pName, Temp2);
                }

                // Removing the owned id keeps the second loop from adding it again as new.
                // Removing an id that is not among the candidates does nothing.
                TempArray.Remove(Temp.id);
            }
        }
        
        for (int i = 0; i < TempArray.Count; ++i) {
            // Only candidates that pass IsGetStory are listed, so stories the player cannot reach
            // yet stay hidden.
            if (IsGetStory(TempArray.ElementAt(i).Key)) {
                TELRELIN.GameData._STORYDATA_ Temp = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STORYDATA_>.GetData(TempArray.ElementAt(i).Key);
                if (Temp != null) {
                    if (m_ShowStoryList.ContainsKey(Temp.pName)) {
                        m_ShowStoryList[Temp.pName].Add(Temp.id, true);
                    } else {
                        System.Collections.Generic.SortedList<uint, bool> Temp2 = new System.Collections.Generic.SortedList<uint, bool>();
                        Temp2.Add(Temp.id, true);
                        m_ShowStoryList.Add(Temp.pName, Temp2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the story-list rows from m_ShowStoryList, one row per group at y = i * -130, in the
    /// map's enumeration order.
    /// </summary>
    private void LoadStory(TELRELIN.GameData._GAMEDATA_.StoryType StoryType) {
        m_Story.Clear();
        m_StoryNew.Clear();
        for (int i = 0; i < m_StoryTran.childCount; i++) {
            // Destroy takes effect only at the end of the frame. DetachChildren removes the old
            // rows from the parent at once, so they no longer count as its children while the new
            // rows are added.
            UnityEngine.Object.Destroy(m_StoryTran.GetChild(i).gameObject);
        }
        m_StoryTran.DetachChildren();

        for (int i = 0; i < m_ShowStoryList.Count; ++i) {
            // The main, connect and activity types use the MainStory prefab and MainStorySet.
            // Every other type, which here means the adventurer type, uses AdventurerStory.
            if(StoryType == TELRELIN.GameData._GAMEDATA_.StoryType.MAIN_STORY || StoryType == TELRELIN.GameData._GAMEDATA_.StoryType.CONNECT_STORY || StoryType == TELRELIN.GameData._GAMEDATA_.StoryType.ACTIVITY_STORY){
                UnityEngine.GameObject Temp = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("THSGUIEx/MaidWnd/MainStory")) as UnityEngine.GameObject;
                Temp.transform.parent = m_StoryTran;
                Temp.transform.localPosition = new UnityEngine.Vector3(0, i * -130, 0);
                MainStorySet TempScript = Temp.GetComponent<MainStorySet>();
                // The row is set up from the group's lowest id, which is the first key of its
                // SortedList.
                TempScript.SetData(m_ShowStoryList.ElementAt(i).Value.ElementAt(0).Key);
                TempScript.m_New.SetActive(false);
                // The row's badge is shown when any story in the group is new.
                foreach(bool j in m_ShowStoryList.ElementAt(i).Value.Values){
                    if(j){
                        TempScript.m_New.SetActive(true);
                    }
                }
                TempScript.m_StoryWndControll = this;
                // Registered under the group name so that UpdateNew can update this badge later.
                m_StoryNew.Add(m_ShowStoryList.ElementAt(i).Key, TempScript.m_New);
                m_Story.Add(Temp);
            }else{
                UnityEngine.GameObject Temp = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("THSGUIEx/MaidWnd/AdventurerStory")) as UnityEngine.GameObject;
                Temp.transform.parent = m_StoryTran;
                Temp.transform.localPosition = new UnityEngine.Vector3(0, i * -130, 0);
                AdventurerStorySet TempScript = Temp.GetComponent<AdventurerStorySet>();
                TempScript.SetData(m_ShowStoryList.ElementAt(i).Value.ElementAt(0).Key);
                TempScript.m_New.SetActive(false);
                foreach (bool j in m_ShowStoryList.ElementAt(i).Value.Values) {
                    if (j) {
                        TempScript.m_New.SetActive(true);
                    }
                }
                TempScript.m_StoryWndControll = this;
                m_StoryNew.Add(m_ShowStoryList.ElementAt(i).Key, TempScript.m_New);
                m_Story.Add(Temp);
            }
        }
        if (m_Story.Count <= 0)
            m_StoryDragPanel.repositionClipping = true;
    }

    /// <summary>打開子介紹Wnd</summary>
    private void SubStoryOpen() {
        //開啟GameObject
        m_SubStoryTitle.SetActive(true);
        m_SubStoryMenu.SetActive(true);
        m_NowScene = Scene.SUB_STORY;

        //播放Animation//
        //標題
        StartCoroutine(SubStoryTitleOpen());

        //子選單
        int Start = (int)(m_SubStoyPanel.clipRange.y / -130f);
        // Uses the same staggering as StoryOpen, with the sub-list panel's scroll offset giving
        // the top visible row.
        int End = (int)(m_SubStoyPanel.clipRange.y / -130f) + 5;
        float Temp = 0;
        for (int i = 0; i < m_SubStory.Count; ++i) {
            if (i < Start) {
                Temp = m_fMoveDeltaTime * 0;
            } else if (i > End) {
                Temp = m_fMoveDeltaTime * 5;
            } else {
                Temp = m_fMoveDeltaTime * (i - Start);
            }
            StartCoroutine(SubStoryMenuOpen(i, Temp));
        }
    }

    /// <summary>關閉此介面</summary>
    /// <param name="pNextWnd">要調用的Wnd名稱</param>
    public void SubStoryLeave(string pNextWnd) {
        if (m_MenuLock)
            return;
        m_MenuLock = true;
        //播放Animation//
        //子選單
        if(m_SubStory.Count <= 0){
            StartCoroutine(SubStoryTitleLeave(pNextWnd));
        }else{
            int Start = (int)(m_SubStoyPanel.clipRange.y / -130f);
            int End = (int)(m_SubStoyPanel.clipRange.y / -130f) + 5;
            float Temp = 0;
            for (int i = m_SubStory.Count - 1; i >= 0; --i) {
                if (i < Start) {
                    Temp = m_fMoveDeltaTime * 5;
                } else if (i > End) {
                    Temp = m_fMoveDeltaTime * 0;
                } else {
                    Temp = m_fMoveDeltaTime * (End - i);
                }
                StartCoroutine(SubStoryMenuLeave(i, Temp, pNextWnd));
            }
        }
    }

    /// <summary>關閉此介面</summary>
    private void SubStoryClose() {
        // "Back" returns to the story list inside SubStoryTitleLeave.
        SubStoryLeave("Back");
    }

    /// <summary>
    /// Builds one row per id of the named group, in ascending id order. Each row's badge is shown
    /// from that id's new flag and registered under the id in m_SubStoryNew. The name must be a key
    /// of m_ShowStoryList, because the indexer throws KeyNotFoundException otherwise.
    /// </summary>
    private void LoadSubStory(string pStoryName) {
        m_SubStory.Clear();
        m_SubStoryNew.Clear();
        for (int i = 0; i < m_SubStoryTran.childCount; i++) {
            UnityEngine.Object.Destroy(m_SubStoryTran.GetChild(i).gameObject);
        }
        // The old rows are detached as well as destroyed, for the same reason as in LoadStory.
        m_SubStoryTran.DetachChildren();

        for (int i = 0; i < m_ShowStoryList[pStoryName].Count; ++i) {
            UnityEngine.GameObject Temp = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("THSGUIEx/MaidWnd/Story")) as UnityEngine.GameObject;
            Temp.transform.parent = m_SubStoryTran;
            Temp.transform.localPosition = new UnityEngine.Vector3(0, i * -130, 0);
            StoryBtnControll TempScript = Temp.GetComponent<StoryBtnControll>();
            TempScript.SetData(m_ShowStoryList[pStoryName].ElementAt(i).Key);
            TempScript.m_New.SetActive(m_ShowStoryList[pStoryName].ElementAt(i).Value);
            TempScript.m_StoryWndControll = this;
            m_SubStoryNew.Add(m_ShowStoryList[pStoryName].ElementAt(i).Key, TempScript.m_New);
            m_SubStory.Add(Temp);
        }
    }

    /// <summary>將回想室的new更新</summary>
    public void UpdateNew() {
        //回想室new的更新
        if (!m_ShowStoryList.ContainsKey(m_pNowStory)) {
            return;
        }
        if (!m_ShowStoryList[m_pNowStory].ContainsKey(m_uNowSubStory)) {
            return;
        }
        m_ShowStoryList[m_pNowStory][m_uNowSubStory] = false;
        if (m_SubStoryNew.ContainsKey(m_uNowSubStory)) {
            m_SubStoryNew[m_uNowSubStory].SetActive(false);
        }

        foreach(bool i in m_ShowStoryList[m_pNowStory].Values){
            if(i){
                if (m_StoryNew.ContainsKey(m_pNowStory)) {
                    m_StoryNew[m_pNowStory].SetActive(true);
                }
                return;
            }
        }
        if (m_StoryNew.ContainsKey(m_pNowStory)) {
            m_StoryNew[m_pNowStory].SetActive(false);
        }
    }

    /// <summary>判斷是否有開啟該故事介紹的條件</summary>
    /// <param name="uStoryID">故事ID</param>
    /// <returns>有足以開放故事的條件回傳true沒有則回傳false</returns>
    private bool IsGetStory(uint uStoryID) {
        // A story qualifies when three things hold. Its data must exist. Its prerequisite
        // (uBefore, where 0 means none) must be in the player's list for the story's own type.
        // Each of the four condition slots must be NONE or pass IsGetType, and the nested ifs
        // require all four.
        TELRELIN.GameData._STORYDATA_ StoryData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STORYDATA_>.GetData(uStoryID);
        if (StoryData == null)
            return false;
        if (StoryData.uBefore != 0 && !GData.PlayerParams.m_StoryList[StoryData.cType].Contains(StoryData.uBefore))
            return false;
        if (StoryData.cFintype1 == TELRELIN.GameData._GAMEDATA_.Fintype.NONE || IsGetType(StoryData.cFintype1, StoryData.uFinterm1, StoryData.nFinval1)) {
            if (StoryData.cFintype2 == TELRELIN.GameData._GAMEDATA_.Fintype.NONE || IsGetType(StoryData.cFintype2, StoryData.uFinterm2, StoryData.nFinval2)) {
                if (StoryData.cFintype3 == TELRELIN.GameData._GAMEDATA_.Fintype.NONE || IsGetType(StoryData.cFintype3, StoryData.uFinterm3, StoryData.nFinval3)) {
                    if (StoryData.cFintype4 == TELRELIN.GameData._GAMEDATA_.Fintype.NONE || IsGetType(StoryData.cFintype4, StoryData.uFinterm4, StoryData.nFinval4)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>判斷是否達到該類型的開放條件</summary>
    /// <returns>達到條件回傳true沒有則回傳false</returns>
    private bool IsGetType(TELRELIN.GameData._GAMEDATA_.Fintype Type, uint[] uFinItems, int nFinval) {
        // Checks one unlock condition against player state, where nFinval is the threshold and
        // uFinItems holds the ids the condition applies to. Any type without a case fails.
        switch(Type){
            //只需判斷等級
            case TELRELIN.GameData._GAMEDATA_.Fintype.LEVEL:
                if (GData.PlayerParams.m_cLevel >= nFinval)
                    return true;
                return false;
            //找出各冒險者有沒有達到某階段的解放
            case TELRELIN.GameData._GAMEDATA_.Fintype.ADV:
                // ADV passes when any listed adventurer the player has reaches level nFinval. FEE
                // below does the same check with uFeeling. An empty uFinItems fails both.
                foreach (TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA AdventurerData in GData.PlayerParams.m_AdventurerList.Values) {
                    for (int i = 0; i < uFinItems.Length; ++i) {
                        if (AdventurerData.uAdventurerID == uFinItems[i] && AdventurerData.cLevel >= nFinval) {
                            return true;
                        }
                    }
                }
                return false;
            //找出各冒險者有沒有達到某階段的親密度
            case TELRELIN.GameData._GAMEDATA_.Fintype.FEE:
                foreach (TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURER_DATA AdventurerData in GData.PlayerParams.m_AdventurerList.Values) {
                    for (int i = 0; i < uFinItems.Length; ++i) {
                        if (AdventurerData.uAdventurerID == uFinItems[i] && AdventurerData.uFeeling >= nFinval) {
                            return true;
                        }
                    }
                }
                return false;
            //找出各冒險者有沒有達到某階段的地點
            case TELRELIN.GameData._GAMEDATA_.Fintype.MAP:
                //找出 PointData 資料
                for (int i = 0; i < uFinItems.Length; ++i) {
                    // Only the first listed point whose point data and vestiges data both exist
                    // decides the result; later points are not checked. It passes when the
                    // player's recorded value for the vestiges uType is at least that point's id.
                    // For example, a record of 305 meets point 302 but not point 310.
                    TELRELIN.GameData._POINTDATA_ PointData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._POINTDATA_>.GetData(uFinItems[i]);
                    if (PointData != null) {
                        //找出 VestigesData 資料
                        TELRELIN.GameData._VESTIGESDATA_ VestigesData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._VESTIGESDATA_>.GetData(PointData.ugroup);
                        if (VestigesData != null) {
                            //判斷同個組別所解放的Point中，共通部份ugroup的ID如果比自己高，就代表沒有滿足條件
                            if (GData.PlayerParams.m_uMap.ContainsKey(VestigesData.uType) && GData.PlayerParams.m_uMap[VestigesData.uType] >= PointData.id) {
                                return true;
                            } else {
                                return false;
                            }
                        }
                    }
                }
                return false;
            //找出是否有達到某階段的評價
            case TELRELIN.GameData._GAMEDATA_.Fintype.EVALUATION:
                TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_EVALUATION_DATA EvaluationData = null;
                int nSum = 0;
                // Scores of all listed ids are summed, and ids with no score add nothing. For
                // example, scores 30 and 25 give 55, which meets an nFinval of 50.
                foreach (uint i in uFinItems) {
                    EvaluationData = null;
                    if (GData.PlayerParams.m_Evaluations.TryGetValue(i, out EvaluationData)) {
                        nSum += EvaluationData.nScore;
                    }
                }
                if (nSum >= nFinval)
                    return true;
                return false;
        }
        return false;
    }
    
    /// <summary>回收一個動畫播放的訊號(Interface連接用)</summary>
    /// <param name="uDialogID">對話ID</param>
    public void StoryDialog(uint uDialogID, uint uStoryID) {
        // The id is kept so that a later UpdateNew knows which entry to mark as seen.
        m_uNowSubStory = uStoryID;
        m_MaidWndControll.StoryDialog(uDialogID, uStoryID);
    }
    
    /// <summary>打開標題空白處的動作</summary>
    private System.Collections.IEnumerator MainTitleOpen() {
        // Slides the title in from 370 left and m_FastGet in from 200 right over m_fMoveSpeed
        // seconds, with fFactor rising from 0 to 1. With the default 0.1 s, the title is 185 left
        // of rest at 0.05 s. The loop ends before fFactor reaches 1, so the final assignments snap
        // both objects to rest.
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-370, 0, 0);
        UnityEngine.Vector3 FastMoveDis = new UnityEngine.Vector3(200, 0, 0);
        float fStartTime = UnityEngine.Time.time;
        //標題的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis * (1 - fFactor);
            m_FastGet.transform.position = m_FastGetStartPos + FastMoveDis * (1 - fFactor);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_MainTitle.transform.position = m_MainTitleStartPos;
        m_FastGet.transform.position = m_FastGetStartPos;
        yield break;
    }
    
    /// <summary>打開此介面子選單的動作</summary>
    private System.Collections.IEnumerator MainMenuOpen(int nIndex, float fDelayTime) {
        // The per-button delay from Open runs first. The button then slides from world x = -700 to
        // x = 0, keeping its current y.
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-700, 0, 0);
        UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(0, m_Main[nIndex].transform.position.y, 0);
        float fStartTime = UnityEngine.Time.time;
        //主要選單的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_Main[nIndex].transform.position = StartPos + MoveDis * (1 - fFactor);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_Main[nIndex].transform.position = StartPos;
        yield break;
    }

    /// <summary>關閉標題空白處的動作</summary>
    private System.Collections.IEnumerator MainTitleLeave(string pNextWnd) {
        // Slides the title out to the offsets Init used, then unlocks and hides the main level
        // before routing. "Back" returns to the maid window, "Story" opens the story list, and
        // "Reload" reopens the main menu so the counts are redone. Any other name loads that
        // window and destroys the maid window's object.
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-370, 0, 0);
        UnityEngine.Vector3 FastMoveDis = new UnityEngine.Vector3(200, 0, 0);
        float fStartTime = UnityEngine.Time.time;
        //標題的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis * fFactor;
            m_FastGet.transform.position = m_FastGetStartPos + FastMoveDis * fFactor;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_MainTitle.transform.position = m_MainTitleStartPos + MoveDis;
        m_FastGet.transform.position = m_FastGetStartPos + FastMoveDis;
        // The lock must be clear before the next level appears, because that level's leave methods
        // return early while m_MenuLock is set.
        m_MenuLock = false;

        //關閉GameObject
        m_MainTitle.SetActive(false);
        m_MainMenu.SetActive(false);
        m_FastGet.SetActive(false);

        switch(pNextWnd){
            case "Back":
                m_MaidWndControll.UpdateStoryNew();
                m_MaidWndControll.StartOpen();
                break;
            case "Story":
                StoryOpen();
                break;
            case "Reload":
                Open();
                break;
            default: //卡片區、房間、修理
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                UnityEngine.Object.Destroy(m_MaidWndControll.gameObject);
                break;
        }

        yield break;
    }

    /// <summary>關閉此介面子選單的動作</summary>
    private System.Collections.IEnumerator MainMenuLeave(int nIndex, float fDelayTime, string pNextWnd) {
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-700, 0, 0);
        // Works in local space: the button slides from local x 0 to 700 units left, keeping its y.
        // The index-0 button has the longest delay and starts the title leave when it finishes.
        UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(0, m_Main[nIndex].transform.localPosition.y, 0);
        float fStartTime = UnityEngine.Time.time;
        //主要選單的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_Main[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_Main[nIndex].transform.localPosition = StartPos + MoveDis;
        if (nIndex <= 0) {
            StartCoroutine(MainTitleLeave(pNextWnd));
        }
        yield break;
    }
    
    /// <summary>打開標題空白處的動作</summary>
    private System.Collections.IEnumerator StoryTitleOpen() {
        // Uses the same interpolation as MainTitleOpen, for the story-list title only.
        UnityEngine.Vector3 TitleMoveDis = new UnityEngine.Vector3(-370, 0, 0);
        float fStartTime = UnityEngine.Time.time;
        //標題的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_StoryTitle.transform.position = m_StoryTitleStartPos + TitleMoveDis * (1 - fFactor);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_StoryTitle.transform.position = m_StoryTitleStartPos;
        yield break;
    }
    
    /// <summary>打開此介面子選單的動作</summary>
    private System.Collections.IEnumerator StoryMenuOpen(int nIndex, float fDelayTime) {
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-700, 0, 0);
        // Slides the row from the -700 parking spot its caller set back to local x 0.
        UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(0, m_Story[nIndex].transform.localPosition.y, 0);
        float fStartTime = UnityEngine.Time.time;
        //主要選單的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_Story[nIndex].transform.localPosition = StartPos + MoveDis * (1 - fFactor);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_Story[nIndex].transform.localPosition = StartPos;
        yield break;
    }

    /// <summary>關閉標題空白處的動作</summary>
    private System.Collections.IEnumerator StoryTitleLeave(string pNextWnd) {
        // After the slide-out, unlocks and hides the story level before routing. "Back" rewinds
        // the scroll and reopens the main menu, "SubStory" opens the sub-list built by
        // IntoSubStory, and any other name loads that window.
        UnityEngine.Vector3 TitleMoveDis = new UnityEngine.Vector3(-370, 0, 0);
        float fStartTime = UnityEngine.Time.time;
        //標題的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_StoryTitle.transform.position = m_StoryTitleStartPos + TitleMoveDis * fFactor;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_StoryTitle.transform.position = m_StoryTitleStartPos + TitleMoveDis;
        m_MenuLock = false;

        //關閉GameObject
        m_StoryTitle.SetActive(false);
        m_StoryMenu.SetActive(false);

        switch (pNextWnd) {
            case "Back":
                // Restoring the panel position and zeroing the clip offset scrolls the list back
                // to the top. The clip size in z and w is kept.
                m_StoyPanel.transform.localPosition = m_StoryPanelStartPos;
                m_StoyPanel.clipRange = new UnityEngine.Vector4(0,0,m_StoyPanel.clipRange.z,m_StoyPanel.clipRange.w);
                Open();
                break;
            case "SubStory":
                SubStoryOpen();
                break;
            default: //卡片區、房間、修理
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                UnityEngine.Object.Destroy(m_MaidWndControll.gameObject);
                break;
        }
    }

    /// <summary>關閉此介面子選單的動作</summary>
    private System.Collections.IEnumerator StoryMenuLeave(int nIndex, float fDelayTime, string pNextWnd) {
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-700, 0, 0);
        // Moves row nIndex to 700 units left of local x 0. Row 0 starts StoryTitleLeave when it
        // finishes.
        UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(0, m_Story[nIndex].transform.localPosition.y, 0);
        float fStartTime = UnityEngine.Time.time;
        //主要選單的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_Story[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_Story[nIndex].transform.localPosition = StartPos + MoveDis;
        if (nIndex == 0) {
            StartCoroutine(StoryTitleLeave(pNextWnd));
        }
        yield break;
    }
    
    /// <summary>打開標題空白處的動作</summary>
    private System.Collections.IEnumerator SubStoryTitleOpen() {
        // Uses the same interpolation as the other title openers, for the sub-list title.
        UnityEngine.Vector3 TitleMoveDis = new UnityEngine.Vector3(-370, 0, 0);
        float fStartTime = UnityEngine.Time.time;
        //標題的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_SubStoryTitle.transform.position = m_SubStoryTitleStartPos + TitleMoveDis * (1 - fFactor);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_SubStoryTitle.transform.position = m_SubStoryTitleStartPos;
        yield break;
    }

    /// <summary>打開此介面子選單的動作</summary>
    private System.Collections.IEnumerator SubStoryMenuOpen(int nIndex, float fDelayTime) {
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-700, 0, 0);
        // Slides the sub-list row from the -700 spot set in IntoSubStory back to local x 0.
        UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(0, m_SubStory[nIndex].transform.localPosition.y, 0);
        float fStartTime = UnityEngine.Time.time;
        //主要選單的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_SubStory[nIndex].transform.localPosition = StartPos + MoveDis * (1 - fFactor);
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_SubStory[nIndex].transform.localPosition = StartPos;
        yield break;
    }

    /// <summary>關閉標題空白處的動作</summary>
    private System.Collections.IEnumerator SubStoryTitleLeave(string pNextWnd) {
        // After the slide-out, unlocks and hides the sub-list before routing. "Back" reopens the
        // story list and rewinds the sub-list scroll. "Reload" runs the main-menu leave, which
        // ends by calling Open and so redoes the badge counts. Any other name loads that window.
        UnityEngine.Vector3 TitleMoveDis = new UnityEngine.Vector3(-370, 0, 0);
        float fStartTime = UnityEngine.Time.time;
        //標題的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_SubStoryTitle.transform.position = m_SubStoryTitleStartPos + TitleMoveDis * fFactor;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_SubStoryTitle.transform.position = m_SubStoryTitleStartPos + TitleMoveDis;
        m_MenuLock = false;

        //關閉GameObject
        m_SubStoryTitle.SetActive(false);
        m_SubStoryMenu.SetActive(false);
        switch (pNextWnd) {
            case "Back":
                StoryOpen();
                m_SubStoyPanel.transform.localPosition = m_SubStoryPanelStartPos;
                m_SubStoyPanel.clipRange = new UnityEngine.Vector4(0, 0, m_SubStoyPanel.clipRange.z, m_SubStoyPanel.clipRange.w);
                break;
            case "Reload":
                Leave("Reload");
                break;
            default: //卡片區、房間、修理
                m_MainScreenControll.LoadNextWnd(pNextWnd);
                UnityEngine.Object.Destroy(m_MaidWndControll.gameObject);
                break;
        }
    }

    /// <summary>關閉此介面子選單的動作</summary>
    private System.Collections.IEnumerator SubStoryMenuLeave(int nIndex, float fDelayTime, string pNextWnd) {
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        UnityEngine.Vector3 MoveDis = new UnityEngine.Vector3(-700, 0, 0);
        // Row 0 gets the longest delay from SubStoryLeave and starts SubStoryTitleLeave once it
        // finishes.
        UnityEngine.Vector3 StartPos = new UnityEngine.Vector3(0, m_SubStory[nIndex].transform.localPosition.y, 0);
        float fStartTime = UnityEngine.Time.time;
        //主要選單的移動
        while (UnityEngine.Time.time - fStartTime < m_fMoveSpeed) {
            float fFactor = (UnityEngine.Time.time - fStartTime) / m_fMoveSpeed;
            m_SubStory[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
            yield return new UnityEngine.WaitForEndOfFrame();
        }
        m_SubStory[nIndex].transform.localPosition = StartPos + MoveDis;
        if (nIndex == 0) {
            StartCoroutine(SubStoryTitleLeave(pNextWnd));
        }
        yield break;
    }
}
