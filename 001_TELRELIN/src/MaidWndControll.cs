/*
 * Runs the main menu window: a maid portrait, a title and a column of six menu buttons slide onto
 * the screen, and on a menu choice they slide off again and either a sub-window opens or the
 * parent screen loads another window and this one is destroyed. m_NowScene records which
 * sub-window owns input, and ChangeScene and TouchBack dispatch on it. m_MenuLock stops a second
 * leave or talk from starting while one is running. Dialogs are played one line per DialogInner
 * call, from a story list (StoryDialog) or a maid list (TalkStart), with portraits kept in
 * m_DialogCharacterList until the list runs out. Init must run before StartOpen, because it
 * records the rest positions that every slide animation returns to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MaidWndControll : MonoBehaviour
{
    /// <summary>
    /// Dark overlay shown while a dialog plays. Init hides it, and each dialog path hides it again
    /// when it ends.
    /// </summary>
    public GameObject m_BlackMark = null;

    public GameObject m_Maid = null;
    public GameObject m_Title = null;
    public GameObject m_Menu = null;
    /// <summary>
    /// The six menu buttons. Init may reorder them. Index 0 is the last to start leaving, and when
    /// its slide ends the next window opens.
    /// </summary>
    public GameObject[] m_BtnList = new GameObject[6];
    /// <summary>
    /// Rest localPositions, recorded in Init after any reordering, so entry i always matches the
    /// button now in slot i. MenuOpen and MenuLeave animate relative to these.
    /// </summary>
    private Vector3[] m_BtnStartPos = new Vector3[6];
    public GameObject m_TalkBtn = null;
    public GameObject m_TalkWnd = null;

    public GameObject m_MainStoryTitle = null;
    public GameObject m_MainStoryMenu = null;

    /// <summary>
    /// Stagger between buttons. With 0.05 and six buttons, the last one starts 0.25 s after the
    /// first.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Used as the duration in seconds of every slide, not as a speed. Each coroutine computes its
    /// factor as elapsed time divided by this value.
    /// </summary>
    public float m_fMoveSpeed = 0.3f;
    public GameObject m_StoryNew = null;

    private GameObject m_TSParent = null;
    /// <summary>
    /// Rest world positions recorded in Init before the off-screen offsets are applied. The opening
    /// and closing effects interpolate from and back to them.
    /// </summary>
    private Vector3 m_MaidStartPos;
    private Vector3 m_MenuStartPos;
    private Vector3 m_TitleStartPos;
    private Vector3 m_StoryTitleStartPos;
    private Vector3 m_StoryMenuStartPos;
    private Vector3 m_MainStoryTitleStartPos;
    private Vector3 m_MainStoryMenuStartPos;
    private Vector3 m_PersonInformationPos;

    public GameObject m_PersonInformation = null;
    public GameObject m_AwardNumberObj = null;
    public UISprite m_ServantPhoto = null;
    public UILabel m_Caller = null;
    public UILabel m_Content = null;
    public UILabel m_AwardNumber = null;
    public UILabel m_NewMailCount = null;
    public UILabel m_ServantTitle = null;
    public UISprite m_NewMailBase = null;

    public MainScreenControll m_MainScreenControll = null;
    public AwardControl m_AwardControl = null;
    public StoryWndControll m_StoryWndControll = null;
    public AwardTipSet m_AwardTipSet = null;
    public AdventurerBook m_AdventurerBook = null;
    public NewsControl m_NewsControl = null;

    /// <summary>
    /// Index of the next line to show in whichever dialog list is active; the story list and the
    /// maid list share it. DialogInner resets it to 0 when a list runs out.
    /// </summary>
    private int m_nDialgoCount = 0;
    /// <summary>
    /// Counts lines left in the maid list. For example, with 5 lines of which 2 have been shown, it
    /// returns 3.
    /// </summary>
    public int RemainMDialog
    {
        get { return m_MDialogDataList.Count - m_nDialgoCount; }
    }

    /// <summary>
    /// Maid dialog lines. As a SortedList, its Values come back in key order, so DialogInner's
    /// Values[index] walks the lines in ascending key order.
    /// </summary>
    private SortedList<uint, TELRELIN.GameData._MDIALOGDATA_> m_MDialogDataList = new SortedList<uint, TELRELIN.GameData._MDIALOGDATA_>();
    /// <summary>
    /// Story whose dialog is playing. At the end of the dialog it is used to look up the story data
    /// and decide whether a save packet is posted.
    /// </summary>
    private uint m_uStoryID = 0;

    public bool m_bIsFirs = false;

    /// <summary>
    /// Portraits on screen, keyed by the caller text. Each portrait sits under its own UIPanel
    /// object, which is destroyed when the dialog ends. A z below -100 marks the portrait brought
    /// forward for the current speaker, and moving it by +100 sends it back.
    /// </summary>
    private Dictionary<string, UnityEngine.GameObject> m_DialogCharacterList
        = new Dictionary<string, UnityEngine.GameObject>();
    /// <summary>
    /// Set by EndLeave and by the private TalkStart. Cleared by LeavingEffect, MyInfoLeave and
    /// TalkEnd, or by TalkStart when no dialog is found.
    /// </summary>
    private bool m_MenuLock = false;

    /// <summary>
    /// Story dialog lines returned by GetDialog. Stays null until StoryDialog runs.
    /// </summary>
    private List<TELRELIN.GameData._SDIALOGDATA_> m_DialogDataList = null;

    /// <summary>
    /// Which window currently owns the change-scene and back input.
    /// </summary>
    public enum Scene
    {
        MAINMENU,
        MAID_TALK,
        BOOK,
        STORY,
        PERSON_INFORMATION,
        MAIL,
        AWARD,
        NEWS,
    }

    public Scene m_NowScene = Scene.MAINMENU;

    /// <summary>
    /// Runs before Start. It posts a government request each time the component wakes, and asks for
    /// the initial adventurer book only when the local list is still empty.
    /// </summary>
    private void Awake()
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Government C2MGov = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_Government();
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(C2MGov);
        if (GData.PlayerParams.m_AdventurerBookList.Count == 0)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_RequestInitAdventurerBook C2MInitData = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_RequestInitAdventurerBook();
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(C2MInitData);
        }
    }

    /// <summary>
    /// Init runs first because StartOpen's coroutines read the positions Init records.
    /// m_MainScreenControll is assigned after StartOpen, but MenuOpen touches it only after its
    /// first wait, so the field is set before it is used.
    /// </summary>
    void Start ()
	{
        Init();
        StartOpen();
        m_TSParent = transform.parent.gameObject;
        m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();
    }

    /// <summary>
    /// Raises the global unload flag whenever this window goes away, including the Destroy calls in
    /// LeavingEffect and MyInfoLeave.
    /// </summary>
    void OnDestroy()
    {
        GData.g_NeedUnload = true;
    }

    /// <summary>
    /// Shows the unread-mail badge with its count, for example "3" for three unread mails. A count
    /// of zero or below hides both the badge and the label.
    /// </summary>
    public void UpdateNewMail()
    {
        if (GData.PlayerParams.m_nUnreadMails > 0)
        {
            m_NewMailBase.gameObject.SetActive(true);
            m_NewMailCount.gameObject.SetActive(true);
            m_NewMailCount.text = GData.PlayerParams.m_nUnreadMails.ToString();
        }
        else
        {
            m_NewMailBase.gameObject.SetActive(false);
            m_NewMailCount.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// MAINMENU and MAID_TALK run this window's own button-leave animation. Most other scenes hand
    /// the request to their sub-window. PERSON_INFORMATION slides the info panel away and then
    /// loads NextWnd. MAIL has no case, so the request is dropped. AWARD is skipped while
    /// m_AwardControl is null.
    /// </summary>
    public void ChangeScene(string NextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
                EndLeave(NextWnd);
                break;
            case Scene.MAID_TALK:
                EndLeave(NextWnd);
                break;
            case Scene.STORY:
                {
                    m_StoryWndControll.ChangeScene(NextWnd);
                }
                break;
            case Scene.PERSON_INFORMATION:
                StartCoroutine(MyInfoLeave(NextWnd));
                break;
            case Scene.AWARD:
                {
                    if (m_AwardControl != null)
                    {
                        m_AwardControl.ChangeScene(NextWnd);
                    }
                }
                break;
            case Scene.BOOK:
                {
                    m_AdventurerBook.ChangeWnd(NextWnd);
                }
                break;
            case Scene.NEWS:
                m_NewsControl.ChangeScene(NextWnd);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Back-key handler. On the main menu it asks the parent to quit the app. MAID_TALK has no
    /// case, so the back key does nothing during a maid talk.
    /// </summary>
    public void TouchBack()
    {
        switch (m_NowScene)
        {
            case Scene.MAINMENU:
                m_MainScreenControll.AppQuit();
                break;
            case Scene.PERSON_INFORMATION:
                MyInfoBack();
                break;
            case Scene.MAIL:
                m_MainScreenControll.m_ChatWnd.Back();
                break;
            case Scene.STORY:
                m_StoryWndControll.TouchBack();
                break;
            case Scene.AWARD:
                m_AwardControl.TouchBack();
                break;
            case Scene.BOOK:
                m_AdventurerBook.TouchBack();
                break;
            case Scene.NEWS:
                m_NewsControl.TouchBack();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Records rest positions, reorders the buttons for the CN server settings, and then pushes
    /// every element off screen so that StartOpen can slide it back in.
    /// </summary>
    void Init()
    {
        m_MaidStartPos = m_Maid.transform.position;
        m_MenuStartPos = m_Menu.transform.position;
        m_TitleStartPos = m_Title.transform.position;
        m_PersonInformationPos = m_PersonInformation.transform.position;

        if (GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST ||
            (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
        {
            // A copy is needed because the reassignments below read slots that earlier assignments
            // have already overwritten. The new order is old [5,0,2,3,4,1]. Old button 0 moves to
            // slot 1 and gets a fixed local position, and old button 1 ends in slot 5.
            GameObject[] ovjCopy = new UnityEngine.GameObject[m_BtnList.Length];
            for (int i = 0; i < m_BtnList.Length; ++i)
            {
                ovjCopy[i] = m_BtnList[i];
            }

            m_BtnList[0] = ovjCopy[5];
            m_BtnList[1] = ovjCopy[0];
            m_BtnList[2] = ovjCopy[2];
            m_BtnList[3] = ovjCopy[3];
            m_BtnList[4] = ovjCopy[4];
            m_BtnList[5] = ovjCopy[1];
            m_BtnList[1].transform.localPosition = new Vector3(59f, 80f, 0f);

            // Slot 5 ends up hidden in both branches, but it still animates and still counts
            // toward m_BtnList.Length.
            m_BtnList[5].SetActive(false);
        }
        else
        {
            m_BtnList[5].SetActive(false);
        }

        // Each button starts 410 to the left of its rest position. This matches MenuOpen's offset,
        // so MenuOpen begins at the factor-0 position without a jump.
        for (int i = 0; i < m_BtnList.Length; i++)
        {
            m_BtnStartPos[i] = m_BtnList[i].transform.localPosition;
            m_BtnList[i].transform.localPosition += new Vector3(-410, 0, 0);
        }

        // These offsets equal the distances OpeningEffect interpolates back (maid +600, title
        // -370). The menu's -410 is undone at once by StartOpen, and the info panel's -800 matches
        // MyInfoOpen.
        m_Maid.transform.position += new Vector3(600.0f, 0f, 0f);
        m_Title.transform.position += new Vector3(-370.0f, 0f, 0f);
        m_Menu.transform.position += new Vector3(-410.0f, 0f, 0f);
        m_PersonInformation.transform.position += new Vector3(0f, -800.0f, 0f);

        m_BlackMark.SetActive(false);
        m_TalkWnd.SetActive(false);
        m_PersonInformation.SetActive(false);
        m_AwardTipSet.gameObject.SetActive(false);
    }

    /// <summary>
    /// Also called by MyInfoLeave to come back from the info panel. The +410 cancels the -410
    /// applied in Init or LeavingEffect, so the menu snaps back rather than animating. Button i
    /// starts after i times m_fMoveTimeDelta; with 0.05, button 3 starts at 0.15 s.
    /// </summary>
    public void StartOpen()
    {
        m_NowScene = Scene.MAINMENU;
        m_Title.SetActive(true);
        m_Maid.SetActive(true);
        m_Menu.SetActive(true);
        m_Menu.transform.position += new Vector3(410.0f, 0f, 0f);
        StartCoroutine(OpeningEffect());

        for (int i = 0; i < m_BtnList.Length; i++)
        {
            StartCoroutine(MenuOpen(i, m_fMoveTimeDelta * i));
        }
    }

    /// <summary>
    /// Slides the buttons out in reverse index order. The last index starts at once and index 0
    /// starts after (Length-1) times the delta, 0.25 s with the defaults, so index 0 finishes last
    /// and triggers LeavingEffect. Calls made while the lock is held return silently.
    /// </summary>
    void EndLeave(string pNextWnd)
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        for (int i = m_BtnList.Length - 1; i >= 0; i--)
        {
            StartCoroutine(MenuLeave(i, pNextWnd, m_fMoveTimeDelta * (m_BtnList.Length - 1 - i)));
        }
    }

    /// <summary>
    /// Picks the servant portrait at random with a 50% chance of suffix "1", else "2". A servant
    /// value of 1 gives a witch sprite and string 1002, and any other value gives a maid sprite and
    /// string 1001. The atlas is loaded again on every call.
    /// </summary>
    public void SetServant()
    {
        m_ServantPhoto.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/CommonScreen/Servant").GetComponent<UIAtlas>();
        string nSuffix = TELRELIN.Utility.Prob100(50) ? "1" : "2";
        m_ServantPhoto.spriteName = GData.PlayerParams.m_cServant == 1 ? "witch" + nSuffix : "maid" + nSuffix;
        m_ServantPhoto.MakePixelPerfect();
        m_ServantTitle.text = GData.PlayerParams.m_cServant == 1 ? TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1002).pString : TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(1001).pString;
    }

    /// <summary>
    /// The lock is taken before the lookup. On success it stays held through the whole talk until
    /// TalkEnd clears it.
    /// </summary>
    private void TalkStart()
    {
        if (m_MenuLock)
        {
            return;
        }
        m_MenuLock = true;
        SortedList<uint, TELRELIN.GameData._MDIALOGDATA_> list = TELRELIN.GameData._MDIALOGDATA_.GetFeelingDialog(GData.PlayerParams.m_cServant,
            GData.PlayerParams.m_cLevel);
        // If no dialog is found, the menu is unlocked again and the current list is kept.
        if (list == null)
        {
            m_MenuLock = false;
            return;
        }
        TalkStart(list);
    }

    /// <summary>
    /// Replaces the maid list and hides the menu visuals and the parent's MainBG2. DialogInner then
    /// shows the first line at once, reading from index m_nDialgoCount, which the end of every
    /// earlier dialog reset to 0.
    /// </summary>
    public void TalkStart(SortedList<uint, TELRELIN.GameData._MDIALOGDATA_> list)
    {
        m_MDialogDataList = list;
        m_NowScene = Scene.MAID_TALK;
        m_Maid.SetActive(false);
        m_Menu.SetActive(false);
        m_Title.SetActive(false);
        m_TalkBtn.SetActive(false);
        m_MainScreenControll.MainBG2.SetActive(false);

        NGUITools.SetActive(m_BlackMark, true);

        DialogInner();

        NGUITools.SetActive(m_TalkWnd, true);
    }

    /// <summary>
    /// Called by DialogInner once the maid list is used up. It restores the menu visuals, releases
    /// the lock and returns input to the main menu.
    /// </summary>
    void TalkEnd()
    {
        m_MenuLock = false;
        m_Menu.SetActive(true);
        m_Maid.SetActive(true);
        m_Title.SetActive(true);
        m_TalkBtn.SetActive(true);
        m_MainScreenControll.MainBG2.SetActive(true);

        m_NowScene = Scene.MAINMENU;
    }

    /// <summary>
    /// Opens the mail window in place, with no button-leave animation. It first asks the server for
    /// mails newer than the last cached key, then replaces any existing chat window with a new one
    /// filled from the cached mails.
    /// </summary>
    void MailClick()
    {
        m_NowScene = Scene.MAIL;
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerMail getMails = 
            new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_PlayerMail();
        getMails.name = GData.PlayerParams.m_pName;
        if (GData.PlayerParams.m_Mails.Count > 0)
        {
            // Requests only mails after the newest cached one. For example, if the last key is 41
            // the range starts at 42. With an empty cache the full range from long.MinValue is
            // requested.
            getMails.mailBegin = GData.PlayerParams.m_Mails.Keys[GData.PlayerParams.m_Mails.Count - 1] + 1;
        }
        else
        {
            getMails.mailBegin = long.MinValue;
        }
        getMails.mailEnd = long.MaxValue;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(getMails);
        if (m_MainScreenControll.m_ChatWnd != null)
        {
            Destroy(m_MainScreenControll.m_ChatWnd.gameObject);
        }
        // The chat window is loaded from Resources and parented here. Its owner text fills string
        // 524's format with the player name, and it keeps a reference back to this window.
        m_MainScreenControll.m_ChatWnd = ((GameObject)Instantiate(Resources.Load("THSGUIEx/FriendWnd/ChatWnd"))).GetComponent<ChatWndControll>();
        m_MainScreenControll.m_ChatWnd.transform.parent = transform;
        m_MainScreenControll.m_ChatWnd.m_Owner.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(524).pString, GData.PlayerParams.m_pName);
        m_MainScreenControll.m_ChatWnd.m_pOwnerName = GData.PlayerParams.m_pName;
        m_MainScreenControll.m_ChatWnd.m_MaidWndControll = this;
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_MAIL_DATA mailData in GData.PlayerParams.m_Mails.Values)
        {
            m_MainScreenControll.m_ChatWnd.AddMessage(mailData);
        }
    }

    /// <summary>
    /// The scene is set after EndLeave starts. The book itself opens only when LeavingEffect
    /// reaches its "Book" case.
    /// </summary>
    void BookClick()
    {
        EndLeave("Book");
        m_NowScene = Scene.BOOK;
    }

    void StoryClick()
    {
        EndLeave("Story");
        m_NowScene = Scene.STORY;
    }

    public void NewsClick()
    {
        EndLeave("News");
        m_NowScene = Scene.NEWS;
    }

    /// <summary>
    /// Checks story types 1 through 4, cast from the byte counter. The marker is shown as soon as
    /// one type reports new stories, and is hidden only if none do.
    /// </summary>
    public void UpdateStoryNew()
    {
        for (byte i = 1; i < 5; i++)
        {
            if (m_StoryWndControll.NewStoryNumber((TELRELIN.GameData._GAMEDATA_.StoryType)i))
            {
                m_StoryNew.SetActive(true);
                return;
            }
        }
        m_StoryNew.SetActive(false);
    }

    /// <summary>
    /// Only resets the scene. It shows or hides nothing.
    /// </summary>
    public void LeaveStory()
    {
        m_NowScene = Scene.MAINMENU;
    }

    /// <summary>
    /// Plays a story dialog group. If GetDialog returns null, nothing changes, including the story
    /// window's scene. The story branch of DialogInner is taken only while m_NowScene is STORY,
    /// which StoryClick sets.
    /// </summary>
    public void StoryDialog(uint uDialogGroup, uint uStoryID)
    {
        m_DialogDataList = TELRELIN.GameData._SDIALOGDATA_.GetDialog(uDialogGroup);
        if (m_DialogDataList == null)
        {
            return;
        }
        m_StoryWndControll.m_NowScene = StoryWndControll.Scene.STORY_TALK;

        NGUITools.SetActive(m_BlackMark, true);

        m_uStoryID = uStoryID;
        DialogInner();

        NGUITools.SetActive(m_TalkWnd, true);
    }

    /// <summary>
    /// Each call shows one line and advances m_nDialgoCount. The call after the last line tears the
    /// dialog down. The list is chosen by m_NowScene: STORY reads m_DialogDataList, and every other
    /// scene reads m_MDialogDataList.
    /// </summary>
    void DialogInner()
    {
        if (m_NowScene == Scene.STORY)
        {
            GameObject CharacterObj = null;
            UISprite CharacterSprite = null;

            if (m_nDialgoCount < m_DialogDataList.Count)
            {
                TELRELIN.GameData._SDIALOGDATA_ DialogData = m_DialogDataList[m_nDialgoCount];
                // An empty atlas means the line has no portrait. The caller is the player name for
                // "user" and pCaller otherwise, and any portrait that was brought forward is sent
                // back.
                if (DialogData.pAtlas == string.Empty)
                {
                    if (DialogData.pCaller == "user")
                    {
                        m_Caller.text = GData.PlayerParams.m_pName;
                    }
                    else
                    {
                        m_Caller.text = DialogData.pCaller;
                    }


                    if (m_DialogCharacterList.Count != 0)
                    {
                        foreach (UnityEngine.GameObject character in m_DialogCharacterList.Values)
                        {
                            if (character.transform.localPosition.z < -100)
                            {
                                character.transform.localPosition += new Vector3(0, 0, 100);
                            }
                        }
                    }
                }
                else
                {
                    m_Caller.text = DialogData.pCaller;

                    // A portrait already keyed by this caller is reused. Its atlas is reloaded, it
                    // is brought forward, the others are sent back, and any other portrait at the
                    // same x is hidden so that two portraits do not overlap.
                    if (m_DialogCharacterList.TryGetValue(m_Caller.text, out CharacterObj))
                    {
                        CharacterSprite = CharacterObj.GetComponent<UISprite>();
                        CharacterSprite.atlas = GData.dataLoadManager.LoadObject(DialogData.pAtlas).GetComponent<UIAtlas>();
                        // The four full-body servant sprites keep the sprite set when they were
                        // created. Other characters get a head sprite by cShy: 0 gives pSprite +
                        // "head1", and any other value gives pSprite + "head2".
                        if (DialogData.pSprite != "maid1" && DialogData.pSprite != "maid2" && DialogData.pSprite != "witch1" && DialogData.pSprite != "witch2")
                        {
                            if (DialogData.cShy == 0)
                            {
                                CharacterSprite.spriteName = DialogData.pSprite + "head1";
                            }
                            else
                            {
                                CharacterSprite.spriteName = DialogData.pSprite + "head2";
                            }
                            CharacterSprite.MakePixelPerfect();
                        }

                        // A z above -100 means the portrait is back. SetActive(true) also re-shows
                        // a portrait that an earlier line hid because another portrait took its x.
                        if (CharacterObj.transform.localPosition.z > -100)
                        {
                            CharacterObj.SetActive(true);
                            CharacterObj.transform.localPosition += new Vector3(0, 0, -100);
                        }
                        foreach (string nameKey in m_DialogCharacterList.Keys)
                        {
                            if (nameKey != m_Caller.text)
                            {
                                if (m_DialogCharacterList[nameKey].transform.localPosition.z < -100)
                                {
                                    m_DialogCharacterList[nameKey].transform.localPosition += new Vector3(0, 0, 100);
                                }
                                if (m_DialogCharacterList[nameKey].transform.localPosition.x == CharacterObj.transform.localPosition.x)
                                {
                                    m_DialogCharacterList[nameKey].SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A new portrait starts forward at z -150. Its x is +650 when cTpos is 1
                        // and -650 otherwise, but the entry coroutine overrides x from its first
                        // frame.
                        CharacterObj = Instantiate(Resources.Load("THSGUIEx/MaidWnd/Adventurer")) as GameObject;
                        CharacterObj.transform.parent = transform;
                        if (DialogData.cTpos == 1)
                        {
                            CharacterObj.transform.localPosition = new Vector3(650, -260, -150);
                        }
                        else
                        {
                            CharacterObj.transform.localPosition = new Vector3(-650, -260, -150);
                        }

                        if (DialogData.cHorizontal == 1)
                        {
                            CharacterObj.transform.rotation = new Quaternion(0, 180, 0, 0);
                        }

                        // Each portrait is placed under a new object with its own UIPanel, itself
                        // a child of this window. That object is what the end-of-dialog teardown
                        // destroys. Both objects take the talk window's layer.
                        CharacterObj.transform.parent = (new UnityEngine.GameObject()).AddComponent<UIPanel>().transform;
                        CharacterObj.transform.parent.parent = this.transform;

                        CharacterObj.layer = m_TalkWnd.gameObject.layer;
                        CharacterObj.transform.parent.gameObject.layer = m_TalkWnd.gameObject.layer;

                        CharacterSprite = CharacterObj.GetComponent<UISprite>();
                        CharacterSprite.atlas = GData.dataLoadManager.LoadObject(DialogData.pAtlas).GetComponent<UIAtlas>();
                        if (DialogData.pSprite == "maid1" || DialogData.pSprite == "maid2" || DialogData.pSprite == "witch1" || DialogData.pSprite == "witch2")
                        {
                            // Full-body servant sprites drop to y -530 and use pSprite unchanged.
                            // Every other sprite gets a head suffix chosen by cShy.
                            CharacterObj.transform.localPosition = new Vector3(CharacterObj.transform.localPosition.x, -530, CharacterObj.transform.localPosition.z);
                            CharacterSprite.spriteName = DialogData.pSprite;
                        }
                        else
                        {
                            if (DialogData.cShy == 0)
                            {
                                CharacterSprite.spriteName = DialogData.pSprite + "head1";
                            }
                            else
                            {
                                CharacterSprite.spriteName = DialogData.pSprite + "head2";
                            }
                        }

                        CharacterSprite.MakePixelPerfect();

                        // The entry slide depends on cTpos. With 0 the portrait goes from x -650
                        // to 0. With 1 it goes from -650 to -160, since -160 + -490 = -650. With
                        // any other value it goes from 650 to 160. Only the cTpos 1 and other
                        // cases send back and hide the portraits already forward.
                        if (DialogData.cTpos == 0)
                        {
                            StartCoroutine(DialogLeftInto(CharacterObj, new Vector3(0, CharacterObj.transform.localPosition.y, CharacterObj.transform.localPosition.z), new Vector3(-650, 0, 0)));
                        }
                        else
                        {
                            Vector3 EndPos = (DialogData.cTpos == 1) ? new Vector3(-160, CharacterObj.transform.localPosition.y, CharacterObj.transform.localPosition.z) : new Vector3(160, CharacterObj.transform.localPosition.y, CharacterObj.transform.localPosition.z);
                            Vector3 StartPos = (DialogData.cTpos == 1) ? new Vector3(-490, 0, 0) : new Vector3(490, 0, 0);

                            if (DialogData.cTpos == 1)
                            {
                                StartCoroutine(DialogLeftInto(CharacterObj, EndPos, StartPos));
                            }
                            else
                            {
                                StartCoroutine(DialogRightInto(CharacterObj, EndPos, StartPos));
                            }

                            // Portraits already forward are sent back, and any that sits at the
                            // new portrait's target x is hidden. The new portrait is not yet in
                            // the dictionary, so this loop does not touch it.
                            foreach (UnityEngine.GameObject character in m_DialogCharacterList.Values)
                            {
                                if (character.transform.localPosition.z < -100)
                                {
                                    if (character.transform.localPosition.x == EndPos.x)
                                    {
                                        character.SetActive(false);
                                    }
                                    character.transform.localPosition += new Vector3(0, 0, 100);
                                }
                            }
                        }

                        // The key cannot already exist here, because TryGetValue failed for the
                        // same text. Later lines with the same caller reuse this portrait.
                        m_DialogCharacterList.Add(m_Caller.text, CharacterObj);
                    }
                }

                m_Content.text = DialogData.pContent;
                m_nDialgoCount++;
            }
            else
            {
                // End of the story: the list and counter are cleared, the talk window is hidden,
                // and each portrait's panel parent is destroyed.
                m_DialogDataList.Clear();
                m_nDialgoCount = 0;
                m_TalkWnd.SetActive(false);

                foreach (UnityEngine.GameObject character in m_DialogCharacterList.Values)
                {
                    Destroy(character.transform.parent.gameObject);
                }

                m_DialogCharacterList.Clear();

                // The save packet is posted only for a story not yet in the player's list for its
                // type. In that case the overlay stays up, and ShowStoryAward is the method here
                // that hides it. A story already seen hides the overlay at once. If the story data
                // is missing, neither happens and the story window keeps its scene.
                bool bFlag = true;
                TELRELIN.GameData._STORYDATA_ ThisData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STORYDATA_>.GetData(m_uStoryID);
                if (ThisData != null)
                {
                    if (GData.PlayerParams.m_StoryList[ThisData.cType].Contains(m_uStoryID))
                    {
                        bFlag = false;
                    }

                    m_StoryWndControll.m_NowScene = StoryWndControll.Scene.SUB_STORY;

                    if (bFlag)
                    {
                        TELRELIN.NetworkTasks.NetworkTask.PostPacket(
                            new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SaveStory() { uStoryID = m_uStoryID, bIsInBattle = false });
                    }
                    else
                    {
                        m_BlackMark.SetActive(false);
                    }
                }
            }
        }
        else
        {
            GameObject CharacterObj = null;
            UISprite CharacterSprite = null;

            if (m_nDialgoCount < m_MDialogDataList.Count)
            {
                TELRELIN.GameData._MDIALOGDATA_ DialogData = m_MDialogDataList.Values[m_nDialgoCount];

                // Talkers other than the four named characters get no portrait. USER shows the
                // player name, and any other talker shows an empty caller.
                if (DialogData.cTalker != TELRELIN.GameData._MDIALOGDATA_.Talker.SERISU &&
                    DialogData.cTalker != TELRELIN.GameData._MDIALOGDATA_.Talker.ETIYA &&
                    DialogData.cTalker != TELRELIN.GameData._MDIALOGDATA_.Talker.FERUMI &&
                    DialogData.cTalker != TELRELIN.GameData._MDIALOGDATA_.Talker.FENIEVI)
                {
                    if (DialogData.cTalker == TELRELIN.GameData._MDIALOGDATA_.Talker.USER)
                    {
                        m_Caller.text = GData.PlayerParams.m_pName;
                    }
                    else
                    {
                        m_Caller.text = string.Empty;
                    }


                    if (m_DialogCharacterList.Count != 0)
                    {
                        foreach (UnityEngine.GameObject character in m_DialogCharacterList.Values)
                        {
                            if (character.transform.localPosition.z < -100)
                            {
                                character.transform.localPosition += new Vector3(0, 0, 100);
                            }
                        }
                    }
                }
                else
                {
                    // The caller name is string table entry cTalker + 514; for example, a talker
                    // with enum value 3 reads entry 517. A missing entry gives an empty caller.
                    TELRELIN.GameData._STRINGDATA_ strData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)DialogData.cTalker + 514);
                    if (strData != null)
                    {
                        m_Caller.text = strData.pString;
                    }
                    else
                    {
                        m_Caller.text = string.Empty;
                    }

                    if (m_DialogCharacterList.TryGetValue(m_Caller.text, out CharacterObj))
                    {
                        CharacterSprite = CharacterObj.GetComponent<UISprite>();
                        CharacterSprite.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas1").GetComponent<UIAtlas>();
                        // The SERISU case maps to sprite "witch1" and ETIYA to "witch2", crossed,
                        // while the maid cases match by name. Any change here must also be made in
                        // the switch for new portraits below, so a reused portrait keeps the same
                        // sprite.
                        switch (DialogData.cTalker)
                        {
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.SERISU:
                                CharacterSprite.spriteName = "witch1";
                                break;
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.ETIYA:
                                CharacterSprite.spriteName = "witch2";
                                break;
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.FENIEVI:
                                CharacterSprite.spriteName = "maid1";
                                break;
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.FERUMI:
                                CharacterSprite.spriteName = "maid2";
                                break;
                            default:
                                CharacterSprite.spriteName = "witch1";
                                break;
                        }
                        CharacterSprite.MakePixelPerfect();

                        if (CharacterObj.transform.localPosition.z > -100)
                        {
                            CharacterObj.SetActive(true);
                            CharacterObj.transform.localPosition += new Vector3(0, 0, -100);
                        }
                        foreach (string nameKey in m_DialogCharacterList.Keys)
                        {
                            if (nameKey != m_Caller.text)
                            {
                                if (m_DialogCharacterList[nameKey].transform.localPosition.z < -100)
                                {
                                    m_DialogCharacterList[nameKey].transform.localPosition += new Vector3(0, 0, 100);
                                }
                                if (m_DialogCharacterList[nameKey].transform.localPosition.x == CharacterObj.transform.localPosition.x)
                                {
                                    m_DialogCharacterList[nameKey].SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        CharacterObj = Instantiate(Resources.Load("THSGUIEx/MaidWnd/Adventurer")) as GameObject;
                        CharacterObj.transform.parent = transform;
                        // Same portrait handling as the story branch, but driven by cPos instead
                        // of cTpos, with a fixed atlas, y -530 and no mirroring. cPos 1 creates
                        // the portrait at x +650 and any other value at x -650, before the entry
                        // slide takes over.
                        if (DialogData.cPos == 1)
                        {
                            CharacterObj.transform.localPosition = new Vector3(650, -530, -150);
                        }
                        else
                        {
                            CharacterObj.transform.localPosition = new Vector3(-650, -530, -150);
                        }

                        CharacterObj.transform.parent = (new UnityEngine.GameObject()).AddComponent<UIPanel>().transform;
                        CharacterObj.transform.parent.parent = this.transform;

                        CharacterObj.layer = m_TalkWnd.gameObject.layer;
                        CharacterObj.transform.parent.gameObject.layer = m_TalkWnd.gameObject.layer;

                        CharacterSprite = CharacterObj.GetComponent<UISprite>();
                        CharacterSprite.atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas1").GetComponent<UIAtlas>();
                        switch (DialogData.cTalker)
                        {
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.SERISU:
                                CharacterSprite.spriteName = "witch1";
                                break;
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.ETIYA:
                                CharacterSprite.spriteName = "witch2";
                                break;
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.FENIEVI:
                                CharacterSprite.spriteName = "maid1";
                                break;
                            case TELRELIN.GameData._MDIALOGDATA_.Talker.FERUMI:
                                CharacterSprite.spriteName = "maid2";
                                break;
                            default:
                                CharacterSprite.spriteName = "witch1";
                                break;
                        }
                        CharacterSprite.MakePixelPerfect();

                        // The same entry slides as the story branch. cPos 0 goes from -650 to the
                        // centre, cPos 1 from -650 to -160, and any other value from 650 to 160.
                        if (DialogData.cPos == 0)
                        {
                            StartCoroutine(DialogLeftInto(CharacterObj, new Vector3(0, CharacterObj.transform.localPosition.y, CharacterObj.transform.localPosition.z), new Vector3(-650, 0, 0)));
                        }
                        else
                        {
                            Vector3 EndPos = (DialogData.cPos == 1) ? new Vector3(-160, CharacterObj.transform.localPosition.y, CharacterObj.transform.localPosition.z) : new Vector3(160, CharacterObj.transform.localPosition.y, CharacterObj.transform.localPosition.z);
                            Vector3 StartPos = (DialogData.cPos == 1) ? new Vector3(-490, 0, 0) : new Vector3(490, 0, 0);

                            if (DialogData.cPos == 1)
                            {
                                StartCoroutine(DialogLeftInto(CharacterObj, EndPos, StartPos));
                            }
                            else
                            {
                                StartCoroutine(DialogRightInto(CharacterObj, EndPos, StartPos));
                            }

                            foreach (UnityEngine.GameObject character in m_DialogCharacterList.Values)
                            {
                                if (character.transform.localPosition.z < -100)
                                {
                                    if (character.transform.localPosition.x == EndPos.x)
                                    {
                                        character.SetActive(false);
                                    }
                                    character.transform.localPosition += new Vector3(0, 0, 100);
                                }
                            }
                        }

                        m_DialogCharacterList.Add(m_Caller.text, CharacterObj);
                    }
                }

                m_Content.text = DialogData.pContent;
                m_nDialgoCount++;
            }
            else
            {
                // End of a maid talk: after the teardown, the overlay is hidden and TalkEnd brings
                // the main menu back.
                m_MDialogDataList.Clear();
                m_nDialgoCount = 0;
                m_TalkWnd.SetActive(false);

                foreach (UnityEngine.GameObject character in m_DialogCharacterList.Values)
                {
                    Destroy(character.transform.parent.gameObject);
                }

                m_DialogCharacterList.Clear();
                m_BlackMark.SetActive(false);
                TalkEnd();
            }
        }
    }

    /// <summary>
    /// Shows the award tip for the story, with a sound when the clip loads, and refreshes the story
    /// window's new markers. It then puts the story window back in SUB_STORY and makes it leave
    /// with "Reload".
    /// </summary>
    public void ShowStoryAward(uint uStoryID)
    {
        m_BlackMark.SetActive(false);
        m_AwardTipSet.StoryGet(uStoryID);
        m_AwardTipSet.gameObject.SetActive(true);
        AudioClip ac = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
        if (null != ac)
        {
            NGUITools.PlaySound(ac);
        }

        m_StoryWndControll.UpdateNew();

        m_StoryWndControll.m_NowScene = StoryWndControll.Scene.SUB_STORY;
        m_StoryWndControll.SubStoryLeave("Reload");
    }

    /// <summary>
    /// Hides the award tip and asks the main screen to refresh the player display.
    /// </summary>
    public void ShowStoryAwardEnd()
    {
        m_AwardTipSet.gameObject.SetActive(false);

        m_MainScreenControll.UpdatePlayer();
    }

    /// <summary>
    /// The "PersonInofrmation" string must match LeavingEffect's case spelling exactly. Any other
    /// name falls through to its default branch, which loads a window and destroys this one.
    /// </summary>
    void MyInfoClick()
    {
        m_NowScene = Scene.PERSON_INFORMATION;
        EndLeave("PersonInofrmation");
        m_PersonInformation.GetComponent<PersonInformation>().UpdateInfoData();
    }

    /// <summary>
    /// Hides the panel at once and slides it away. MyInfoLeave, called with an empty name, then
    /// replays StartOpen to bring the menu back.
    /// </summary>
    void MyInfoBack()
    {
        m_PersonInformation.SetActive(false);
        StartCoroutine(MyInfoLeave(string.Empty));
        m_NowScene = Scene.MAINMENU;
    }

    void AwardClick()
    {
        m_NowScene = Scene.AWARD;
        EndLeave("Award");
    }

    /// <summary>
    /// Linear slide-in. The factor runs from 0 up to just under 1, and each position is rest +
    /// distance × (1 - factor). With m_fMoveSpeed 0.3, at 0.15 s the factor is 0.5 and the maid is
    /// 300 right of rest. The loop ends by snapping all three elements to their exact rests.
    /// </summary>
    IEnumerator OpeningEffect()
    {
        Vector3 MaidMoveDis = new Vector3(600.0f, 0f, 0f);
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Maid.transform.position = m_MaidStartPos + MaidMoveDis * (1 - fFactor);
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }
        m_Maid.transform.position = m_MaidStartPos;
        m_Menu.transform.position = m_MenuStartPos;
        m_Title.transform.position = m_TitleStartPos;
    }

    /// <summary>
    /// After its stagger delay, slides one button from 410 left of its rest to the rest. The last
    /// index starts last and so finishes last. At that point it hides the parent's TransparentMark,
    /// and it leaves straight for News when the government level is below the maximum and flag bit
    /// 0x00000002 is set.
    /// </summary>
    IEnumerator MenuOpen(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-410.0f, 0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_BtnList[nIndex].transform.localPosition = m_BtnStartPos[nIndex] + MovDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }
        m_BtnList[nIndex].transform.localPosition = m_BtnStartPos[nIndex];

        if (nIndex == m_BtnList.Length - 1 && m_MainScreenControll.TransparentMark.activeSelf)
        {
            m_MainScreenControll.TransparentMark.SetActive(false);
        }

        if (GData.PlayerParams.m_lgovernment < GData.PlayerParams.GetGovernmentMaxID() && (GData.PlayerParams.m_uFlag & 0x00000002) != 0 && nIndex >= m_BtnList.Length - 1)
        {
            EndLeave("News");
        }
    }

    /// <summary>
    /// Mirror of OpeningEffect, with the factor applied directly; the maid moves 617 instead of 600
    /// when leaving a maid talk. The menu gets -410 so that the next StartOpen's +410 puts it back
    /// at rest.
    /// </summary>
    IEnumerator LeavingEffect(string NextWnd)
    {
        Vector3 MaidMoveDis = new Vector3(600.0f, 0f, 0f);
        Vector3 TitleMoveDis = new Vector3(-370.0f, 0f, 0f);

        if (m_NowScene == Scene.MAID_TALK)
        {
            MaidMoveDis = new Vector3(617, 0, 0);
        }

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {

            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Maid.transform.position = m_MaidStartPos + MaidMoveDis * fFactor;
            m_Title.transform.position = m_TitleStartPos + TitleMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_Maid.transform.position = m_MaidStartPos + MaidMoveDis;
        m_Title.transform.position = m_TitleStartPos + TitleMoveDis;

        m_MenuLock = false;

        m_Menu.transform.position += new Vector3(-410.0f, 0f, 0f);

        m_Title.SetActive(false);
        m_Maid.SetActive(false);
        m_Menu.SetActive(false);

        // News and Book are created from Resources on first use and reused afterwards. Story and
        // Award use the objects already assigned. Any other name is handed to the parent to load,
        // and this window is destroyed.
        switch (NextWnd)
        {
            case "News":
                {
                    if (m_NewsControl == null)
                    {
                        m_NewsControl = ((GameObject)Instantiate(Resources.Load("THSGUIEx/SetWnd/NewsWnd"))).GetComponent<NewsControl>();
                        m_NewsControl.gameObject.transform.parent = transform;
                        m_NewsControl.m_MaidWndControll = this;
                    }

                    m_NewsControl.Open();
                    break;
                }
            case "Story":
                {
                    m_StoryWndControll.gameObject.SetActive(true);
                    m_StoryWndControll.m_MainScreenControll = m_MainScreenControll;
                    m_StoryWndControll.Open();
                    break;
                }
            case "PersonInofrmation":
                {
                    m_PersonInformation.SetActive(true);
                    StartCoroutine(MyInfoOpen());
                    break;
                }
            case "Award":
                {
                    m_AwardControl.gameObject.SetActive(true);
                    m_AwardControl.m_MainScreenControll = m_MainScreenControll;
                    m_AwardControl.Open();
                    break;
                }
            case "Book":
                {
                    if (m_AdventurerBook == null)
                    {
                        GameObject Organize = Instantiate(Resources.Load("THSGUIEx/SetWnd/AdventurerBook")) as GameObject;
                        Organize.transform.parent = transform;

                        m_AdventurerBook = Organize.GetComponent<AdventurerBook>();
                    }
                    m_NowScene = Scene.BOOK;
                    m_AdventurerBook.gameObject.SetActive(true);
                    m_AdventurerBook.m_MainScreenControll = m_MainScreenControll;
                    m_AdventurerBook.m_MaidWndControll = this;
                    m_AdventurerBook.Open();
                    break;
                }
            default:
                m_MainScreenControll.LoadNextWnd(NextWnd);
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Slides one button 670 left of its rest. Index 0 ends last and either starts LeavingEffect
    /// or, for "MaidTalk", only hides the menu.
    /// </summary>
    IEnumerator MenuLeave(int nIndex, string pNextWnd, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        Vector3 MovDis = new Vector3(-670.0f, 0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_BtnList[nIndex].transform.localPosition = m_BtnStartPos[nIndex] + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }
        m_BtnList[nIndex].transform.localPosition = m_BtnStartPos[nIndex] + MovDis;

        if (nIndex == 0 && pNextWnd != "MaidTalk")
        {
            StartCoroutine(LeavingEffect(pNextWnd));
        }

        if (nIndex == 0 && pNextWnd == "MaidTalk")
        {
            NGUITools.SetActive(m_Menu, false);
        }
    }

    /// <summary>
    /// Moves from StartPos + MoveDis to StartPos. For example, with cPos 2 the portrait goes from x
    /// 650 to 160 and passes x 405 at the halfway point. Its body is the same as DialogLeftInto's.
    /// </summary>
    IEnumerator DialogRightInto(UnityEngine.GameObject Adventurer, Vector3 StartPos, Vector3 MoveDis)
    {
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        Adventurer.transform.localPosition = StartPos;
    }

    /// <summary>
    /// For example, with cPos 1 the portrait goes from x -650 to -160 and passes x -405 at the
    /// halfway point.
    /// </summary>
    IEnumerator DialogLeftInto(UnityEngine.GameObject Adventurer, Vector3 StartPos, Vector3 MoveDis)
    {
        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Adventurer.transform.localPosition = StartPos + MoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }

        Adventurer.transform.localPosition = StartPos;
    }

    /// <summary>
    /// Slides the info panel up from 800 below its rest to the rest. The panel was activated just
    /// before this runs.
    /// </summary>
    IEnumerator MyInfoOpen()
    {
        Vector3 MyInfoMoveDis = new Vector3(0.0f, -800.0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_PersonInformation.transform.position = m_PersonInformationPos + MyInfoMoveDis * (1 - fFactor);

            yield return new WaitForEndOfFrame();
        }
        m_PersonInformation.transform.position = m_PersonInformationPos;
    }

    /// <summary>
    /// Slides the info panel 800 down and releases the lock. An empty NextWnd replays the menu
    /// opening. Any other name is loaded by the parent, and this window is destroyed.
    /// </summary>
    IEnumerator MyInfoLeave(string NextWnd)
    {
        Vector3 MyInfoMoveDis = new Vector3(0.0f, -800.0f, 0f);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_PersonInformation.transform.position = m_PersonInformationPos + MyInfoMoveDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_PersonInformation.transform.position = m_PersonInformationPos + MyInfoMoveDis;
        m_MenuLock = false;

        if (NextWnd == string.Empty)
        {
            StartOpen();
        }
        else
        {
            m_MainScreenControll.LoadNextWnd(NextWnd);
            Destroy(gameObject);
        }
    }
}
