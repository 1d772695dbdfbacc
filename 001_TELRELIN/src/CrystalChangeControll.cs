/*
 * Builds the crystal exchange screen, one button per exchange record, and asks for confirmation
 * before sending an exchange request. Start reads records in data order, clones the template
 * button for each, and parks the title and buttons to the left until Open slides them in. Tapping
 * a button stores its record in m_ChangeData and opens a yes/no dialog whose yes handler posts the
 * exchange. Leave and ChangeSence slide buttons out last to first, so button 0 finishes last and
 * starts the title exit, which returns to the shop or loads another window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TELRELIN.GameData;

public class CrystalChangeControll : MonoBehaviour
{
	public GameObject m_Title;
	public GameObject m_Menu;
	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;
	public List<GameObject> m_MenuList = new List<GameObject>();
	public ExchangeBtn m_CachedBuyPointBtn;
	
	public UIGrid m_Grid;

    /// <summary>
    /// Set by OnCrystalChange and read by IsOK, so the dialog's yes always sends the last tapped
    /// button's record.
    /// </summary>
    private _EXCHANGEDATA_ m_ChangeData;
	
	float m_fMoveSpeed = 0.1f;
	float m_fMoveTimeDelta = 0.01f;
	
	bool m_MenuLock;
	public MainScreenControll m_MainScreenControll;
	public ShopWndControll m_ShowWndControll;

    void Start()
	{
		// No bound: records are read by index until GetByIndex returns null, with no filtering.
		for (int i = 0; ; ++i)
		{
			_EXCHANGEDATA_ changeData = _GAMEDATA_<uint, _EXCHANGEDATA_>.GetByIndex(i);
			if (null == changeData)
			{
				break;
			}

            ExchangeBtn btn = Instantiate(m_CachedBuyPointBtn) as ExchangeBtn;

            // nParam[1] fills the points label and nParam[0] the cost label; the confirmation
            // message receives them as nParam[0], then nParam[1].
            btn.m_Points.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(0x00000208).pString, changeData.nParam[1]);
            btn.m_Cashs.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(0x000005f3).pString + " " + changeData.nParam[0];
            btn.m_ExchangeData = changeData;

            btn.transform.parent = m_Grid.transform;
            btn.gameObject.SetActive(true);

            m_MenuList.Add(btn.gameObject);
        }
        
        m_TitleStartPos = m_Title.transform.localPosition;                //Save origin title position
        // Parks the title 370 units left of the position saved just above; TitleOpenEffect slides
        // it back.
        m_Title.transform.localPosition += new Vector3(-370, 0, 0);

        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        foreach (GameObject go in m_MenuList)
        {
            // MenuOpenEffect keeps only y and z and slides x from -670 to 0, so just this x shift
            // is undone.
            go.transform.localPosition += new Vector3(-670, 0, 0);
        }
	}

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Start change sence
    /// </summary>
    /// <param name="pNextWnd">next window</param>
    public void ChangeSence(string pNextWnd)
    {
        // Same staggered exit as Leave, but m_MenuLock is neither checked nor set.
        for (int i = m_MenuList.Count - 1; i >= 0; i--)
        {
            StartCoroutine(MenuLeaveEffect(i, pNextWnd, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
        }
    }

    /// <summary>
    /// touch back button
    /// </summary>
    public void TouchBack()
    {
        Leave();
    }

    /// <summary>
    /// Statr open sence
    /// </summary>
    public void Open()
    {
        m_Title.SetActive(true);
        m_Menu.SetActive(true);

        StartCoroutine(TitleOpenEffect());

        for (int i = 0; i < m_MenuList.Count; ++i)
        {
            // Button i starts after i times m_fMoveTimeDelta, so buttons arrive in list order.
            StartCoroutine(MenuOpenEffect(m_MenuList[i], m_fMoveTimeDelta * i));
        }
    }

    void OnCrystalChange(GameObject go)
    {
        ExchangeBtn exchange = go.GetComponent<ExchangeBtn>();

        // Buttons without an ExchangeBtn or exchange record are ignored.
        if (null == exchange || null == exchange.m_ExchangeData)
        {
            return;
        }

        m_ChangeData = exchange.m_ExchangeData;

        string sMsg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(0x0000016e).pString,
            exchange.m_ExchangeData.nParam[0],
            exchange.m_ExchangeData.nParam[1]);

        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(0x000003f3).pString,
                sMsg, IsOK, IsCancel);
    }

    bool IsOK()
    {
        // Sends the stored record's uID as the exchange index; the dialog closes when this returns
        // true.
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CrystalChange() { nIndex = (int)m_ChangeData.uID }); 

        return true;
    }

    bool IsCancel()
    {
        return true;
    }

    void Leave()
    {
        // Ignores repeat back touches until TitleLeaveEffect clears the lock; with no buttons
        // nothing starts, so the lock stays set.
        if (m_MenuLock)
        {
            return;
        }

        m_MenuLock = true;

        for (int i = m_MenuList.Count - 1; i >= 0; i--)
        {
            // The last button starts at once and button 0 waits longest: with three buttons,
            // button 0 waits 0.02 seconds.
            StartCoroutine(MenuLeaveEffect(i, string.Empty, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
        }
    }

    IEnumerator UnLock(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        m_MenuLock = false;
    }

    IEnumerator TitleOpenEffect()
    {
        Vector3 MovDis = new Vector3(-370, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            // Linear slide back to the saved position; the assignment after the loop snaps it
            // exactly home.
            m_Title.transform.localPosition = m_TitleStartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.localPosition = m_TitleStartPos;
    }

    IEnumerator MenuOpenEffect(GameObject Obj, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670, 0, 0);
        // x is reset to 0, so any earlier x offset is dropped.
        Vector3 StartPos = new Vector3(0, Obj.transform.localPosition.y, Obj.transform.localPosition.z);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            Obj.transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

            yield return new WaitForEndOfFrame();
        }

        Obj.transform.localPosition = StartPos;
    }

    IEnumerator TitleLeaveEffect(string pNextWnd)
    {
        Vector3 MovDis = new Vector3(-370, 0, 0);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_Title.transform.localPosition = m_TitleStartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_Title.transform.localPosition = m_TitleStartPos + MovDis;

        // The lock is cleared before the roots are hidden, so the screen can be left again once it
        // is reopened.
        m_MenuLock = false;

        m_Title.SetActive(false);
        m_Menu.SetActive(false);

        // An empty name reopens the shop window; otherwise the named window loads and the parent
        // object holding this component is destroyed.
        if (pNextWnd == string.Empty)
        {
            m_ShowWndControll.StartOpen();
        }
        else
        {
            m_MainScreenControll.LoadNextWnd(pNextWnd);

            Destroy(transform.parent.gameObject);
        }
    }

    IEnumerator MenuLeaveEffect(int nIndex, string pNextWnd, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MovDis = new Vector3(-670, 0, 0);
        Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;

        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

            m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;

            yield return new WaitForEndOfFrame();
        }

        m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;

        // Only button 0, the last to finish, starts the title exit.
        if (nIndex == 0)
        {
            StartCoroutine(TitleLeaveEffect(pNextWnd));
        }
    }
}
