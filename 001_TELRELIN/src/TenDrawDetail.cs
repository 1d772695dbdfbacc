/*
 * Drives a ten-slot result screen: SetData fills each slot's head photo, portrait or animated
 * model and rare badge from server adventurer records, OpenHeadPhoto slides the slots in, and
 * OpenDetail switches to a paged detail view. Init records every page panel's and head photo's
 * start position and parks each one 700 units to the right. Every animation moves objects between
 * those two positions by linear interpolation over m_fMoveSpeed seconds. Drags turn pages, and
 * m_bIsMoving blocks a new turn until the running slide ends and refreshes the shared detail
 * labels. Closing fades the detail view out, parks all pages again and hands control back to
 * DrawControll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TenDrawDetail : MonoBehaviour {

    public List<GameObject> m_ModelList = new List<GameObject>();
    public List<UISprite> m_RareList = new List<UISprite>();
    public List<UISprite> m_HeadPhotoList = new List<UISprite>();
    public List<UISprite> m_PhotoList = new List<UISprite>();
    public List<UISprite> m_ModelSpriteList = new List<UISprite>();
    public List<UISpriteAnimation> m_ModelAnimeList = new List<UISpriteAnimation>();
    public List<UIPanel> m_PanelList = new List<UIPanel>();
    public List<UISprite> m_RankList = new List<UISprite>();
    public List<UILabel> m_RankLabelList = new List<UILabel>();
    /// <summary>
    /// Fixed at ten slots; OpenHeadPhoto and OpenDetail index m_RareList with the same counter, so
    /// that list needs at least this many entries.
    /// </summary>
    public GameObject[] m_Adventurers = new GameObject[10];
    /// <summary>
    /// Filled by Init in the same order as m_PanelList, so index i is page i's resting position;
    /// the parked position is this plus (700, 0, 0).
    /// </summary>
    private List<Vector3> m_PanelStartPos = new List<Vector3>(); 
    /// <summary>
    /// Parallel to m_Adventurers by index, filled once in Init.
    /// </summary>
    private List<Vector3> m_HeadPhotoStartPos = new List<Vector3>();
    /// <summary>
    /// Records accepted by the last SetData, indexed by page number when a page turn refreshes the
    /// detail labels.
    /// </summary>
    private List<M2C_DB_ADVENTURER_DATA> m_Data = new List<M2C_DB_ADVENTURER_DATA>();

    /// <summary>
    /// Seconds between the starts of successive head photo slides; with 0.05 the tenth slot starts
    /// 0.45 s after the first.
    /// </summary>
    public float m_fMoveTimeDelta = 0.05f;
    /// <summary>
    /// Used as the duration in seconds of every slide and fade, not as a rate: a factor of elapsed
    /// time divided by this value runs from 0 to 1.
    /// </summary>
    public float m_fMoveSpeed = 0.3f;

    public GameObject m_RightBtn;
    public GameObject m_LeftBtn;

    public UILabel m_DetailName;
    public UILabel m_DetaiLevel;
    public UILabel m_DetailLevel2;
    public UILabel m_DetailHP;
    public UILabel m_DetailATK;
    public UILabel m_DetailWIS;
    public UILabel m_DetailRank;
    public UILabel m_DetailFeeling;
    public UILabel m_DetailPecuiliarity;
    public UILabel m_DetailPecuiliarityExplain;
    public UILabel m_DetailSkill1;
    public UILabel m_DetailSkill1Explain;
    public UILabel m_DetailNarrate;
    public UISprite m_DetailType;
    public UISprite m_DetailPecuiliarityType;
    public UISprite m_DetailPecuiliarityWeek;
    public UIPanel m_DetailPanel;

    /// <summary>
    /// Index of the visible detail page, kept within 0 to 9.
    /// </summary>
    private int m_NowPage = 0;
    /// <summary>
    /// True from the start of a page turn until its coroutine finishes.
    /// </summary>
    private bool m_bIsMoving = false;
    private bool m_bIsDetailOpen = false;

    public DrawControll m_DrawControll;

    public SkillDetail m_SkillDetail;

    /// <summary>
    /// One shared clip, loaded when any slot is rank 6 or higher and played after the badge fade.
    /// </summary>
    AudioClip m_Clip;

    /// <summary>
    /// First skill of the detailed adventurer, or null, read by SkillDetailShow.
    /// </summary>
    _MAGICDATA_ m_SkillData;

	void Start () {
        Init();
	}

    /// <summary>
    /// Start positions must be captured before any slide runs, because every animation and reset
    /// computes its targets from these lists.
    /// </summary>
    void Init()
    {
        foreach (UIPanel Obj in m_PanelList)
        {
            m_PanelStartPos.Add(Obj.gameObject.transform.position);
            // Parks the page off to the right; the page slides in from here to its start position.
            Obj.gameObject.transform.position += new Vector3(700, 0, 0);
            Obj.gameObject.SetActive(false);
        }

        foreach (GameObject Obj in m_Adventurers)
        {
            m_HeadPhotoStartPos.Add(Obj.transform.position);
            Obj.transform.position += new Vector3(700, 0, 0);
            Obj.SetActive(false);
        }

        // Starts fully transparent so DetailOpenEffect can fade it in from 0.
        m_DetailPanel.SetAlphaRecursive(0.0f, false);

        m_DetailPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The detail labels show data[0] at once, so page 0 needs no refresh when the detail view
    /// opens.
    /// </summary>
    public void SetData(M2C_DB_ADVENTURER_DATA[] data)
    {
        m_Data.Clear();
        m_NowPage = 0;

        m_Clip = null;

        UpdateDetailData(data[0]);

        // Slot i takes data[i], so the slot lists must hold at least data.Length entries.
        for(int i = 0; i < data.Length; i++)
        {
            _ADVENTURERDATA_ AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data[i].uAdventurerID);
            // Stops at the first record with no adventurer definition; later slots keep what they
            // showed before, and m_Data holds only the earlier records.
            if (AdventurerData == null)
                return;

            m_Data.Add(data[i]);

            m_HeadPhotoList[i].atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();
            m_HeadPhotoList[i].spriteName = AdventurerData.pSprite;

            m_PhotoList[i].atlas = GData.dataLoadManager.LoadObject(AdventurerData.pAtlas).GetComponent<UIAtlas>();
            m_PhotoList[i].spriteName = AdventurerData.pSprite;

            m_RankList[i].spriteName = AdventurerData.GetStarSpritName(data[i].cRank);
            m_RankLabelList[i].text = data[i].cRank.ToString();

            // Monsters and bosses show an animated model whose frames share the prefix sprite name
            // plus "fight"; every other race shows a static portrait.
            if (AdventurerData.cRace == _GAMEDATA_.Race.RACE_MONSTER || AdventurerData.cRace == _GAMEDATA_.Race.RACE_BOSS)
            {
                m_PhotoList[i].gameObject.SetActive(false);
                m_ModelList[i].SetActive(true);

                m_ModelSpriteList[i].atlas = GData.dataLoadManager.LoadObject(AdventurerData.pAtlas).GetComponent<UIAtlas>();
                m_ModelAnimeList[i].namePrefix = AdventurerData.pSprite + "fight";
            }
            else
            {
                m_PhotoList[i].gameObject.SetActive(true);
                m_ModelList[i].SetActive(false);

                m_PhotoList[i].atlas = GData.dataLoadManager.LoadObject(AdventurerData.pAtlas).GetComponent<UIAtlas>();
                // Overwrites the sprite name set a few lines up with the "head1" variant, then
                // resizes the sprite to its native pixel size.
                m_PhotoList[i].spriteName = AdventurerData.pSprite + "head1";
                m_PhotoList[i].MakePixelPerfect();
            }

            // Rank 6 and above counts as rare: the badge gets a language-specific sprite and the
            // rare sound is queued. Any one rare slot is enough for the clip to play.
            if (data[i].cRank >= 6)
            {
                if (GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
                {
                    m_RareList[i].spriteName = "Rara_small_JP";
                }
                else
                {
                    m_RareList[i].spriteName = "Rare_small";
                }
                
                m_RareList[i].gameObject.SetActive(true);
                m_Clip =  GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/Rare");
            }
            else
            {
                m_RareList[i].gameObject.SetActive(false);
            }
            // Every badge, shown or hidden, starts transparent so RareOpenEffect can fade it in.
            m_RareList[i].alpha = 0.0f;
        }
    }

    /// <summary>
    /// Fills the single shared set of detail labels from one record. It returns early without
    /// touching any label when the record, its adventurer definition or the experience table is
    /// missing, or when a non-zero peculiarity id has no definition. The experience table is only
    /// checked, never read.
    /// </summary>
    void UpdateDetailData(M2C_DB_ADVENTURER_DATA data)
    {
        if (data == null)
            return;

        _ADVENTURERDATA_ AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
        if (AdventurerData == null)
            return;

        _EXPDATA_ ExpData = _EXPDATA_.g_AdventurerExp;
        if (ExpData == null)
            return;

        _PECULIARITYDATA_ PecuData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
        if (PecuData == null && data.uPecuiliarity != 0)
            return;

        // Stats depend on both level and rank.
        _ATTRIBDATA_ AttribData = AdventurerData.GetAttr((int)data.cLevel, data.cRank);

        m_DetailName.text = AdventurerData.pName;
        m_DetaiLevel.text = data.cLevel.ToString();
        m_DetailLevel2.text = data.cLevel.ToString();
        m_DetailHP.text = AttribData.nMaxHP.ToString();
        m_DetailATK.text = AttribData.nATK.ToString();
        m_DetailWIS.text = AttribData.nResume.ToString();
        m_DetailRank.text = data.cRank.ToString();
        m_DetailFeeling.text = data.uFeeling.ToString();
        m_DetailNarrate.text = AdventurerData.pNarrate;
        // Uses the numeric type value, e.g. type 2 gives "SmallIcon_2".
        m_DetailType.spriteName = "SmallIcon_" + (int)AdventurerData.cType;

        // Id 0 means no peculiarity: clears its text and hides both of its icons.
        if (data.uPecuiliarity == 0)
        {
            m_DetailPecuiliarity.text = string.Empty;
            m_DetailPecuiliarityExplain.text = string.Empty;
            m_DetailPecuiliarityType.gameObject.SetActive(false);
            m_DetailPecuiliarityWeek.gameObject.SetActive(false);
        }
        else
        {
            m_DetailPecuiliarityType.gameObject.SetActive(true);
            m_DetailPecuiliarityWeek.gameObject.SetActive(true);

            // A peculiarity matching the adventurer's default is wrapped in NGUI colour markup,
            // which colours the name until the closing [-].
            if (data.uPecuiliarity == AdventurerData.uPeculiarity)
            {
                m_DetailPecuiliarity.text = "[E4A61B]" + PecuData.pName + "[-]";
            }
            else
            {
                m_DetailPecuiliarity.text = PecuData.pName;
            }

            string strAdd = string.Empty;
            if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
            {
                strAdd = "_JP";
            }

            m_DetailPecuiliarityExplain.text = PecuData.pDetail;
            // For example, cWeek 3 on a JP server gives "PecuiliarityArri3_JP", and elsewhere
            // "PecuiliarityArri3".
            m_DetailPecuiliarityWeek.spriteName = "PecuiliarityArri" + PecuData.cWeek.ToString() + strAdd;

            // Only ranges 0 to 3 have an icon. Unlike the type icon above, this casts to the enum,
            // so the sprite name uses the enum's string form rather than the number.
            if (PecuData.cRange < 4)
            {
                m_DetailPecuiliarityType.spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)PecuData.cRange;
            }
            else
            {
                m_DetailPecuiliarityType.gameObject.SetActive(false);
            }
        }

        // Only the first skill slot is shown; its data is cached for the skill popup.
        _MAGICDATA_ SkillData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);
        if (SkillData == null)
        {
            m_DetailSkill1.text = string.Empty;
            m_DetailSkill1Explain.text = string.Empty;
            m_SkillData = null;
        }
        else
        {
            m_DetailSkill1.text = SkillData.pName;
            m_DetailSkill1Explain.text = SkillData.pComment;
            m_SkillData = SkillData;
        }
    }

    public void OpenHeadPhoto()
    {
        int i = 0;
        foreach (GameObject Obj in m_Adventurers)
        {
            // Snaps any slot that is not already parked back to its parked position, so a repeated
            // call replays the full slide.
            if (Obj.transform.position != m_HeadPhotoStartPos[i] + new Vector3(700, 0, 0))
            {
                Obj.transform.position = m_HeadPhotoStartPos[i] + new Vector3(700, 0, 0);
            }
            
            m_RareList[i].alpha = 0.0f;
            Obj.SetActive(false);
            i++;
        }


        for(int i2 = 0; i2 < m_Adventurers.Length; i2++)
        {
            m_Adventurers[i2].SetActive(true);
            // Each slot's slide is delayed by its index times m_fMoveTimeDelta, giving a
            // left-to-right cascade.
            StartCoroutine(HeadPhotoOpenEffect(m_Adventurers[i2], m_HeadPhotoStartPos[i2], m_fMoveTimeDelta*i2));
        }
    }

    public void OpenDetail()
    {
        m_DetailPanel.gameObject.SetActive(true);

        int i = 0;
        foreach (GameObject Obj in m_Adventurers)
        {
            // Moves each head photo 700 units right of wherever it currently is.
            Obj.transform.position += new Vector3(700, 0, 0);
            m_RareList[i].alpha = 0.0f;
            m_RareList[i].gameObject.SetActive(false);
            Obj.SetActive(false);
            i++;
        }

        m_NowPage = 0;
        // Page 0 appears at its resting position at once, and the left button is hidden because
        // there is no earlier page.
        m_PanelList[0].gameObject.SetActive(true);
        m_LeftBtn.SetActive(false);
        m_PanelList[0].transform.position = m_PanelStartPos[0];
        m_bIsDetailOpen = true;

        StartCoroutine(DetailOpenEffect());

    }

	/// <summary>
	/// A horizontal drag of more than 10 units turns one page: dragging left goes forward and
	/// dragging right goes back. It is ignored while the detail view is closed or a slide is
	/// running.
	/// </summary>
	void OnDrag (Vector2 Delta) {
        if (m_bIsDetailOpen)
        {
            if (Delta.x < -10 && m_NowPage < 9 && !m_bIsMoving)
                NextPage();
            if (Delta.x > 10 && m_NowPage > 0 && !m_bIsMoving)
                FrontPage();
        }
	}

    /// <summary>
    /// Pages run from 0 to 9. The new page slides in from its parked spot on the right while the
    /// current page slides 700 units left and fades out.
    /// </summary>
    void NextPage()
    {
        if (m_bIsDetailOpen && !m_bIsMoving)
        {
            m_NowPage++;
            // Set before the coroutine starts, which clears it once the slide ends.
            m_bIsMoving = true;
            if (m_NowPage > 9)
                m_NowPage = 9;

            if (m_NowPage == 9)
            {
                m_RightBtn.SetActive(false);
            }

            if (m_NowPage >= 1)
            {
                m_LeftBtn.SetActive(true);
            }

            m_PanelList[m_NowPage].gameObject.SetActive(true);
            // The detail labels are refreshed from m_Data[m_NowPage] only after the slide, so that
            // index must exist in m_Data.
            StartCoroutine(DetailNextPageEffect(m_PanelList[m_NowPage].gameObject, m_PanelList[m_NowPage - 1].gameObject, m_PanelStartPos[m_NowPage], m_PanelStartPos[m_NowPage - 1], m_PanelList[m_NowPage], m_PanelList[m_NowPage - 1], m_Data[m_NowPage]));
        }
    }

    /// <summary>
    /// Reverses NextPage: the current page slides back right to its parked spot and the previous
    /// page slides in from 700 units left of its start.
    /// </summary>
    void FrontPage()
    {
        if (m_bIsDetailOpen && !m_bIsMoving)
        {
            m_NowPage--;

            if (m_NowPage < 0)
                m_NowPage = 0;

            if (m_NowPage <= 0)
            {
                m_LeftBtn.SetActive(false);
            }

            if (m_NowPage <= 8)
            {
                m_RightBtn.SetActive(true);
            }

            m_PanelList[m_NowPage].gameObject.SetActive(true);
            // The outgoing page is the one at m_NowPage + 1, because the index has already been
            // decremented.
            StartCoroutine(DetailFrontPageEffect(m_PanelList[m_NowPage + 1].gameObject, m_PanelList[m_NowPage].gameObject, m_PanelStartPos[m_NowPage + 1], m_PanelStartPos[m_NowPage], m_PanelList[m_NowPage + 1], m_PanelList[m_NowPage], m_Data[m_NowPage]));
            m_bIsMoving = true;
        }
    }

    public void DetailClose()
    {
        // Cleared before the fade so drags stop turning pages immediately.
        m_bIsDetailOpen = false;
        StartCoroutine(DetailLeaveEffect());
    }

    void SkillDetailShow()
    {
        // No-op when the detailed adventurer has no first skill.
        if (m_SkillData == null)
            return;

        m_SkillDetail.SetData(m_SkillData);
        m_SkillDetail.gameObject.SetActive(true);
    }

    void SkillDetailClose()
    {
        m_SkillDetail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits its delay, then moves Obj linearly from 700 units right of StartPos back to StartPos.
    /// For example, with m_fMoveSpeed 0.3, at 0.15 s the factor is 0.5 and Obj sits 350 units
    /// right.
    /// </summary>
    IEnumerator HeadPhotoOpenEffect(GameObject Obj, Vector3 StartPos, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(700, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            Obj.transform.position = StartPos + (MovDis * (1.0f - fFactor));
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact target, because the last frame's factor is below 1.
        Obj.transform.position = StartPos;

        // Started once per finished head photo, so with ten slots the badge fade and the rare clip
        // run ten times.
        StartCoroutine(RareOpenEffect());
    }

    /// <summary>
    /// Fades every rare badge from 0 to full alpha over m_fMoveSpeed seconds, then plays the rare
    /// clip if one was loaded.
    /// </summary>
    IEnumerator RareOpenEffect()
    {
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            for (int i = 0; i < m_RareList.Count; i++)
            {
                m_RareList[i].alpha = 1.0f * fFactor;
            }
            yield return new WaitForEndOfFrame();
        }

        if (m_Clip != null)
        {
            NGUITools.PlaySound(m_Clip);
        }

        for (int i = 0; i < m_RareList.Count; i++)
        {
            m_RareList[i].alpha = 1.0f;
        }
    }

    /// <summary>
    /// Obj is the incoming page and FrontObj the outgoing one. After the crossfade, the outgoing
    /// page ends 700 units left of its start and is deactivated.
    /// </summary>
    IEnumerator DetailNextPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel, M2C_DB_ADVENTURER_DATA data)
    {
        Vector3 MovDis = new Vector3(700, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Obj.transform.position = StartPos + (MovDis * (1.0f - fFactor));
            FrontObj.transform.position = FrontStartPos - (MovDis * fFactor);
            Panel.SetAlphaRecursive(1.0f * fFactor, false);
            FrontPanel.SetAlphaRecursive(1.0f * (1.0f - fFactor), false);
            yield return new WaitForEndOfFrame();
        }

        Obj.transform.position = StartPos;
        FrontObj.transform.position = FrontStartPos - MovDis;
        Panel.SetAlphaRecursive(1.0f, false);
        FrontPanel.SetAlphaRecursive(0.0f, false);
        FrontObj.SetActive(false);
        // Labels switch to the new adventurer only once the slide is finished.
        UpdateDetailData(data);
        m_bIsMoving = false;
    }

    /// <summary>
    /// Obj is the outgoing later page, which returns to its parked spot on the right; FrontObj is
    /// the earlier page, which returns from the left to its start.
    /// </summary>
    IEnumerator DetailFrontPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel, M2C_DB_ADVENTURER_DATA data)
    {
        Vector3 MovDis = new Vector3(700, 0, 0);
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            Obj.transform.position = StartPos + (MovDis * fFactor);
            FrontObj.transform.position = FrontStartPos - (MovDis * (1.0f - fFactor));
            Panel.SetAlphaRecursive(1.0f * (1.0f - fFactor), false);
            FrontPanel.SetAlphaRecursive(1.0f * fFactor, false);
            yield return new WaitForEndOfFrame();
        }

        Obj.transform.position = StartPos + MovDis;
        FrontObj.transform.position = FrontStartPos;
        Panel.SetAlphaRecursive(0.0f, false);
        FrontPanel.SetAlphaRecursive(1.0f, false);
        Obj.SetActive(false);
        UpdateDetailData(data);
        m_bIsMoving = false;
    }

    /// <summary>
    /// Fades the whole detail panel from 0 to 1 over m_fMoveSpeed seconds.
    /// </summary>
    IEnumerator DetailOpenEffect()
    {
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_DetailPanel.SetAlphaRecursive(1.0f * fFactor, false);
            yield return new WaitForEndOfFrame();
        }

        m_DetailPanel.SetAlphaRecursive(1.0f, false);
    }

    /// <summary>
    /// After fading out, it parks every page, resets the buttons to their page-0 state and hands
    /// the scene back to DrawControll as the main menu. This order leaves OpenDetail a clean layout
    /// to start from.
    /// </summary>
    IEnumerator DetailLeaveEffect()
    {
        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_DetailPanel.SetAlphaRecursive(1.0f * (1.0f - fFactor), false);
            yield return new WaitForEndOfFrame();
        }

        m_DetailPanel.SetAlphaRecursive(0.0f, false);

        m_DetailPanel.gameObject.SetActive(false);
        for (int i = 0; i < m_PanelList.Count; i++)
        {
            // Returns each page to the parked position Init used, so the next slide-in starts from
            // the right.
            m_PanelList[i].gameObject.transform.position = m_PanelStartPos[i] + new Vector3(700,0,0);

            m_PanelList[i].gameObject.SetActive(false);
        }
        m_DrawControll.DetailClose();

        m_SkillDetail.gameObject.SetActive(false);

        m_RightBtn.SetActive(true);
        m_LeftBtn.SetActive(false);

        m_DrawControll.m_NowSence = DrawControll.Scene.MAINMENU;

        GData.m_CameraBackground.gameObject.SetActive(true);
    }
}
