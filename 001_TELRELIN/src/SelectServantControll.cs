/*
 * Runs the servant step. A title and two servant panels slide in, and picking one hides the other
 * and raises a synopsis panel with that servant's text. The player can then back out, which slides
 * the synopsis away and shows both panels again. Or the player can confirm through a tip, which
 * slides everything off and hands the choice to CreateCharacterControll.IntoSelectAdventurer. All
 * the coroutines share m_cServant (1 from SelectWitch, 2 from SelectMaid, 0 for none) and
 * m_bIsSelecting, and these decide which panel each coroutine moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;

public class SelectServantControll : MonoBehaviour 
{
    public GameObject m_Title;
    public GameObject m_Witch;
    public GameObject m_Maid;
    public GameObject m_Synopsis;
    public GameObject m_Tip;

    public UILabel m_SynopsisContent;
    public UILabel m_TipMessage;

    public CreateCharacterControll m_CreateCharacterControll;

    /// <summary>
    /// World rest positions captured in Init. Every slide is computed as one of these plus an
    /// offset times the eased factor.
    /// </summary>
    private Vector3 TitleStartPos;
    private Vector3 WitchStartPos;
    private Vector3 MaidStartPos;
    private Vector3 SynopsisStartPos;

    /// <summary>
    /// Duration in seconds of each slide.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    private byte m_cServant;

    /// <summary>
    /// Set by a pick and cleared only at the end of SynopsisLeaveEffect or by Open, so a second
    /// pick is ignored while a synopsis is shown.
    /// </summary>
    private bool m_bIsSelecting;

    void Awake()
    {
        Init();
    }

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    private void Init()
    {
        TitleStartPos = m_Title.transform.position;
        WitchStartPos = m_Witch.transform.position;
        MaidStartPos = m_Maid.transform.position;
        SynopsisStartPos = m_Synopsis.transform.position;

        // These offsets match the slide vectors in OpenEffect: title 200 up, witch 700 left, maid
        // 700 right, synopsis 500 down.
        m_Title.transform.position += new Vector3(0, 200, 0);
        m_Witch.transform.position += new Vector3(-700, 0, 0);
        m_Maid.transform.position += new Vector3(700, 0, 0);
        m_Synopsis.transform.position += new Vector3(0, -500, 0);

        NGUITools.SetActive(m_Title, false);
        NGUITools.SetActive(m_Witch, false);
        NGUITools.SetActive(m_Maid, false);
        NGUITools.SetActive(m_Synopsis, false);
        NGUITools.SetActive(m_Tip, false);
    }

    public void Open()
    {
        NGUITools.SetActive(m_Title, true);
        NGUITools.SetActive(m_Witch, true);
        NGUITools.SetActive(m_Maid, true);
        NGUITools.SetActive(m_Synopsis, false);
        NGUITools.SetActive(m_Tip, false);

        // Only the selecting flag is reset here; m_cServant is not.
        m_bIsSelecting = false;

        StartCoroutine(OpenEffect());
    }

    /// <summary>
    /// 进入选择角色
    /// </summary>
    private void IntoSelectAdventurer()
    {
        // Panels are put back at their offset positions so a later Open can replay the slide-in
        // from the same place.
        m_Title.transform.position = TitleStartPos + new Vector3(0, 200, 0);
        m_Witch.transform.position = WitchStartPos + new Vector3(-700, 0, 0);
        m_Maid.transform.position = MaidStartPos + new Vector3(700, 0, 0);
        m_Synopsis.transform.position = SynopsisStartPos + new Vector3(0, -500, 0);

        NGUITools.SetActive(m_Title, false);
        NGUITools.SetActive(m_Witch, false);
        NGUITools.SetActive(m_Maid, false);
        NGUITools.SetActive(m_Synopsis, false);
        NGUITools.SetActive(m_Tip, false);

        // With no servant chosen (0), the panels are hidden but no hand-off happens.
        if (m_cServant != 0)
        {
            m_CreateCharacterControll.IntoSelectAdventurer(m_cServant);
        }
    }
    /// <summary>
    /// 选女巫
    /// </summary>
    private void SelectWitch()
    {
        if (!m_bIsSelecting)
        {
            m_cServant = 1;
            m_bIsSelecting = true;
            // Hiding the unpicked panel leaves only the chosen one on screen while the synopsis is
            // open.
            NGUITools.SetActive(m_Maid, false);
            NGUITools.SetActive(m_Synopsis, true);


            _STRINGDATA_ Data = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.WitchExp);
            if (Data != null)
            {
                m_SynopsisContent.text = Data.pString;
            }
            StartCoroutine(SynopsisOpenEffect());
        }
    }

    /// <summary>
    /// 选情侣
    /// </summary>
    private void SelectMaid()
    {
        if (!m_bIsSelecting)
        {
            m_cServant = 2;
            m_bIsSelecting = true;
            NGUITools.SetActive(m_Witch, false);
            NGUITools.SetActive(m_Synopsis, true);

            _STRINGDATA_ Data = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.ErohomeExp);
            if (Data != null)
            {
                m_SynopsisContent.text = Data.pString;
            }
            StartCoroutine(SynopsisOpenEffect());
        }
    }

    private void TipOpen()
    {
        _STRINGDATA_ SelectTip = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.SelectServant);
        _STRINGDATA_ ServantName = null;

        // Only servants 1 and 2 have a name. For 0, or when either string is missing, the tip is
        // not shown at all.
        if (m_cServant == 1)
        {
            ServantName = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.Witch);
        }
        else if (m_cServant == 2)
        {
            ServantName = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.Erohime);
        }
        else
        {
            ServantName = null;
        }

        if (SelectTip != null && ServantName != null)
        {
            // The select-servant string is a format whose first argument is the servant name.
            m_TipMessage.text = string.Format(SelectTip.pString, ServantName.pString);
            NGUITools.SetActive(m_Tip, true);
        }
    }

    private void SelectCancle()
    {               
        StartCoroutine(SynopsisLeaveEffect());
    }

    private void TipEnter()
    {
        NGUITools.SetActive(m_Tip, false);
        StartCoroutine(LeaveEffect());
    }

    private void TipCancle()
    {
        NGUITools.SetActive(m_Tip, false);
    }

    /// <summary>
    /// 打开界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenEffect()
    {
        Vector3 TitleMovDis = new Vector3(0, 200, 0);
        Vector3 WitchMovDis = new Vector3(-700, 0, 0);
        Vector3 MaidMovDis = new Vector3(700, 0, 0);

        float fStartTime = Time.time;

        // With a duration of 0.1, at 0.025 s fFactor is 0.25, so the witch sits 525 units left of
        // its rest position. The synopsis is not moved because Open keeps it hidden.
        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Title.transform.position = TitleStartPos + TitleMovDis * (1.0f - fFactor);
            m_Witch.transform.position = WitchStartPos + WitchMovDis * (1.0f - fFactor);
            m_Maid.transform.position = MaidStartPos + MaidMovDis * (1.0f - fFactor);



            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = TitleStartPos;
        m_Witch.transform.position = WitchStartPos;
        m_Maid.transform.position = MaidStartPos;
    }

	/// <summary>
    /// 关闭界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator LeaveEffect()
    {
        Vector3 TitleMovDis = new Vector3(0, 200, 0);
        Vector3 WitchMovDis = new Vector3(-700, 0, 0);
        Vector3 MaidMovDis = new Vector3(-700, 0, 0);
        Vector3 SynopsisMovDis = new Vector3(0, -500, 0);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Title.transform.position = TitleStartPos + TitleMovDis * (fFactor);
            m_Synopsis.transform.position = SynopsisStartPos + SynopsisMovDis * (fFactor);

            // Only the chosen servant's panel slides out; the other was hidden when the pick was
            // made.
            if (m_cServant == 1)
            {
                m_Witch.transform.position = WitchStartPos + WitchMovDis * fFactor;
            }
            else
            {
                m_Maid.transform.position = WitchStartPos + MaidMovDis * fFactor;
            }

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.position = TitleStartPos + TitleMovDis;
        m_Synopsis.transform.position = SynopsisStartPos + SynopsisMovDis;
        if (m_cServant == 1)
        {
            m_Witch.transform.position = WitchStartPos + WitchMovDis;
        }
        else
        {
            m_Maid.transform.position = WitchStartPos + MaidMovDis;
        }
        IntoSelectAdventurer();
    }

    /// <summary>
    /// 打开介绍界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator SynopsisOpenEffect()
    {
        Vector3 SynopsisMovDis = new Vector3(0, -500, 0);
        // For servant 2 the maid panel also rises 410 while the synopsis comes up; the witch panel
        // stays put.
        Vector3 MaidMovDis = new Vector3(0, 410, 0);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Synopsis.transform.position = SynopsisStartPos + SynopsisMovDis * (1.0f - fFactor);

            if (m_cServant == 2)
            {
                m_Maid.transform.position = MaidStartPos + MaidMovDis * fFactor;
            }

            yield return new WaitForEndOfFrame();
        }

        m_Synopsis.transform.position = SynopsisStartPos;

        if (m_cServant == 2)
        {
            m_Maid.transform.position = MaidStartPos + MaidMovDis;
        }
    }

	/// <summary>
    /// 关闭介绍界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator SynopsisLeaveEffect()
    {
        Vector3 SynopsisMovDis = new Vector3(0, -500, 0);
        Vector3 MaidMovDis = new Vector3(0, 410, 0);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Synopsis.transform.position = SynopsisStartPos + SynopsisMovDis * (fFactor);
            if (m_cServant == 2)
            {
                m_Maid.transform.position = MaidStartPos + MaidMovDis * (1.0f - fFactor);
            }
            yield return new WaitForEndOfFrame();
        }

        m_Synopsis.transform.position = SynopsisStartPos + SynopsisMovDis;
        // The unpicked panel is shown again only after the slides end. The state is cleared last
        // so a new pick can start.
        if (m_cServant == 2)
        {
            m_Maid.transform.position = MaidStartPos;

            NGUITools.SetActive(m_Witch, true);
        }
        else
        {
            NGUITools.SetActive(m_Maid, true);
        }

        NGUITools.SetActive(m_Synopsis, false);

        m_bIsSelecting = false;
        m_cServant = 0;
    }    
}
