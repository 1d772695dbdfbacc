/*
 * Shows the adventurer list for the last creation step and a detail panel for the adventurer
 * picked. Picking hides the other list entries, slides the picked entry to world y 230 and then
 * raises the detail panel from 630 units below. Cancelling plays the same two slides in reverse
 * and restores the list. Confirming in the tip passes the stored adventurer id to
 * CreateCharacterControll.CreateCharacterEnd. IsDetail stays true from the pick until the return
 * slide ends, so no second pick can start mid-animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
public class SelectAdventurerControll : MonoBehaviour 
{
    public GameObject m_Detail;
    public GameObject m_Tip;
    public GameObject m_ScrollBar;

    /// <summary>
    /// The entry that was slid up, kept so DetailLeaveEffect can slide that same object back.
    /// </summary>
    private GameObject m_ObjRecord;

    public UIPanel m_AdventurerList;
    public UIDraggablePanel m_DragPanel;

    public UIScrollBar m_DetailStoryBar;
    public UILabel m_Story;                     //介绍文本
    public UILabel m_PeculiarityName;           //特性名字
    public UILabel m_PeculiarityExplain;        //特性解释
    public UILabel m_SkillName;                 //技能名字
    public UILabel m_SkillExplain;              //技能解释     
    public UILabel m_TipMessage;

    public UISprite m_PeculiarityType;
    public UISprite m_PeculiarityWeek;

    private Vector3 DetailStartPos;
    /// <summary>
    /// World position of the picked entry before its slide; AdventurerMove measures both directions
    /// from it.
    /// </summary>
    private Vector3 PosRecord;

    public CreateCharacterControll m_CreateCharacterControll;

    private bool IsDetail;

    private uint m_Adventurer;

    /// <summary>
    /// Duration in seconds of each slide, not a speed.
    /// </summary>
    public float m_fMoveSpeed = 0.3f;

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
        // The local position is recorded and then offset 630 down, so the open slide can rise to
        // it. This runs in Awake, before Open.
        DetailStartPos = m_Detail.transform.localPosition;
        m_Detail.transform.localPosition += new Vector3(0, -630, 0);

        NGUITools.SetActive(m_AdventurerList.gameObject, false);
        NGUITools.SetActive(m_Detail, false);
        NGUITools.SetActive(m_Tip, false);
    }

    public void Open()
    {
        NGUITools.SetActive(m_AdventurerList.gameObject, true);
    }

    public void SelectAdventurer(uint AdventurerID, GameObject Obj)
    {
        if (!IsDetail)
        {
            m_Adventurer = AdventurerID;
            IsDetail = true;

            // Every child of the list is hidden, and only the picked object is shown again.
            for (int i = 0; i < m_AdventurerList.gameObject.transform.childCount; ++i)
            {
                NGUITools.SetActive(m_AdventurerList.gameObject.transform.GetChild(i).gameObject, false);
            }

            NGUITools.SetActive(Obj, true);
            NGUITools.SetActive(m_ScrollBar, false);

            SetDetail(AdventurerID);

            PosRecord = Obj.transform.position;
            m_ObjRecord = Obj;

            StartCoroutine(AdventurerMove(Obj, false));
        }
    }

    /// <summary>
    /// 进入确认选择角色提示
    /// </summary>
    private void SelectAdventurerEnter()
    {
        NGUITools.SetActive(m_Tip, true);       
    }

    /// <summary>
    /// 取消确认选择角色
    /// </summary>
    private void SelectAdventurerCancle()
    {
        StartCoroutine(DetailLeaveEffect());
    }

    /// <summary>
    /// 确定创建角色
    /// </summary>
    private void TipEnter()
    {
        m_CreateCharacterControll.CreateCharacterEnd(m_Adventurer);
    }

    /// <summary>
    /// 取消创建角色
    /// </summary>
    private void TipCanCle()
    {
        NGUITools.SetActive(m_Tip, false);        
    }

    /// <summary>
    /// 添加详细信息
    /// </summary>
    /// <param name="AdventurerID"></param>
    private void SetDetail(uint AdventurerID)
    {
        // An unknown id returns before any label is written, leaving the text from the previous
        // pick.
        _ADVENTURERDATA_ AdvData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(AdventurerID);
        if (AdvData == null)
        {
            return;
        }

        _PECULIARITYDATA_ PecData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(AdvData.uPeculiarity);
        if (PecData != null)
        {
            m_PeculiarityName.text = string.Format("[E4A61B]{0}[-]", PecData.pName);
            m_PeculiarityExplain.text = PecData.pDetail;

            string Tmp = string.Empty;
            // JP and JP_TEST servers use sprite names with a _JP suffix; for example, week 3
            // becomes PecuiliarityArri3_JP.
            if (GData.g_ServerType == GData.SERVERTYPE.JP ||
                GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
            {
                Tmp = "_JP";
            }
            m_PeculiarityWeek.spriteName = "PecuiliarityArri" + PecData.cWeek.ToString() + Tmp;

            // Values 0 to 3 are cast to AtkType to pick the icon; 4 and above hide the icon.
            if (PecData.cRange < 4)
            {
                NGUITools.SetActive(m_PeculiarityType.gameObject, true);
                m_PeculiarityType.spriteName = "SmallIcon_" + ((_GAMEDATA_.AtkType)PecData.cRange).ToString();
            }
            else
            {
                NGUITools.SetActive(m_PeculiarityType.gameObject, false);
            }
        }

        _MAGICDATA_ MagData = _GAMEDATA_<uint, _MAGICDATA_>.GetData(AdvData.uSkill);
        if (MagData != null)
        {
            m_SkillName.text = MagData.pName;
            m_SkillExplain.text = MagData.pComment;
        }

        _STRINGDATA_ Data = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.SelectAdvChar);
        if (Data != null)
        {
            m_TipMessage.text = string.Format(Data.pString, AdvData.pName);
        }

        m_Story.text = AdvData.pBackground;
    }

    /// <summary>
    /// 移动动画
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="IsBack"></param>
    /// <returns></returns>
    private IEnumerator AdventurerMove(GameObject Obj, bool IsBack)
    {
        Vector3 MovDis;

        // The offset is measured from PosRecord to world y 230. An entry at y 50 moves 180 up and
        // ends at 230; the return subtracts the same 180 from its start of 230 and ends back at
        // 50. PosRecord must not change between the two runs.
        MovDis = new Vector3(0, 230 - PosRecord.y, 0);

        Vector3 StartPos = Obj.transform.position;

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            if (IsBack)
            {
                Obj.transform.position = StartPos - MovDis * fFactor;
            }
            else
            {
                Obj.transform.position = StartPos + MovDis * fFactor;
            }

            yield return new WaitForEndOfFrame();
        }

        // Only the return leg restores the list, the scrollbar and IsDetail; the outgoing leg
        // chains into the detail slide.
        if (IsBack)
        {
            Obj.transform.position = StartPos - MovDis;

            for (int i = 0; i < m_AdventurerList.gameObject.transform.childCount; ++i)
            {
                NGUITools.SetActive(m_AdventurerList.gameObject.transform.GetChild(i).gameObject, true);
            }

            NGUITools.SetActive(m_ScrollBar, true);
            IsDetail = false;
        }
        else
        {
            Obj.transform.position = StartPos + MovDis;

            NGUITools.SetActive(m_Detail, true);
            StartCoroutine(DetailOpenEffect());
        }
    }

    /// <summary>
    /// 打开详细见解界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator DetailOpenEffect()
    {
        Vector3 MovDis = new Vector3(0, -630, 0);

        // The story scroll starts at the top each time the panel opens.
        m_DetailStoryBar.scrollValue = 0;

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            // This writes localPosition, and DetailStartPos was also taken as a local position, so
            // the two agree under any parent.
            m_Detail.transform.localPosition = DetailStartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_Detail.transform.localPosition = DetailStartPos;
    }

    /// <summary>
    /// 关闭详细见解界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator DetailLeaveEffect()
    {
        Vector3 MovDis = new Vector3(0, -630, 0);

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Detail.transform.localPosition = DetailStartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_Detail.transform.localPosition = DetailStartPos + MovDis;
        // The detail panel is hidden before the entry starts back, so the list returns only after
        // both slides finish.
        NGUITools.SetActive(m_Detail, false);

        StartCoroutine(AdventurerMove(m_ObjRecord, true));
    }
}
