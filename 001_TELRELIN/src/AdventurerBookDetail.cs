/*
 * Shows one adventurer's book entry across three sliding pages: a photo and profile page, an
 * animated model page and a relationship-story page, built from a server record plus static
 * game-data tables. SetData must run first: it stores the record, looks up the book, adventurer,
 * peculiarity and relationship rows, fills the labels, computes the completion percentage and
 * rebuilds the story list. The drag and click handlers later read that stored record and
 * adventurer row. Awake's Init records each page's resting position and parks the side pages off
 * to either side, and coroutines slide pages between those positions while m_bIsChange blocks
 * further swipes. Feeling thresholds of 50, 100, 200 and 250 gate the model actions and the
 * alternate portrait, and locked buttons are grayed with a runtime gray material.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using System.Collections.Generic;

public class AdventurerBookDetail : MonoBehaviour
{
    public GameObject m_PhotoPage;
    public GameObject m_ModelPage;
    public GameObject m_RelationshipPage;
    public GameObject m_PhotoPageChangeBtn;
    public GameObject m_ModelPageChangeBtn;
    public GameObject m_ModelPageChangeBtn2;

    public GameObject m_AdventurerModel;
    public GameObject m_Photo;
    public GameObject m_PhotoModel;

    public UILabel m_BookName;
    public UILabel m_BookLevel;
    public UILabel m_BookCompleteNumber;
    public UILabel m_BookOccupation;
    public UILabel m_BookRank;
    public UILabel m_BookFeeling;
    public UILabel m_BookPecuiliarity;
    public UILabel m_BookPecuiliarityExplain;
    public UILabel m_BookSkill1;
    public UILabel m_BookSkill1Explain;
    public UILabel m_BookStory;
    public UILabel m_BookAge;
    public UILabel m_BookBMI;
    public UILabel m_BookLove;
    public UILabel m_BookHate;
    public UISprite m_BookPhoto;
    public UISprite m_BookType;

    public UISprite m_BookCompleteBar;

    public UISprite m_PhotoPageModel;
    public UISpriteAnimation m_PhotoPageModelAnimation;

    public SkillDetail m_SkillDetail;

    /// <summary>
    /// Duration in seconds of each page slide, not a speed: the coroutines divide elapsed time by
    /// it, so 0.3 means a slide finishes after about 0.3 s, and larger values slow the slide.
    /// </summary>
    public float m_fMoveSpeed = 0.3f;

    /// <summary>
    /// Resting world positions captured in Init before the off-screen offsets are applied;
    /// DetailClose and the slide coroutines measure every page move from these.
    /// </summary>
    Vector3 PhotoPageStartPos;
    Vector3 ModelPageStartPos;
    Vector3 RelationPageStartPos;

    /// <summary>
    /// True while a slide coroutine runs; OnDrag ignores swipes then, and each coroutine clears it
    /// after snapping the pages into place.
    /// </summary>
    bool m_bIsChange = false;
    /// <summary>
    /// Every ChangePageTo method does nothing while this is true; SetData sets it false.
    /// </summary>
    bool m_bIsMonster = false;

    UISprite m_ModelSprite;
    UISpriteAnimation m_ModelSpriteAnimation;

    /// <summary>
    /// Instantiated story layers for the current book; SetData clears and refills it.
    /// </summary>
    List<GameObject> m_Story = new List<GameObject>();

    enum Page
    {
        PhotoPage = 0,
        ModelPage,
        RelationshipPage,
    }

    enum ModelAction
    {
        STAY,
        ATK,
        CAST,
        HURT,
    }

    /// <summary>
    /// Current model animation; the action click handlers compare against it and skip reloading the
    /// atlas when the same action is picked again.
    /// </summary>
    ModelAction m_NowAction;
    TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURERBOOK_DATA m_adventurerBook;
    TELRELIN.GameData._ADVENTURERDATA_ m_adventurerData;
    /// <summary>
    /// SetData fills only slot 0, with the adventurer's skill or null when there is none.
    /// </summary>
    TELRELIN.GameData._MAGICDATA_[] m_Skills = new TELRELIN.GameData._MAGICDATA_[3];

    public GameObject m_RelationshipGridObj;
    public UIPanel m_RelationshipListPanel;

    public GameObject m_CompleteBtn;

    public GameObject m_RelationshipBtn;
    public GameObject m_StayBtn;
    public GameObject m_AtkBtn;
    public GameObject m_HurtBtn;
    public GameObject m_CastBtn;
    public GameObject m_FaceBtn;

    public UILabel m_FeelingWarning;
    public UILabel m_FeelingWarning2;
    public UILabel m_FeelingWarning3;

    /// <summary>
    /// Completion percentage from GetCompletePerpare. It decides whether the reward button appears
    /// and whether ClickCompleteBtn posts a claim.
    /// </summary>
    int m_Prepare = 0;

    /// <summary>
    /// Whether the alternate head2 portrait is showing. It survives SetData, which keeps head2 only
    /// if the new record also has feeling 250 or more.
    /// </summary>
    bool bFaceChange = false;

    Page m_NowPage;

    /// <summary>
    /// m_ColorMat is the atlas material of the face button's sprite. m_GrayMat is a runtime copy
    /// with a gray shader; this component owns it and destroys it in OnDestroy.
    /// </summary>
    Material m_GrayMat;
    Material m_ColorMat;

    /// <summary>
    /// Init runs in Awake so the start positions and materials exist before any caller reaches
    /// SetData or DetailClose.
    /// </summary>
    void Awake()
    {
        Init();
    }
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
    }

    void Init()
    {
        // Positions must be read before the offsets below are applied; otherwise every later slide
        // and DetailClose would measure from shifted positions.
        PhotoPageStartPos = m_PhotoPage.transform.position;
        ModelPageStartPos = m_ModelPage.transform.position;
        RelationPageStartPos = m_RelationshipPage.transform.position;

        // Parks the model page 650 units to the right and the relationship page 650 to the left,
        // matching the directions they slide in from.
        m_ModelPage.transform.position += new Vector3(650, 0, 0);
        m_RelationshipPage.transform.position += new Vector3(-650, 0, 0);

        // Requires m_FaceBtn to have a UISprite child with an atlas; this same material is later
        // assigned back to unlocked buttons.
        m_ColorMat = m_FaceBtn.GetComponentInChildren<UISprite>().atlas.spriteMaterial;

        // Copying keeps the atlas texture and settings, so only the shader differs from the
        // colored material.
        m_GrayMat = new Material(m_ColorMat);
        m_GrayMat.shader = Shader.Find("TELRELIN/GuiGray");
    }

    void OnDestroy()
    {
        // m_GrayMat was created with new Material, so Unity does not free it along with the
        // GameObject; destroying it here releases one material per detail window.
        if (m_GrayMat != null)
        {
            Object.Destroy(m_GrayMat);
        }
    }

    /// <summary>
    /// Populates every page for one server book record. It stores the record and resets m_NowPage
    /// first, then returns early if the book, adventurer or relationship row is missing, or if a
    /// non-zero peculiarity id has no row; in that case the labels keep the previous book's text.
    /// It only toggles which pages are active and never moves them, so pages are expected to sit at
    /// their Init or DetailClose positions.
    /// </summary>
    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURERBOOK_DATA data)
    {
        m_adventurerBook = data;

        m_NowPage = Page.PhotoPage;

        m_ModelSprite = m_AdventurerModel.GetComponent<UISprite>();
        m_ModelSpriteAnimation = m_AdventurerModel.GetComponent<UISpriteAnimation>();

        _BOOKDATA_ bookdata = _GAMEDATA_<uint, _BOOKDATA_>.GetData(data.uBookID);
        if (bookdata == null) return;

        _ADVENTURERDATA_ advdata = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(bookdata.uAdventurerID);
        if (advdata == null) return;

        _PECULIARITYDATA_ pecudata = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(advdata.uPeculiarity);
        // A peculiarity id of 0 means the adventurer has none, so a missing row is tolerated only
        // in that case; pecudata is then null and the code below doesn't read it.
        if (pecudata == null && advdata.uPeculiarity != 0) return;

        _RELATIONSHIPDATA_ relationdata = _GAMEDATA_<uint, _RELATIONSHIPDATA_>.GetData(bookdata.uRelationship);
        if (relationdata == null) return;

        m_NowAction = ModelAction.STAY;

        m_adventurerData = advdata;

        m_BookName.text = advdata.pName;

        m_BookLevel.text = data.cMaxLevel.ToString();
        // Example: level 50, feeling 230, peculiarity not obtained: 50/11=4, times 5 is 20, plus
        // 230/10=23, for 43 percent.
        m_Prepare = GetCompletePerpare(data.cMaxLevel, data.nMaxFeeling, data.cGetPecu);

        // The reward button shows only at exactly 100 percent while cComplete is still 0.
        if (m_Prepare == 100)
        {
            if (data.cComplete == 0)
            {
                NGUITools.SetActive(m_CompleteBtn, true);
            }
            else
            {
                NGUITools.SetActive(m_CompleteBtn, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_CompleteBtn, false);
        }
        m_BookCompleteNumber.text = m_Prepare.ToString() + "%";
        m_BookOccupation.text = bookdata.pOccupation;
        m_BookRank.text = data.cMaxRank.ToString();
        // Any value of 99999 or more displays as the fixed text 99999.
        m_BookFeeling.text = (data.nMaxFeeling >= 99999) ? "99999" : data.nMaxFeeling.ToString();
        m_BookStory.text = advdata.pBackground;
        // String table entries 1101 and 1102 are format templates: month, day and age fill the
        // first, and height and weight fill the second.
        m_BookAge.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1101).pString, bookdata.pMonth, bookdata.pDay, bookdata.pAge);
        m_BookBMI.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1102).pString, bookdata.pHeight, bookdata.pWeight);
        m_BookLove.text = bookdata.pLove;
        m_BookHate.text = bookdata.pHate;

        // The type icon's sprite name is built from the adventurer type number; for example, type
        // 3 selects SmallIcon_3.
        m_BookType.spriteName = "SmallIcon_" + advdata.cType;

        // Maps the integer percentage to the 0..1 fill range, so 43 becomes 0.43.
        m_BookCompleteBar.fillAmount = (float)m_Prepare / 100;

        // The model and the photo share the adventurer's atlas. namePrefix selects the idle
        // frames, whose names start with the sprite name plus fight.
        m_ModelSprite.atlas = GData.dataLoadManager.LoadObject( advdata.pAtlas).GetComponent<UIAtlas>();
        m_ModelSpriteAnimation.namePrefix = (string)(advdata.pSprite + "fight");

        m_bIsMonster = false;

        NGUITools.SetActive(m_PhotoPageChangeBtn, true);
        NGUITools.SetActive(m_Photo, true);
        NGUITools.SetActive(m_PhotoModel, false);

        m_BookPhoto.atlas = GData.dataLoadManager.LoadObject(advdata.pAtlas).GetComponent<UIAtlas>();
        // Keeps the alternate portrait if it was on for the previous book and this book also
        // reaches 250 feeling; otherwise it falls back to head1 and clears the flag.
        if (!bFaceChange)
        {
            m_BookPhoto.spriteName = advdata.pSprite + "head1";
        }
        else
        {
            if (data.nMaxFeeling >= 250)
            {
                m_BookPhoto.spriteName = advdata.pSprite + "head2";
            }
            else
            {
                bFaceChange = false;
                m_BookPhoto.spriteName = advdata.pSprite + "head1";
            }
        }
        // Resizes the widget to the chosen sprite's native size, since head1 and head2 sprites are
        // chosen separately.
        m_BookPhoto.MakePixelPerfect();

        if (advdata.uPeculiarity == 0)
        {
            m_BookPecuiliarity.text = string.Empty;
            m_BookPecuiliarityExplain.text = string.Empty;
        }
        else
        {
            if (data.cGetPecu == 1)
            {
                // An obtained peculiarity's name and detail are wrapped in an NGUI color tag; an
                // unobtained one shows question marks.
                m_BookPecuiliarity.text = string.Format("[E4A61B]{0}[-]", pecudata.pName);
                m_BookPecuiliarityExplain.text = string.Format("[E4A61B]{0}[-]", pecudata.pDetail);
            }
            else
            {
                m_BookPecuiliarity.text = "  ?";
                m_BookPecuiliarityExplain.text = "?";
            }
        }

        _MAGICDATA_ skillData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(advdata.uSkill);
        if (skillData != null)
        {
            m_BookSkill1.text = skillData.pName;
            m_BookSkill1Explain.text = skillData.pComment;
            m_Skills[0] = skillData;
        }
        else
        {
            m_BookSkill1.text = string.Empty;
            m_BookSkill1Explain.text = string.Empty;
            m_Skills[0] = null;
        }

        // index counts only unlocked stories, so they stack without gaps, while i stays the
        // position within relationdata.pRID.
        int index = 0;
        int count = relationdata.pRID.Length;
        uint MaskFlag = 0;

        m_Story.Clear();
        // Destroy is deferred to the end of the frame, so DetachChildren removes the old layers
        // from the grid at once and the loop below builds under an empty parent.
        for (int i = 0; i < m_RelationshipGridObj.transform.childCount; i++)
        {
            Destroy(m_RelationshipGridObj.transform.GetChild(i).gameObject);
        }
        m_RelationshipGridObj.transform.DetachChildren();
        // uRelationship is a bit mask in which bit i set unlocks story i. A value of zero hides
        // the relationship button, and OnDrag then also refuses to open that page.
        if (data.uRelationship == 0)
        {
            NGUITools.SetActive(m_RelationshipBtn, false);
        }
        else
        {
            NGUITools.SetActive(m_RelationshipBtn, true);

            for (int i = 0; i < count; i++)
            {
                // Only the first six entries can be shown, using bits 0x1 through 0x20.
                if (i >= 6) continue;

                switch (i)
                {
                    case 0: MaskFlag = 0x1; break;
                    case 1: MaskFlag = 0x2; break;
                    case 2: MaskFlag = 0x4; break;
                    case 3: MaskFlag = 0x8; break;
                    case 4: MaskFlag = 0x10; break;
                    case 5: MaskFlag = 0x20; break;
                    case 6: MaskFlag = 0x40; break;
                    case 7: MaskFlag = 0x80; break;
                    case 8: MaskFlag = 0x100; break;
                    case 9: MaskFlag = 0x200; break;
                    default:
                        break;
                }
                // Example: uRelationship 5 (bits 0x1 and 0x4) with three entries builds layers for
                // i = 0 and i = 2, at y 50 and y -85.
                if ((data.uRelationship & MaskFlag) != 0)
                {
                    GameObject AdvBookLayer = Instantiate(Resources.Load("THSGUIEx/SetWnd/AdventurerStoryTalkLayer")) as GameObject;
                    AdvBookLayer.layer = m_RelationshipGridObj.layer;

                    AdvBookLayer.transform.parent = m_RelationshipGridObj.transform;
                    // Each layer sits 135 units below the previous one, starting at y 50.
                    AdvBookLayer.transform.localPosition = new Vector3(0f, (float)(50 + index * (-135)), 0f);

                    AdventurerStorySet set = AdvBookLayer.GetComponent<AdventurerStorySet>();
                    // Passes the entry position i rather than the display index, so each layer
                    // gets the story that matches its bit.
                    set.SetRelationshipData(relationdata.id, i);

                    m_Story.Add(AdvBookLayer);

                    index++;
                }
            }
        }

        // Side pages start hidden; the change methods activate the target page before sliding it
        // in.
        NGUITools.SetActive(m_ModelPage, false);
        NGUITools.SetActive(m_RelationshipPage, false);
    }
    /// <summary>
    /// Colors the face button when feeling reaches 250, the same threshold ClickFaceBtn uses to
    /// allow the portrait swap; below that it applies the gray material.
    /// </summary>
    public void SetButtonPhoto(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURERBOOK_DATA dbbookdata)
    {
        if (dbbookdata.nMaxFeeling >= 250)
        {
            m_FaceBtn.GetComponentInChildren<UISprite>().material = m_ColorMat;
        }
        else
        {
            m_FaceBtn.GetComponentInChildren<UISprite>().material = m_GrayMat;
        }
    }
    /// <summary>
    /// Applies the face-button rule plus one rule per model action, so each button looks locked
    /// exactly when its click handler would show the feeling warning: attack 50, cast 100, hurt
    /// 200.
    /// </summary>
    public void SetButtonModel(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURERBOOK_DATA dbbookdata)
    {
        if (dbbookdata.nMaxFeeling >= 250)
        {
            m_FaceBtn.GetComponentInChildren<UISprite>().material = m_ColorMat;
        }
        else
        {
            m_FaceBtn.GetComponentInChildren<UISprite>().material = m_GrayMat;
        }

        if (dbbookdata.nMaxFeeling >= 50) m_AtkBtn.GetComponentInChildren<UISprite>().material = m_ColorMat;
        else m_AtkBtn.GetComponentInChildren<UISprite>().material = m_GrayMat;

        if (dbbookdata.nMaxFeeling >= 100) m_CastBtn.GetComponentInChildren<UISprite>().material = m_ColorMat;
        else m_CastBtn.GetComponentInChildren<UISprite>().material = m_GrayMat;

        if (dbbookdata.nMaxFeeling >= 200) m_HurtBtn.GetComponentInChildren<UISprite>().material = m_ColorMat;
        else m_HurtBtn.GetComponentInChildren<UISprite>().material = m_GrayMat;
    }

    /// <summary>
    /// Swipe handler. A horizontal delta beyond 10 moves one page: leftward goes from photo to
    /// model or from relationship to photo, and rightward goes from model to photo, or from photo
    /// to relationship when any story bit is set. The first matching change updates m_NowPage and
    /// sets m_bIsChange, so the later checks in the same call don't also fire.
    /// </summary>
    void OnDrag(Vector2 Delta)
    {
        if (Delta.x < -10 && m_NowPage == Page.PhotoPage && !m_bIsChange)
        {
            ChangePageToModelPage();
        }
        if (Delta.x > 10 && m_NowPage == Page.ModelPage && !m_bIsChange)
        {
            ChangePageToPhotoPage();
        }
        if (Delta.x > 10 && m_NowPage == Page.PhotoPage && !m_bIsChange && m_adventurerBook.uRelationship != 0)
        {
            ChangePageToRelationshipPage();
        }
        if (Delta.x < -10 && m_NowPage == Page.RelationshipPage && !m_bIsChange)
        {
            ChangePageToPhotoPage2();
        }
    }

    /// <summary>
    /// The four change methods share one pattern: mark a slide in progress, hide all three arrow
    /// buttons, activate the destination page, start the matching coroutine and set m_NowPage at
    /// once rather than when the slide ends.
    /// </summary>
    void ChangePageToRelationshipPage()
    {
        if (!m_bIsMonster)
        {
            m_bIsChange = true;

            NGUITools.SetActive(m_ModelPageChangeBtn, false);
            NGUITools.SetActive(m_PhotoPageChangeBtn, false);
            NGUITools.SetActive(m_ModelPageChangeBtn2, false);

            NGUITools.SetActive(m_RelationshipPage, true);

            StartCoroutine(ChangeToRelationshipPage());

            m_NowPage = Page.RelationshipPage;
        }
    }
    void ChangePageToModelPage()
    {
        if (!m_bIsMonster)
        {
            m_bIsChange = true;

            NGUITools.SetActive(m_ModelPageChangeBtn, false);
            NGUITools.SetActive(m_PhotoPageChangeBtn, false);
            NGUITools.SetActive(m_ModelPageChangeBtn2, false);

            NGUITools.SetActive(m_ModelPage, true);

            // Button materials are refreshed before the page slides in, so locked actions already
            // look gray during the slide.
            SetButtonModel(m_adventurerBook);
            StartCoroutine(ChangeToModelPage());

            m_NowPage = Page.ModelPage;
        }
    }

    void ChangePageToPhotoPage()
    {
        if (!m_bIsMonster)
        {
            m_bIsChange = true;

            NGUITools.SetActive(m_ModelPageChangeBtn, false);
            NGUITools.SetActive(m_PhotoPageChangeBtn, false);
            NGUITools.SetActive(m_ModelPageChangeBtn2, false);

            NGUITools.SetActive(m_PhotoPage, true);

            SetButtonPhoto(m_adventurerBook);
            StartCoroutine(ChangeToPhotoPage());

            m_NowPage = Page.PhotoPage;
        }
    }

    /// <summary>
    /// Return from the relationship page; it differs from ChangePageToPhotoPage only in its
    /// coroutine, which moves the pages in the opposite direction.
    /// </summary>
    void ChangePageToPhotoPage2()
    {
        if (!m_bIsMonster)
        {
            m_bIsChange = true;

            NGUITools.SetActive(m_ModelPageChangeBtn, false);
            NGUITools.SetActive(m_PhotoPageChangeBtn, false);
            NGUITools.SetActive(m_ModelPageChangeBtn2, false);

            NGUITools.SetActive(m_PhotoPage, true);

            SetButtonPhoto(m_adventurerBook);
            StartCoroutine(ChangeToPhotoPage2());

            m_NowPage = Page.PhotoPage;
        }
    }

    /// <summary>
    /// Resets the window to its Init layout: the photo page at rest and active, the side pages
    /// parked 650 units out and inactive, the arrows visible, and two warning labels hidden. The
    /// stored record stays as it was.
    /// </summary>
    public void DetailClose()
    {
        m_NowPage = Page.PhotoPage;

        m_PhotoPage.transform.position = PhotoPageStartPos;
        m_ModelPage.transform.position = ModelPageStartPos;
        m_ModelPage.transform.position += new Vector3(650, 0, 0);
        m_RelationshipPage.transform.position = RelationPageStartPos;
        m_RelationshipPage.transform.position += new Vector3(-650, 0, 0);

        m_FeelingWarning3.gameObject.SetActive(false);
        m_FeelingWarning2.gameObject.SetActive(false);

        NGUITools.SetActive(m_ModelPageChangeBtn, true);
        NGUITools.SetActive(m_ModelPageChangeBtn2, true);
        NGUITools.SetActive(m_PhotoPageChangeBtn, true);
        NGUITools.SetActive(m_PhotoPage, true);
        NGUITools.SetActive(m_ModelPage, false);
        NGUITools.SetActive(m_RelationshipPage, false);
    }

    /// <summary>
    /// Toggles between the head1 and head2 portraits only at feeling 250 or more. Below that it
    /// shows string entry 1111 formatted with 250 for two seconds, and the activeSelf check keeps
    /// repeated clicks from starting extra hide timers.
    /// </summary>
    void ClickFaceBtn()
    {
        if (m_adventurerBook.nMaxFeeling >= 250)
        {
            if (bFaceChange)
            {
                bFaceChange = false;
                m_BookPhoto.spriteName = m_adventurerData.pSprite + "head1";
            }
            else
            {
                bFaceChange = true;
                m_BookPhoto.spriteName = m_adventurerData.pSprite + "head2";
            }
            m_BookPhoto.MakePixelPerfect();
        }
        else
        {
            if (!m_FeelingWarning3.gameObject.activeSelf)
            {
                m_FeelingWarning3.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1111).pString, 250);
                m_FeelingWarning3.gameObject.SetActive(true);
                StartCoroutine(TipOff3(2f));
            }
        }
    }

    /// <summary>
    /// Hides the face warning after the delay; TipOff and TipOff2 differ only in which label they
    /// hide.
    /// </summary>
    IEnumerator TipOff3(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        m_FeelingWarning3.gameObject.SetActive(false);

        yield break;
    }
    IEnumerator TipOff(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        m_FeelingWarning.gameObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// When completion has reached 100 and the bonus is unclaimed, hides the button and posts a
    /// claim for this book's id. Otherwise it shows string entry 1111 formatted with 100 for two
    /// seconds.
    /// </summary>
    void ClickCompleteBtn()
    {
        if (m_Prepare >= 100 && m_adventurerBook.cComplete == 0)
        {
            m_CompleteBtn.gameObject.SetActive(false);
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetAdventurerBookBonus data = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetAdventurerBookBonus();
            data.uBookID = m_adventurerBook.uBookID;
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(data);
        }
        else
        {
            if (!m_FeelingWarning.gameObject.activeSelf)
            {
                m_FeelingWarning.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1111).pString, 100);
                m_FeelingWarning.gameObject.SetActive(true);
                StartCoroutine(TipOff(2f));
            }
        }
    }

    /// <summary>
    /// The idle action has no feeling requirement; choosing it again while already idle does
    /// nothing.
    /// </summary>
    void ClickStayBtn()
    {
        if (m_NowAction != ModelAction.STAY)
        {
            m_NowAction = ModelAction.STAY;
            m_ModelSprite.atlas = GData.dataLoadManager.LoadObject(m_adventurerData.pAtlas).GetComponent<UIAtlas>();
            m_ModelSpriteAnimation.namePrefix = m_adventurerData.pSprite + "fight";
        }
    }
    /// <summary>
    /// Attack needs feeling 50. The atlas is reloaded by name and the frame prefix switches to the
    /// atk set.
    /// </summary>
    void ClickAtkBtn()
    {
        if (m_adventurerBook.nMaxFeeling >= 50)
        {
            if (m_NowAction != ModelAction.ATK)
            {
                m_NowAction = ModelAction.ATK;
                m_ModelSprite.atlas = GData.dataLoadManager.LoadObject(m_adventurerData.pAtlas).GetComponent<UIAtlas>();
                m_ModelSpriteAnimation.namePrefix = m_adventurerData.pSprite + "atk";
            }
        }
        else
        {
            if (!m_FeelingWarning2.gameObject.activeSelf)
            {
                m_FeelingWarning2.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1111).pString, 50);
                m_FeelingWarning2.gameObject.SetActive(true);
                StartCoroutine(TipOff2(2f));
            }
        }
    }
    /// <summary>
    /// Cast needs feeling 100. While m_FeelingWarning2 is visible from any locked action, another
    /// locked click leaves its text unchanged.
    /// </summary>
    void ClickCastBtn()
    {
        if (m_adventurerBook.nMaxFeeling >= 100)
        {
            if (m_NowAction != ModelAction.CAST)
            {
                m_NowAction = ModelAction.CAST;
                m_ModelSprite.atlas = GData.dataLoadManager.LoadObject(m_adventurerData.pAtlas).GetComponent<UIAtlas>();
                m_ModelSpriteAnimation.namePrefix = m_adventurerData.pSprite + "cast";
            }
        }
        else
        {
            if (!m_FeelingWarning2.gameObject.activeSelf)
            {
                m_FeelingWarning2.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1111).pString, 100);
                m_FeelingWarning2.gameObject.SetActive(true);
                StartCoroutine(TipOff2(2f));
            }
        }
    }
    /// <summary>
    /// Hurt needs feeling 200 and switches the frames to the hurt set.
    /// </summary>
    void ClickHurtBtn()
    {
        if (m_adventurerBook.nMaxFeeling >= 200)
        {
            if (m_NowAction != ModelAction.HURT)
            {
                m_NowAction = ModelAction.HURT;
                m_ModelSprite.atlas = GData.dataLoadManager.LoadObject(m_adventurerData.pAtlas).GetComponent<UIAtlas>();
                m_ModelSpriteAnimation.namePrefix = m_adventurerData.pSprite + "hurt";
            }
        }
        else
        {
            if (!m_FeelingWarning2.gameObject.activeSelf)
            {
                m_FeelingWarning2.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1111).pString, 200);
                m_FeelingWarning2.gameObject.SetActive(true);
                StartCoroutine(TipOff2(2f));
            }
        }
    }

    IEnumerator TipOff2(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        m_FeelingWarning2.gameObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Returns the record last passed to SetData, or null before the first call.
    /// </summary>
    public TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DB_ADVENTURERBOOK_DATA GetDBBookData()
    {
        if (m_adventurerBook == null) return null;
        return m_adventurerBook;
    }

    /// <summary>
    /// Computes the completion percentage with integer arithmetic. Level is capped at 99 and adds 5
    /// per full 11 levels, up to 45; feeling is capped at 500 and adds 1 per 10, up to 50; nPec
    /// adds 5 per unit, so with nPec of 1 the maximum is 45 + 50 + 5 = 100. Example: level 99,
    /// feeling 480 and nPec 1 give 45 + 48 + 5 = 98.
    /// </summary>
    int GetCompletePerpare(int nLevel, int nFeeling, int nPec)
    {
        int nPrepare = 0;

        if (nLevel > 99) nLevel = 99;
        if (nFeeling > 500) nFeeling = 500;

        nPrepare = ((nLevel / 11) * 5 + nFeeling / 10 + (nPec * 5));

        return nPrepare;
    }

    /// <summary>
    /// Slides from the photo page to the model page. fFactor grows linearly from 0 toward 1 over
    /// m_fMoveSpeed seconds, so at half time the photo page is 325 units left of rest and the model
    /// page is 325 units right of its rest. The loop ends before fFactor reaches 1, so the
    /// assignments after it snap the pages to their exact end points. If m_fMoveSpeed is 0 or less,
    /// the loop never runs and the pages snap at once.
    /// </summary>
    IEnumerator ChangeToModelPage()
    {
        Vector3 PhotoMovDis = new Vector3(-650, 0, 0);
        Vector3 ModelMovDis = new Vector3(650, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_PhotoPage.transform.position = PhotoPageStartPos + PhotoMovDis * fFactor;
            m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis * (1.0f - fFactor);
            m_RelationshipPage.transform.position = ModelPageStartPos + ModelMovDis * (1.0f - fFactor);

            // Yields once per frame, so the position updates follow the frame rate.
            yield return new WaitForEndOfFrame();
        }

        m_PhotoPage.transform.position = PhotoPageStartPos + PhotoMovDis;
        m_ModelPage.transform.position = ModelPageStartPos;
        m_RelationshipPage.transform.position = ModelPageStartPos;

        // The arrows return and m_bIsChange clears only after the snap, and only then does OnDrag
        // accept the next swipe.
        NGUITools.SetActive(m_ModelPageChangeBtn, true);
        NGUITools.SetActive(m_ModelPageChangeBtn2, true);
        NGUITools.SetActive(m_PhotoPageChangeBtn, true);
        NGUITools.SetActive(m_PhotoPage, false);
        NGUITools.SetActive(m_ModelPage, true);
        NGUITools.SetActive(m_RelationshipPage, false);

        m_bIsChange = false;

        yield break;
    }
    /// <summary>
    /// Slides from the model page back to the photo page. It ends with the photo page at rest and
    /// the model and relationship pages 650 units right of ModelPageStartPos, where
    /// ChangeToModelPage starts them from.
    /// </summary>
    IEnumerator ChangeToPhotoPage()
    {
        Vector3 PhotoMovDis = new Vector3(-650, 0, 0);
        Vector3 ModelMovDis = new Vector3(650, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_PhotoPage.transform.position = PhotoPageStartPos + PhotoMovDis * (1.0f - fFactor);
            m_ModelPage.transform.position = PhotoPageStartPos + ModelMovDis * (fFactor);
            m_RelationshipPage.transform.position = ModelPageStartPos + ModelMovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_PhotoPage.transform.position = PhotoPageStartPos;
        m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis;
        m_RelationshipPage.transform.position = ModelPageStartPos + ModelMovDis;

        NGUITools.SetActive(m_ModelPageChangeBtn, true);
        NGUITools.SetActive(m_ModelPageChangeBtn2, true);
        NGUITools.SetActive(m_PhotoPageChangeBtn, true);
        NGUITools.SetActive(m_PhotoPage, true);
        NGUITools.SetActive(m_ModelPage, false);
        NGUITools.SetActive(m_RelationshipPage, false);

        m_bIsChange = false;

        yield break;
    }
    /// <summary>
    /// Slides from the photo page to the relationship page: the photo page moves 650 units right
    /// while the relationship page comes in from 650 units left of its rest, and the model page
    /// ends 650 units right of its rest.
    /// </summary>
    IEnumerator ChangeToRelationshipPage()
    {
        Vector3 PhotoMovDis = new Vector3(-650, 0, 0);
        Vector3 ModelMovDis = new Vector3(650, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_PhotoPage.transform.position = PhotoPageStartPos + ModelMovDis * (fFactor);
            m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis * (1.0f - fFactor);
            m_RelationshipPage.transform.position = RelationPageStartPos + PhotoMovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_PhotoPage.transform.position = PhotoPageStartPos + ModelMovDis;
        m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis;
        m_RelationshipPage.transform.position = RelationPageStartPos;

        NGUITools.SetActive(m_ModelPageChangeBtn, true);
        NGUITools.SetActive(m_ModelPageChangeBtn2, true);
        NGUITools.SetActive(m_PhotoPageChangeBtn, true);
        NGUITools.SetActive(m_PhotoPage, false);
        NGUITools.SetActive(m_ModelPage, false);
        NGUITools.SetActive(m_RelationshipPage, true);

        m_bIsChange = false;

        yield break;
    }
    /// <summary>
    /// Slides from the relationship page back to the photo page. It ends with the photo page at
    /// rest, the other two pages 650 units right of ModelPageStartPos, and only the photo page
    /// active.
    /// </summary>
    IEnumerator ChangeToPhotoPage2()
    {
        Vector3 PhotoMovDis = new Vector3(-650, 0, 0);
        Vector3 ModelMovDis = new Vector3(650, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_PhotoPage.transform.position = RelationPageStartPos + ModelMovDis * (1.0f - fFactor);
            m_ModelPage.transform.position = PhotoPageStartPos + ModelMovDis * (1.0f - fFactor);
            m_RelationshipPage.transform.position = PhotoPageStartPos + PhotoMovDis + ModelMovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_PhotoPage.transform.position = PhotoPageStartPos;
        m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis;
        m_RelationshipPage.transform.position = ModelPageStartPos + ModelMovDis;

        NGUITools.SetActive(m_ModelPageChangeBtn, true);
        NGUITools.SetActive(m_ModelPageChangeBtn2, true);
        NGUITools.SetActive(m_PhotoPageChangeBtn, true);
        NGUITools.SetActive(m_PhotoPage, true);
        NGUITools.SetActive(m_ModelPage, false);
        NGUITools.SetActive(m_RelationshipPage, false);

        m_bIsChange = false;

        yield break;
    }
}
