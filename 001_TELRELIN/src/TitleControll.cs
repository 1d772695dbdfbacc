using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;

/// <summary>
/// The title screen that TitleTask shows. It keeps the chosen account server statically, so that
/// TitleTask (connect) and BuyPointControll read it after this window is gone. The server list is
/// the _CONNECTION_ rows flagged for the current server type; a click on the title starts the
/// login through TitleTask.
/// </summary>
public class TitleControll : MonoBehaviour {

    /// <summary>
    /// Chosen account server. It stays set across a return to the title, so the last choice is
    /// kept; it is null until a _CONNECTION_ row exists for the server type.
    /// </summary>
    public static _CONNECTION_ m_ConnectionData = null;

    [HideInInspector]
    public Oblefen.Tasks.TitleTask m_TitleTask;

    public UILabel m_ServerNow;             // 現在選択中のサーバー名

    public GameObject m_ServerMenu;         // サーバー一覧のウィンドウ
    public GameObject m_ServerGrid;         // ServerSet を並べる親
    public GameObject m_ServerSet;          // 複製元の ServerSet 一行

    public float m_fServerSetHeight = 80.0f;

    private List<GameObject> m_ServerSetList = new List<GameObject>();

    void Start()
    {
        // The row template stays hidden; only its copies are shown in the list.
        NGUITools.SetActive(m_ServerSet, false);
        NGUITools.SetActive(m_ServerMenu, false);

        if (m_ConnectionData == null)
        {
            List<_CONNECTION_> list = GetConnectionList();
            if (list.Count > 0)
                m_ConnectionData = list[0];
        }

        if (m_ConnectionData != null)
            m_ServerNow.text = m_ConnectionData.pName;
        else
            m_ServerNow.text = string.Empty;
    }

    void Update()
    {
    }

    /// <summary>
    /// The rows of _CONNECTION_ whose flag column for GData.g_ServerType is set, in table order.
    /// TW_NEW has no column of its own and uses the tw column.
    /// </summary>
    private List<_CONNECTION_> GetConnectionList()
    {
        List<_CONNECTION_> list = new List<_CONNECTION_>();
        for (int i = 0; ; ++i)
        {
            _CONNECTION_ data = _GAMEDATA_<uint, _CONNECTION_>.GetByIndex(i);
            if (data == null)
                break;

            byte cFlag = 0;
            switch (GData.g_ServerType)
            {
                case GData.SERVERTYPE.LOCAL:    cFlag = data.cLocal;   break;
                case GData.SERVERTYPE.FY:       cFlag = data.cFY;      break;
                case GData.SERVERTYPE.TW_TEST:  cFlag = data.cTW_TEST; break;
                case GData.SERVERTYPE.TW:
                case GData.SERVERTYPE.TW_NEW:   cFlag = data.cTW;      break;
                case GData.SERVERTYPE.JP_TEST:  cFlag = data.cJP_TEST; break;
                case GData.SERVERTYPE.JP:       cFlag = data.cJP;      break;
                case GData.SERVERTYPE.CN_TEST:  cFlag = data.cCN_TEST; break;
                case GData.SERVERTYPE.CN:       cFlag = data.cCN;      break;
            }

            if (cFlag != 0)
                list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// Opens the server list, or closes it when it is open. ServerSet.ServerSelect calls it after
    /// a choice, which closes the list.
    /// </summary>
    public void OpenServerMenu()
    {
        if (m_ServerMenu.activeSelf)
        {
            NGUITools.SetActive(m_ServerMenu, false);
            return;
        }

        NGUITools.SetActive(m_ServerMenu, true);

        // The rows are built again on each open; Destroy runs at the end of the frame, so the
        // old rows are detached at once.
        foreach (GameObject obj in m_ServerSetList)
        {
            obj.transform.parent = null;
            Destroy(obj);
        }
        m_ServerSetList.Clear();

        List<_CONNECTION_> list = GetConnectionList();
        for (int i = 0; i < list.Count; ++i)
        {
            GameObject obj = Instantiate(m_ServerSet) as GameObject;
            obj.transform.parent = m_ServerGrid.transform;
            obj.transform.localPosition = new Vector3(0.0f, -m_fServerSetHeight * i, 0.0f);
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString() + obj.name;
            NGUITools.SetActive(obj, true);

            ServerSet serverSet = obj.GetComponent<ServerSet>();
            serverSet.m_TitleControll = this;
            serverSet.m_ConnectionData = list[i];
            serverSet.m_ServerName.text = list[i].pName;

            m_ServerSetList.Add(obj);
        }
    }

    /// <summary>
    /// Click on the title. Shows the waiting window, then logs in with the current token (empty
    /// on a first start, which logs in with the saved account or opens character creation).
    /// TitleTask destroys this window.
    /// </summary>
    void TitleClick()
    {
        m_TitleTask.LoginWait();
        m_TitleTask.TitleClick(GData.g_pToken);
    }
}
