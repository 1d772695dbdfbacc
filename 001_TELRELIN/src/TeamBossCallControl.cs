/*
 * Runs a guild team-boss summon window. Open saves the title, contribution label and panel
 * positions, rebuilds one list entry per boss the guild level allows, and slides the title and
 * entries in with staggered coroutines. Leave plays the slide-outs in reverse; the entry at index
 * 0 then starts the title slide-out, which restores positions, hides the window and either reopens
 * the guild vestiges view or loads another window. Summoning goes through a yes/no prompt, posts a
 * call-boss request, and CallBossReponse deducts the contribution on success. m_MenuLock is shared
 * by all these flows and makes clicks return early until a dialog, OnTimeout or the leave
 * animation clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Collections.Generic;

public class TeamBossCallControl : MonoBehaviour
{
    public GameObject   m_CallTitle;
    public GameObject   m_CallContribution;
    public GameObject   m_Grid;             //列表控制器
    public UIPanel      m_Panel;            //滚动版
    public UILabel      m_HaveContribution; //已有贡献点

    private Vector3 TitleStartPos;          //Title起始位置
    private Vector3 ContributionStartPos;   //Contribution起始位置
    private Vector3 PanelStartPos;          //panel起始位置

    public VestigesWndControll m_VestigesWndControll;
    public GuildVestigesControl m_GuildVestigesControl;

    private bool m_MenuLock = false;                            //菜单互斥锁

    private List<GameObject> m_TeamBoss = new List<GameObject>();       //团队BossList,用于存储生成的ui
    /// <summary>
    /// Point id picked in CallBoss and sent by IsCallBossOK once the player confirms.
    /// </summary>
    private UInt32 m_uPointID;

    public float m_fMoveTimeDelta = 0.05f;   //相邻菜单延时动画时间跨度
    /// <summary>
    /// Used as the length in seconds of every slide animation, not as a speed.
    /// </summary>
    public float m_fMoveSpeed = 0.1f;

    public enum Scene
    {
        MAIN,
        TIP,
    }

    public Scene m_NowScene;

    /// <summary>
    /// Only the MAIN scene reacts; in TIP this does nothing.
    /// </summary>
    public void ChangeScene(string pNextWnd)
    {
        switch (m_NowScene)
        {
            case Scene.MAIN:
                Leave(pNextWnd);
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
        }
    }

    /// <summary>
    /// Must run before LoadTeamBoss, which resets the panel to PanelStartPos. The offsets put the
    /// title 550 units left and the contribution label 100 units down, and TitleOpenEffect slides
    /// them back from there.
    /// </summary>
    private void Init()
    {
        //保存初始位置
        TitleStartPos = m_CallTitle.transform.position;
        ContributionStartPos = m_CallContribution.transform.position;
        PanelStartPos = m_Panel.transform.position;

        //初始化位置
        m_CallTitle.transform.position += new Vector3(-550.0f, 0.0f, 0.0f);
        m_CallContribution.transform.position += new Vector3(0.0f, -100.0f, 0.0f);
    }

    /// <summary>
    /// Restores the saved positions so the next Init captures the unshifted layout rather than the
    /// offset one.
    /// </summary>
    private void Resume()
    {
        gameObject.SetActive(false);

        //恢复初始位置
        m_CallTitle.transform.position = TitleStartPos;
        m_CallContribution.transform.position = ContributionStartPos;
        m_Panel.transform.position = PanelStartPos;
    }

    public void Open()
    {
        Init();

        m_NowScene = Scene.MAIN;

        LoadTeamBoss();

        m_HaveContribution.text = string.Format(_STRINGDATA_.GetData(1265U).pString, GData.PlayerParams.m_Guild.uContribution);

        foreach (GameObject obj in m_TeamBoss)  //将item移动至屏幕外，为了动画效果能够实现
        {
            obj.transform.localPosition = new Vector3(-670.0f, obj.transform.localPosition.y, obj.transform.localPosition.z);
        }

        gameObject.SetActive(true);

        StartCoroutine(TitleOpenEffect());
        // LoadTeamBoss has just set clipRange.y to 0, so here OPEN_INDEX is 0 and Extra_index is
        // 5. With the default 0.05 delay step, entries 0 to 5 start at 0, 0.05, up to 0.25 s, and
        // every later entry also starts at 0.25 s.
        int OPEN_INDEX = (int)(m_Panel.clipRange.y / -130.0f);
        int Extra_index = (int)(m_Panel.clipRange.y / -130.0f) + 5;
        float fDelay = 0.0f;
        for (int i = 0; i < m_TeamBoss.Count; i++)        //播放菜单动画效果
        {
            if (i < OPEN_INDEX)
                fDelay = m_fMoveTimeDelta * 0;
            else if (i > Extra_index)
                fDelay = m_fMoveTimeDelta * 5;
            else
                fDelay = m_fMoveTimeDelta * (i - OPEN_INDEX);
            StartCoroutine(MenuOpenEffect(i, fDelay));
        }
    }

    private void Leave(string pNextWnd)
    {
        if (m_MenuLock)                        //播放动画时屏蔽点击操作
            return;
        m_MenuLock = true;

        // With no entries, no MenuLeaveEffect would reach index 0 to start the title slide-out, so
        // it is started directly.
        if (m_TeamBoss.Count > 0)
        {
            // The list may have been scrolled, so the index comes from the current clip offset.
            // For example, clipRange.y = -390 gives OPEN_INDEX 3 and Extra_index 8.
            int OPEN_INDEX = (int)(m_Panel.clipRange.y / -130.0f);
            int Extra_index = (int)(m_Panel.clipRange.y / -130.0f) + 5;
            float fDelay = 0.0f;
            // In that example, entries above 8 leave at once, entry 5 waits 3 steps, and entries 0
            // to 3 wait 5 steps. Index 0 therefore gets the longest delay and starts the title
            // animation.
            for (int i = m_TeamBoss.Count - 1; i >= 0; i--)   //按现在菜单顺序反向播放菜单动画效果
            {
                if (i < OPEN_INDEX)
                    fDelay = m_fMoveTimeDelta * 5;
                else if (i > Extra_index)
                    fDelay = m_fMoveTimeDelta * 0;
                else
                    fDelay = m_fMoveTimeDelta * (Extra_index - i);
                StartCoroutine(MenuLeaveEffect(i, pNextWnd, fDelay));
            }
        }
        else
        {
            StartCoroutine(TitleLeaveEffect(pNextWnd)); //退出界面效果
        }
    }

    private void Back()
    {
        Leave("Back");
    }

    private void LoadTeamBoss()
    {
        m_TeamBoss.Clear();
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching removes the old rows
        // from the grid at once.
        m_Grid.transform.DetachChildren();

        m_Panel.transform.position = PanelStartPos;
        // Sets the clip offset back to 0 so the rebuilt list opens scrolled to the top.
        m_Panel.clipRange = new Vector4(0.0f, 0.0f, m_Panel.clipRange.z, m_Panel.clipRange.w);

        SortedList<uint, _VESTIGESDATA_> TeamBossList = _VESTIGESDATA_.GetDegressDataList(41);
        for (int i = 0; i < TeamBossList.Count; i++)
        {
            // Bosses whose open condition is above the guild level are skipped.
            if (GData.PlayerParams.m_Guild.cLevel < TeamBossList.Values[i].cOpenCondition)
                continue;

            GameObject pOjb = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/TeamBossCall")) as GameObject;
            TeamBossCall pTeamBossCall = pOjb.GetComponent<TeamBossCall>();
            pOjb.transform.parent = m_Grid.transform;
            // The row offset uses the index in the data list, not the count of rows actually
            // added.
            pOjb.transform.localPosition = new Vector3(0.0f, -130.0f * i, 0.0f);

            pTeamBossCall.SetData(TeamBossList.Keys[i]);
            pTeamBossCall.m_TeamBossCallControl = this;

            m_TeamBoss.Add(pOjb);
        }
    }

    public void CallBoss(uint uVestiges)
    {
        if (m_MenuLock)              //播放动画时屏蔽点击操作
            return;
        // The lock stays held while the yes/no prompt is open. It is released by Cancel, or later
        // by the response dialog or a timeout.
        m_MenuLock = true;

        _VESTIGESDATA_ VestigesData = _VESTIGESDATA_.GetData(uVestiges);

        if (VestigesData != null)
        {
            // Only the first point of the map is used. Its contribution cost and the vestiges name
            // fill the prompt text.
            SortedList<uint, _POINTDATA_> pointList = _POINTDATA_.GetMapData(VestigesData.id);       //必为单一难度

            if (pointList.Count > 0)
            {
                _POINTDATA_ point = pointList.Values[0];
                m_uPointID = point.id;
                CommonAskWnd.CreateCommonYesNoWnd(string.Empty,
                                                  string.Format(_STRINGDATA_.GetData(1287U).pString, point.uContribution, VestigesData.pVestigesName),
                                                  IsCallBossOK,
                                                  IsCallBossCancel);
            }
        }
    }

    /// <summary>
    /// The lock is not cleared here, so clicks stay blocked until CallBossReponse's dialog is
    /// dismissed or OnTimeout runs.
    /// </summary>
    private bool IsCallBossOK()
    {
        C2M_CallBoss rqst = new C2M_CallBoss
        {
            lGuildID = GData.PlayerParams.m_Guild.lUniqueID,
            uPoint = m_uPointID
        };

        NetworkTask.PostPacket(rqst, this);
        return true;
    }

    private bool IsCallBossCancel()
    {
        m_MenuLock = false;
        return true;
    }

    /// <summary>
    /// Success is taken to mean that the returned point id resolves to point data. In that case its
    /// cost is subtracted from the locally held guild contribution, and the label is refreshed.
    /// </summary>
    public void CallBossReponse(M2C_DB_TEAMBOSS Boss)
    {
        _POINTDATA_ PointData = _POINTDATA_.GetData(Boss.uPoint);

        if (PointData != null)
        {
            GData.PlayerParams.m_Guild.uContribution -= PointData.uContribution;
            m_HaveContribution.text = string.Format(_STRINGDATA_.GetData(1265U).pString, GData.PlayerParams.m_Guild.uContribution);
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetData(1035U).pString,_STRINGDATA_.GetData(1267U).pString,IsOK,IsOK);
        }
        else
        {
            // On failure the lock is cleared at once, and IsOK clears it again when the dialog
            // closes.
            m_MenuLock = false;
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetData(1040U).pString, _STRINGDATA_.GetData(1268U).pString, IsOK, IsOK);
        }
    }

    private bool IsOK()
    {
        m_MenuLock = false;
        return true;
    }

    private void OnTimeout()
    {
        m_MenuLock = false;
    }

    /// <summary>
    /// fFactor rises from 0 towards 1 over m_fMoveSpeed seconds. With the default 0.1, at 0.05 s
    /// the title is still 275 units left of its start.
    /// </summary>
    IEnumerator TitleOpenEffect()
    {
        Vector3 TitleMoveDis = new Vector3(-550.0f, 0.0f, 0.0f);
        Vector3 ContributionMoveDis = new Vector3(0.0f, -100.0f, 0.0f);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_CallTitle.transform.position = TitleStartPos + TitleMoveDis * (1 - fFactor);
            m_CallContribution.transform.position = ContributionStartPos + ContributionMoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        // The loop exits before fFactor reaches 1, so the final positions are set exactly here.
        m_CallTitle.transform.position = TitleStartPos;
        m_CallContribution.transform.position = ContributionStartPos;
    }

    IEnumerator MenuOpenEffect(int nIndex, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        Vector3 MoveDis = new Vector3(-670.0f, 0.0f, 0.0f);
        // X is forced to 0, so the slide ends at column 0 whatever Open placed it at, and it
        // begins 670 units to the left.
        Vector3 StartPos = new Vector3(0.0f, m_TeamBoss[nIndex].transform.localPosition.y, m_TeamBoss[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_TeamBoss[nIndex].transform.localPosition = StartPos + MoveDis * (1 - fFactor);
            yield return new WaitForEndOfFrame();
        }

        m_TeamBoss[nIndex].transform.localPosition = StartPos;

        // Scroll clipping is turned back on when the coroutine for the last index finishes, not
        // necessarily when the last animation in time ends.
        if (nIndex >= m_TeamBoss.Count - 1)
        {
            m_Panel.GetComponent<UIDraggablePanel>().repositionClipping = true;
        }
    }

    IEnumerator TitleLeaveEffect(string pNextWnd)
    {
        Vector3 TitleMoveDis = new Vector3(-550.0f, 0.0f, 0.0f);
        Vector3 ContributionMoveDis = new Vector3(0.0f, -100.0f, 0.0f);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_CallTitle.transform.position = TitleStartPos + TitleMoveDis * fFactor;
            m_CallContribution.transform.position = ContributionStartPos + ContributionMoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        // These offset positions are shown only briefly, because Resume restores the saved ones
        // and hides the window.
        m_CallTitle.transform.position = TitleStartPos + TitleMoveDis;
        m_CallContribution.transform.position = ContributionStartPos + ContributionMoveDis;

        Resume();

        // The lock is cleared before the next window is opened, so this window accepts input again
        // the next time it is opened.
        m_MenuLock = false;

        switch (pNextWnd)
        {
            case "Back":
                // "Back" returns to the guild vestiges view. Any other name is handed to the main
                // screen loader, and the whole vestiges window is destroyed.
                m_GuildVestigesControl.m_Background.gameObject.SetActive(true);
                m_GuildVestigesControl.Open();
                break;
            default:
                m_VestigesWndControll.m_MainScreenControll.LoadNextWnd(pNextWnd);
                Destroy(m_VestigesWndControll.gameObject);
                break;
        }
    }

    IEnumerator MenuLeaveEffect(int nIndex, string pNextWnd, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        Vector3 MoveDis = new Vector3(-670.0f, 0.0f, 0.0f);
        Vector3 StartPos = new Vector3(0.0f, m_TeamBoss[nIndex].transform.localPosition.y, m_TeamBoss[nIndex].transform.localPosition.z);

        float fStartTime = Time.time;
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            m_TeamBoss[nIndex].transform.localPosition = StartPos + MoveDis * fFactor;
            yield return new WaitForEndOfFrame();
        }

        // The entry is left off screen at x = -670 until LoadTeamBoss rebuilds the list.
        m_TeamBoss[nIndex].transform.localPosition = StartPos + MoveDis;

        // Only the coroutine for index 0 starts the title slide-out, so it runs once per Leave.
        if (nIndex <= 0)
        {
            StartCoroutine(TitleLeaveEffect(pNextWnd));
        }
    }
}
