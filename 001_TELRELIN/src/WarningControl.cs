/*
 * Shows a warning banner for about 4.5 seconds. A coroutine plays a warning sound, pulses
 * m_Warning's alpha and slides the upper and lower boards in opposite directions. When time runs
 * out it switches to m_NextMusic, notifies the battle window when the speed mode is XAUTO, and
 * destroys the object. PlayTouch ends the warning early with the same closing steps.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;

///警示板控制类
public class WarningControl : MonoBehaviour {

	public UISprite	m_Warning;
	public GameObject	m_UpWarning;		//上警示板
	public GameObject	m_DownWarning;		//下警示板

	private Vector3	m_UpStartPosition;		//上警示板初始位置
	private Vector3	m_DownStartPosition;	//下警示板初始位置
	public AudioClip	m_NextMusic;			//接下的背景音乐

	public float	m_fTwinkleSpeed = 80;			//闪烁速度
	public float	m_fMoveSpeed = 1;				//上下警示板移动速度
	private float	m_fStartTime;			//开始时间
	public	BattleWnd	m_BattleWnd;
	
	void Start () {
		m_fStartTime = Time.time;

		//记录上下警示板的初始位置
		m_UpStartPosition = m_UpWarning.transform.localPosition;
		m_DownStartPosition = m_DownWarning.transform.localPosition;

		///启动 警示板显示协程
		StartCoroutine(Effect());		
	}

	void PlayTouch()
	{
		StopCoroutine("Effect");
		if (m_NextMusic != null)
		{
			NGUITools.PlayMusic(m_NextMusic);
		}

		if(GData.PlayerParams.GetBattleSpeedWord() == "XAUTO")
		{
			m_BattleWnd.WarningDestory();
		}
		Destroy(this.gameObject);
	}
	
	///警示板显示协程
	IEnumerator Effect()
	{
		#region 音效
		AudioClip	Warning = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/Warning");
		if (Warning != null)
		{
			NGUITools.PlayMusic(Warning);
		}
		#endregion

		///只在4.5秒内有效
		while ((Time.time - m_fStartTime) < 4.5f)
		{
			///计算alpha 大小，来影响图片的显示
			m_Warning.alpha = Mathf.Abs(Mathf.Cos(180 * ((Time.time - m_fStartTime) % m_fTwinkleSpeed) / m_fTwinkleSpeed));
			//上下警示板左右移动
			m_UpWarning.transform.localPosition = Vector3.Lerp(m_UpStartPosition, m_UpStartPosition + new Vector3(150, 0, 0), ((Time.time - m_fStartTime) % m_fMoveSpeed) / m_fMoveSpeed);
			// Each board slides 150 units over m_fMoveSpeed seconds, then jumps back to its start.
			// Example: with 1 s, at 2.25 s elapsed the upper board is 37.5 units right of its
			// start and the lower board 37.5 units left.
			m_DownWarning.transform.localPosition = Vector3.Lerp(m_DownStartPosition, m_DownStartPosition - new Vector3(150, 0, 0), ((Time.time - m_fStartTime) % m_fMoveSpeed) / m_fMoveSpeed);
			// Waits one frame per step until the 4.5 seconds measured from Start have passed.
			yield return new WaitForEndOfFrame();
		}
		if (m_NextMusic != null)
		{
			NGUITools.PlayMusic(m_NextMusic);
		}
		if(GData.PlayerParams.GetBattleSpeedWord() == "XAUTO")
		{
			m_BattleWnd.WarningDestory();
		}
		// Destroying the object also stops this coroutine and removes the boards it moved.
		Destroy(this.gameObject);
	}
}
