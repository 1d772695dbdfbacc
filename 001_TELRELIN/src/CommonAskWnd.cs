/*
 * Shows confirmation dialogs built from prefabs loaded by path, fills their labels and stores ok
 * and cancel callbacks that decide whether the dialog closes. All open dialogs share one static
 * list; opening or disabling a dialog reorders them so each sits at its own depth and only the
 * first shows the dark backdrop. The backdrop click runs the cancel callback and the confirm click
 * runs the ok callback; a null callback, or one returning true, destroys the dialog, and Unity's
 * OnDisable then removes it from the list.
 */
using UnityEngine;
using TELRELIN.GameData;

// 确认窗口类
public class CommonAskWnd : MonoBehaviour
{
	public UISprite m_BlackMark;
	public UILabel m_TitleLabel;
	public UILabel m_ContentLabel;
	public UILabel m_YesLabel;
	public UILabel m_NoLabel;
	public UISprite m_Background;

	/// <summary>
	/// Open dialogs in the order they were opened; index 0 is the one that gets the backdrop.
	/// </summary>
	static System.Collections.Generic.List<CommonAskWnd> g_Asks = new System.Collections.Generic.List<CommonAskWnd>();
	public static int AskCount { get { return g_Asks.Count; } }

	// 消息确认后回调类
	public delegate bool Func();
	/// <summary>
	/// A callback returning true closes the dialog; returning false keeps it open.
	/// </summary>
	public Func m_OKFunc;
	public Func m_CancelFunc;

	void OnDisable()
	{
		g_Asks.Remove(this);
		Order();
	}

	static void Order()
	{
		for (int i = 0; i < g_Asks.Count; ++i)
		{
			// Example: with three dialogs open, their z positions are -10, -20 and -30, and only
			// the first has its backdrop enabled.
			g_Asks[i].transform.position = new Vector3(0, 0, -10) * (i+1);
			g_Asks[i].m_BlackMark.enabled = (i==0);
		}
	}

	/// <summary>
	/// Title and content labels are optional on the prefab, but callbacks, parenting, activation
	/// and registration in the list are always done.
	/// </summary>
	public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok, Func cancel, CommonAskWnd ask)
	{
		if (ask.m_TitleLabel != null)
		{
			ask.m_TitleLabel.text = title;
		}
		if (ask.m_ContentLabel != null)
		{
			ask.m_ContentLabel.text = content;
		}
		ask.m_OKFunc = ok;
		ask.m_CancelFunc = cancel;
		// Requires GData.m_MainPanel to exist, since every dialog is parented under it.
		ask.transform.parent = GData.m_MainPanel.transform;
		ask.gameObject.SetActive(true);
		g_Asks.Add(ask);
		Order();
		return ask;
	}

	public static CommonAskWnd CreateCommonAskWndWithYesNoLabel(string title, string content, string YesLabel, string NoLabel, Func ok, Func cancel, CommonAskWnd ask)
	{
		if (ask.m_TitleLabel != null)
		{
			ask.m_TitleLabel.text = title;
		}
		if (ask.m_ContentLabel != null)
		{
			ask.m_ContentLabel.text = content;
		}
		if (ask.m_YesLabel != null)
		{
			ask.m_YesLabel.text = YesLabel;
		}
		if (ask.m_NoLabel != null)
		{
			ask.m_NoLabel.text = NoLabel;
		}
		ask.m_OKFunc = ok;
		ask.m_CancelFunc = cancel;
		ask.transform.parent = GData.m_MainPanel.transform;
		ask.gameObject.SetActive(true);
		g_Asks.Add(ask);
		Order();
		return ask;
	}

	/// <summary>
	/// Returns null when the prefab cannot be loaded or has no CommonAskWnd component.
	/// </summary>
	public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok, Func cancel)
	{
		GameObject go = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonAskWnd");
		if (go == null)
		{
			return null;
		}
		CommonAskWnd ask = ((GameObject)Instantiate(go)).GetComponent<CommonAskWnd>();
		if (ask == null)
		{
			return null;
		}
		return CreateCommonAskWnd(title, content, ok, cancel, ask);
	}

	/// <summary>
	/// Same setup as CreateCommonAskWnd, but from the yes/no prefab.
	/// </summary>
	public static CommonAskWnd CreateCommonYesNoWnd(string title, string content, Func ok, Func cancel)
	{
		GameObject go = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonYesNoWnd");
		if (go == null)
		{
			return null;
		}
		CommonAskWnd ask = ((GameObject)Instantiate(go)).GetComponent<CommonAskWnd>();
		if (ask == null)
		{
			return null;
		}
		return CreateCommonAskWnd(title, content, ok, cancel, ask);
	}

	public static CommonAskWnd CreateCommonYesNoWndWithYesNoLabel(string title, string content, string YesLabel, string NoLabel, Func ok, Func cancel)
	{
		GameObject go = GData.dataLoadManager.LoadObject("THSGUIEx/Common/CommonYesNoWnd");
		if (go == null)
		{
			return null;
		}
		CommonAskWnd ask = ((GameObject)Instantiate(go)).GetComponent<CommonAskWnd>();
		if (ask == null)
		{
			return null;
		}
		return CreateCommonAskWndWithYesNoLabel(title, content, YesLabel, NoLabel, ok, cancel, ask);
	}

	
	void Start () 
	{
		// JP server types, or a local server with the JP setting, get a taller background (385
		// instead of 333).
		if ( ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ) || ( GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP ) )
		{
			if( m_Background != null )
			{
				m_Background.transform.localScale = new Vector3(391f,385f,1f);
			}
		}
		else
		{
			if( m_Background != null )
			{
				m_Background.transform.localScale = new Vector3(391f,333f,1f);
			}
		}
	}

	void Update () 
	{

	}

	/// <summary>
	/// Cancel path: with no callback the dialog always closes; otherwise it closes only if the
	/// callback returns true.
	/// </summary>
	void BlackMarkClick()
	{
		if (m_CancelFunc == null )
		{
			Destroy(this.gameObject);
		}
		else
		{
			if (m_CancelFunc())
			{
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Confirm path, with the same closing rule as the cancel path but using m_OKFunc.
	/// </summary>
	void EnterClick()
	{
		if (m_OKFunc == null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			if (m_OKFunc())
			{
				Destroy(this.gameObject);
			}
		}
	}
}
