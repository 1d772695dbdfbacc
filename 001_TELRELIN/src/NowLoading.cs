/*
 * Drives a loading indicator whose progress grows with elapsed time toward a maximum time, firing
 * timeout actions when that time passes. Update computes elapsed/max as the percentage, spins a
 * circle sprite in steps and pulses two alphas. Once the time is exceeded, it sends OnTimeout to
 * m_Target and starts the coroutine named in m_Coroutine, each only once. The two timeout
 * coroutines show a message window and post message 20004 to the network task.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Tasks.Base;
using System.Diagnostics;

public class NowLoading : MonoBehaviour 
{
	public UISprite m_Circle;
    public UISprite m_LoadWord;
	public UILabel m_Text;
	public UILabel m_Percent;
	public UISprite m_LoadWard;
	public GameObject m_Block;
	public bool m_ShowPercent = true;
	public bool m_ShowBlock = true;
	public float m_Value;

	/// <summary>
	/// Name of a coroutine on this component to start at timeout, such as ReconnectTimeout or
	/// CreateCharacterTimeout. It is cleared after starting, so it fires once.
	/// </summary>
	public string m_Coroutine;

	public MonoBehaviour m_Target;

	private float m_nMaxTime;
	private float m_Start;

	/// <summary>
	/// Before Start has run, m_Start is 0, so time is taken as a total. Afterwards it extends from
	/// now: started at 5 s, called at 8 s with 10, the max becomes 13, so the timeout comes at 18
	/// s.
	/// </summary>
	public void SetMaxTime(float time) {
		if (m_Start == 0) {
			m_nMaxTime = time;
		} else {
			m_nMaxTime = (Time.time-m_Start) + time;
		}
	}

	// Use this for initialization
	void Start () {
		m_Start = Time.time;
		m_Percent.gameObject.SetActive( m_ShowPercent );
		m_Block.SetActive( m_ShowBlock );
       
        m_Circle.gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
		
		if ( m_Target != null && Time.time-m_Start > m_nMaxTime ) {
			m_Target.SendMessage("OnTimeout");
			// Cleared so OnTimeout is sent only once.
			m_Target = null;
		}

		if ( m_Coroutine != string.Empty && Time.time-m_Start > m_nMaxTime ) {
			StartCoroutine( m_Coroutine );
			m_Coroutine = string.Empty;
		} else if ( m_nMaxTime > 0 ) {
			m_Value = (Time.time-m_Start) / m_nMaxTime;
		}

		m_Value = Mathf.Clamp01( m_Value );

		m_Percent.text = string.Format("{0}%", (int)(m_Value*100));

		// Rotates in whole 30-degree steps, 12 per second. At 0.5 s that is 6 steps, giving -180
		// degrees.
		m_Circle.transform.localRotation = Quaternion.Euler( 0, 0, -30f*(int)((Time.time-m_Start)*12) );
		// The absolute sine pulses the alpha from 0 to 1 and back every 1/1.2 s, about 0.83 s.
		m_Text.alpha = Mathf.Abs( Mathf.Sin((Time.time-m_Start)*1.2f*Mathf.PI) );	

		m_LoadWord.alpha = Mathf.Abs( Mathf.Sin((Time.time-m_Start)*1.2f*Mathf.PI) );
	}

	public IEnumerator ReconnectTimeout() {
		CommonAskWnd.CreateCommonAskWnd("", TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(201).pString, null, null);
		GData.PostMessage(TaskType.NetworkTask, 20004, new object());

		yield break;
	}

	public IEnumerator CreateCharacterTimeout() {

		if (GData.m_PatcherMainObject != null && GData.m_PatcherMainObject.m_nIsMaintain == 1)
		{
			// When the patcher reports maintenance, both callbacks are OnIsMaintain, so either
			// answer ends the process.
			CommonAskWnd.CreateCommonAskWnd("", TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(247).pString, OnIsMaintain, OnIsMaintain);
		}
		else
		{
			string refStr = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(201).pString;
			CommonAskWnd.CreateCommonAskWnd("", refStr, (CommonAskWnd.Func)null, (CommonAskWnd.Func)null);
		}
		GData.PostMessage(TaskType.NetworkTask, 20004, new object());

		yield break;
	}

	bool OnIsMaintain()
	{
		// Terminates the whole application process.
		Process.GetCurrentProcess().Kill();
		return true;
	}
}
