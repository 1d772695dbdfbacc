/*
 * Runs the first step of character creation. A name panel slides in from the left, and the typed
 * or randomly built name is checked locally before it is sent to the title task. Close takes a
 * repeat flag and either shows a retry tip or slides the panel out and opens
 * SelectServantControll. That controller later calls IntoSelectAdventurer with the chosen servant
 * byte, and SelectAdventurerControll calls CreateCharacterEnd, which sends the name, servant and
 * adventurer together. Both requests share one loading overlay held on the network task, and while
 * that overlay exists no second request is sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;

public class CreateCharacterControll : MonoBehaviour 
{
    public GameObject m_InpuName;
    public GameObject m_LengthTip;
    public UILabel m_CreateName;
    public UILabel m_TipLabel;

    public SelectServantControll m_SelectServantControll;
    public SelectAdventurerControll m_SelectAdventurerControll;

    public Oblefen.Tasks.TitleTask m_TitleTask;

    /// <summary>
    /// The name is copied from the label right before each request, so each request sends the label
    /// text as it was at that moment.
    /// </summary>
    private string m_pUserName = string.Empty;

    /// <summary>
    /// This is the world position where the name panel rests. Init stores it before pushing the
    /// panel 700 units left, and both slide coroutines move relative to it.
    /// </summary>
    private Vector3 InputNameStartPos;
    /// <summary>
    /// Despite its name this is a duration in seconds. Each slide runs while elapsed time is below
    /// it, so 0.1 gives a slide of a tenth of a second.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    /// <summary>
    /// Holds the servant byte handed over by SelectServantControll until CreateCharacterEnd sends
    /// it.
    /// </summary>
    private byte m_cServant;

    /// <summary>
    /// Stays set for one second after a create request (see UnLock), so repeated confirm presses
    /// are swallowed.
    /// </summary>
    private bool IsCreate;
    /// <summary>
    /// True while the exit dialog is up, so holding or repeating Escape opens only one dialog. Only
    /// IsCancle clears it.
    /// </summary>
    private bool m_IsShowTip;

    public UIInput m_Input;

    void Start () 
    {
        // Init must run first so the start position is recorded before Open slides the panel
        // toward it.
        Init();
        Open();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !m_IsShowTip)
        {
            m_IsShowTip = true;
            CommonAskWnd.CreateCommonYesNoWnd(
                _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.ExitGame).pString,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.DlgExeitGame).pString,
                IsQuit,
                IsCancle
                );
        }
    }

    void OnDestroy()
    {
        // Raises the shared unload flag; InviteCodeControl does the same when it is destroyed.
        GData.g_NeedUnload = true;
    }

    private bool IsQuit()
    {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
        return true;
    }

    private bool IsCancle()
    {
        m_IsShowTip = false;
        return true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        InputNameStartPos = m_InpuName.transform.position;
        m_InpuName.transform.position += new Vector3(-700, 0, 0);

        NGUITools.SetActive(m_SelectServantControll.gameObject, false);
        NGUITools.SetActive(m_SelectAdventurerControll.gameObject, false);
        NGUITools.SetActive(m_LengthTip, false);
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    private void Open()
    {
        NGUITools.SetActive(m_InpuName, true);
        StartCoroutine(OpenEffect());
    }

    /// <summary>
    /// 检查名字在数据库里是否重名
    /// </summary>
    private void CheckNameRepeat()
    {
        // Checks run in order and stop at the first failure. The length must be 1 to 8 characters
        // (a 9-character name shows the FirstCharaName tip), and the label color must be exactly
        // opaque white, which RandomName sets.
        if ((m_CreateName.text.Length > 8) || (m_CreateName.text.Length < 1) || m_CreateName.color != new Color(1, 1, 1, 1))
        {
            m_TipLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.FirstCharaName).pString;
            NGUITools.SetActive(m_LengthTip, true);
        }
        else if (_STRINGDATA_.IsFilterWord(m_CreateName.text))
        {
            m_TipLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.RecommendName).pString;
            NGUITools.SetActive(m_LengthTip, true);
        }
        else if (_FILTERDATA_.IsFilterWord(m_CreateName.text))
        {
            m_TipLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.NameAlreadExist).pString;
            NGUITools.SetActive(m_LengthTip, true);
        }
        else
        {
            // A request is sent only when no loading overlay exists. If one is already up, the
            // call does nothing and shows no tip until Close destroys it.
            TELRELIN.NetworkTasks.NetworkTask task = (TELRELIN.NetworkTasks.NetworkTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.NetworkTask);

            if (task.m_NowLoading == null)
            {
                // CN_TEST, CN, or a LOCAL server with the LOCAL_CN setting get the NowLoadingCN
                // prefab; every other combination gets NowLoading.
                if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST ||
                    GData.g_ServerType == GData.SERVERTYPE.CN ||
                    (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
                {                    
                    task.m_NowLoading = ((GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoadingCN"))).GetComponent<NowLoading>();
                }
                else
                {
                    task.m_NowLoading = ((GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoading"))).GetComponent<NowLoading>();
                }

                // Without a main panel the overlay is left unparented and is not explicitly
                // activated.
                if (GData.m_MainPanel != null)
                {
                    task.m_NowLoading.transform.parent = GData.m_MainPanel.transform;
                    task.m_NowLoading.gameObject.SetActive(true);
                }
                // The overlay gets a five-second limit, no percentage and blank text, and stores
                // the coroutine name string for its own use.
                task.m_NowLoading.SetMaxTime(5.0f);
                task.m_NowLoading.m_ShowPercent = false;
                task.m_NowLoading.m_Text.text = string.Empty;
                task.m_NowLoading.m_Coroutine = "CreateCharacterTimeout";

                m_pUserName = m_CreateName.text;
                m_TitleTask.CheckNameRepeat(1, m_pUserName);
            }
        }
    }

    /// <summary>
    /// 随机名字
    /// </summary>
    private void RandomName()
    {
        // Two independent random indices are drawn, so the first and last parts can come from
        // different rows of the random-name table.
        int iMaxCount = _GAMEDATA_<uint, _RANDOMNAMEDATA_>.GetMaxCount();
        string pFirstName = _GAMEDATA_<uint, _RANDOMNAMEDATA_>.GetByIndex(TELRELIN.Utility.GetRandomInt(iMaxCount)).pFirst;
        string pLastName = _GAMEDATA_<uint, _RANDOMNAMEDATA_>.GetByIndex(TELRELIN.Utility.GetRandomInt(iMaxCount)).pLast;

        m_CreateName.text = pFirstName + pLastName;
        // Resetting the color to opaque white lets a random name pass the color test in
        // CheckNameRepeat.
        m_CreateName.color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// 删除此界面
    /// </summary>
    public void Close(bool IsRepeat)
    {
        // Destroying the overlay and nulling the field reopens the request guard used by
        // CheckNameRepeat and CreateCharacterEnd.
        TELRELIN.NetworkTasks.NetworkTask NetTask = (TELRELIN.NetworkTasks.NetworkTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.NetworkTask);
        if (NetTask.m_NowLoading != null)
        {
            Destroy(NetTask.m_NowLoading.gameObject);
            NetTask.m_NowLoading = null;
        }
        // A repeated name keeps the panel up with the NameAlreadUse tip. Otherwise LeaveEffect
        // slides the panel out and then opens the servant step.
        if (IsRepeat)
        {
            m_TipLabel.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)_STRING.NameAlreadUse).pString;
            NGUITools.SetActive(m_LengthTip, true);
        }
        else
        {
            StartCoroutine(LeaveEffect());
        }
    }

    /// <summary>
    /// 进入到选择侍从
    /// </summary>
    private void IntoSelectServant()
    {
        NGUITools.SetActive(m_SelectServantControll.gameObject, true);
        m_SelectServantControll.Open();
    }

    /// <summary>
    /// 名字重复提示按钮事件
    /// </summary>
    private void TipClick()
    {
        NGUITools.SetActive(m_LengthTip, false);
    }

    /// <summary>
    /// 进入选择角色
    /// </summary>
    /// <param name="cServant"></param>
    public void IntoSelectAdventurer(byte cServant)
    {
        // The servant step is hidden before the adventurer list is shown. m_cServant is stored
        // before Open, so it is already set by the time CreateCharacterEnd can run.
        NGUITools.SetActive(m_SelectServantControll.gameObject, false);
        NGUITools.SetActive(m_SelectAdventurerControll.gameObject, true);

        m_cServant = cServant;
        m_SelectAdventurerControll.Open();
    }

    /// <summary>
    /// 创建人物
    /// </summary>
    public void CreateCharacterEnd(uint uAdventurer)
    {
        // UnLock clears IsCreate one second later, whether or not a request was actually sent this
        // time.
        if (!IsCreate)
        {
            IsCreate = true;

            TELRELIN.NetworkTasks.NetworkTask task = (TELRELIN.NetworkTasks.NetworkTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.NetworkTask);
            if (task.m_NowLoading == null)
            {
                if (GData.g_ServerType == GData.SERVERTYPE.CN_TEST ||
                    GData.g_ServerType == GData.SERVERTYPE.CN ||
                    (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
                {
                    task.m_NowLoading = ((GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoadingCN"))).GetComponent<NowLoading>();
                }
                else
                {
                    task.m_NowLoading = ((GameObject)GameObject.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/Common/NowLoading"))).GetComponent<NowLoading>();
                }

                if (GData.m_MainPanel != null)
                {
                    task.m_NowLoading.transform.parent = GData.m_MainPanel.transform;
                    task.m_NowLoading.gameObject.SetActive(true);
                }
                task.m_NowLoading.SetMaxTime(5.0f);
                task.m_NowLoading.m_ShowPercent = false;
                task.m_NowLoading.m_Text.text = string.Empty;
                task.m_NowLoading.m_Coroutine = "CreateCharacterTimeout";

                // The name is read from the label again here rather than reused from the earlier
                // check.
                m_pUserName = m_CreateName.text;
                m_TitleTask.CreateCharacter(1, m_pUserName, m_cServant, uAdventurer);
            }

            StartCoroutine(UnLock());
        }
    }

    /// <summary>
    /// One-second debounce that ends the IsCreate lock.
    /// </summary>
    private IEnumerator UnLock()
    {
        yield return new WaitForSeconds(1);

        IsCreate = false;
    }

    /// <summary>
    /// 打开界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenEffect()
    {
        Vector3 MovDis = new Vector3(-700, 0, 0);

        // With m_fMoveSpeed at 0.1, at 0.05 s fFactor is 0.5 and the panel sits at the start plus
        // (-350, 0, 0); at 0.1 s the loop ends.
        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_InpuName.transform.position = InputNameStartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        // The loop exits before fFactor reaches 1, so the final position is snapped here. With a
        // duration of 0 or less the loop is skipped and only this line moves the panel.
        m_InpuName.transform.position = InputNameStartPos;
    }

    /// <summary>
    /// 关闭界面效果
    /// </summary>
    /// <returns></returns>
    private IEnumerator LeaveEffect()
    {
        Vector3 MovDis = new Vector3(-700, 0, 0);

        

        float fStartTime = Time.time;

        while ((Time.time - fStartTime) < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            // This is OpenEffect in reverse: the x offset grows from 0 to -700.
            m_InpuName.transform.position = InputNameStartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_InpuName.transform.position = InputNameStartPos + MovDis;
        // The panel is hidden only after the final snap, and then the servant step opens.
        NGUITools.SetActive(m_InpuName, false);

        IntoSelectServant();
    }
    
}
