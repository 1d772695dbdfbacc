/*
 * A text-input dialog that works like the confirmation dialogs. OnSubmit stores the typed text in
 * the content label. Confirming sends that text to the server as a card number, then lets the ok
 * callback decide whether the dialog closes. Open input dialogs share a static list that is
 * reordered whenever a dialog opens or is disabled.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class CommonInputWnd : MonoBehaviour {

	public UISprite m_BlackMark;
	public UILabel m_TitleLabel;
	public UILabel m_ContentLabel;

	static System.Collections.Generic.List<CommonInputWnd> g_Asks = new System.Collections.Generic.List<CommonInputWnd>();
	public static int AskCount { get { return g_Asks.Count; } }
	
	// 消息确认后回调类
	public delegate bool Func();
	public Func m_OKFunc;
	public Func m_CancelFunc;
	private bool m_bWriteOK = false;
	
	void OnDisable()
	{
		g_Asks.Remove(this);
		Order();
	}
	
	static void Order()
	{
		for (int i = 0; i < g_Asks.Count; ++i)
		{
			// Unlike the ask dialog, the first input dialog sits at z 0, and the next ones at -5,
			// -10 and so on.
			g_Asks[i].transform.position = new Vector3(0, 0, -5) * i;
			g_Asks[i].m_BlackMark.enabled = (i==0);
		}
	}
	
	/// <summary>
	/// The content argument is not used; the content label is filled only by OnSubmit.
	/// </summary>
	public static CommonInputWnd CreateCommonInputWnd(string title, string content, Func ok, Func cancel, CommonInputWnd ask)
	{
		if (ask.m_TitleLabel != null)
		{
			ask.m_TitleLabel.text = title;
		}
		ask.m_OKFunc = ok;
		ask.m_CancelFunc = cancel;
		ask.transform.parent = GData.m_MainPanel.transform;
		ask.gameObject.SetActive(true);
		g_Asks.Add(ask);
		Order();
		return ask;
	}
	
	public static CommonInputWnd CreateCommonInputWnd(string title, string content, Func ok, Func cancel)
	{
		GameObject go = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonInputWnd");
		if (go == null)
		{
			return null;
		}
		CommonInputWnd ask = ((GameObject)Instantiate(go)).GetComponent<CommonInputWnd>();
		if (ask == null)
		{
			return null;
		}
		return CreateCommonInputWnd(title, content, ok, cancel, ask);
	}

	void Start () {
	}
	
	void Update () 
	{
	}
	
	void BlackMarkClick()
	{
		if (m_CancelFunc == null || m_CancelFunc())
		{
			Destroy(this.gameObject);
		}
	}
	
	void EnterClick()
	{
		// Text matching the SQL filter blocks the confirm entirely: nothing is sent, no callback
		// runs and the dialog stays open.
		if(_STRINGDATA_.IsSQLFilterWord(m_ContentLabel.text))
		{
			return;
		}
			
		// The packet is sent only after an OnSubmit has stored text and only when that text is not
		// empty.
		if(m_bWriteOK && m_ContentLabel.text != string.Empty)
		{
			NetworkTask.PostPacket ( new C2M_GetVItemForCardNo(){pCardno = m_ContentLabel.text} );
		}

		if (m_OKFunc == null || m_OKFunc())
		{
			Destroy(this.gameObject);
		}
	}

	void OnSubmit(string inputString)
	{
		m_ContentLabel.text = inputString;
		m_bWriteOK = true;
	}
}
