/*
 * Animates a menu window in and out by sliding its title and menu items horizontally, then hands
 * off to the next window once it has left. Start runs Init (moves the title and menu offscreen)
 * and then StartOpen (returns the menu and starts one slide-in coroutine for the title and one for
 * each item). ChangeScene starts the exit: items slide out last-to-first, and when item 0
 * finishes, TitleLeave slides the title out, asks the parent's MainScreenControll to load the next
 * window, and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonWndControll : MonoBehaviour 
{
	public GameObject m_TitleObj;
	public GameObject m_MenuObj;

	public List<GameObject> m_MenuList = new List<GameObject>();

	/// <summary>
	/// Parent object. It must carry the MainScreenControll that TitleLeave calls.
	/// </summary>
	GameObject m_TSParent;

	/// <summary>
	/// Resting world position of the title, captured before Init moves it. Both title coroutines
	/// interpolate against it.
	/// </summary>
	Vector3 m_TitleStartPos;

	/// <summary>
	/// Delay in seconds between the starts of neighbouring item slides. With 0.05, item 3 starts
	/// 0.15 s after item 0.
	/// </summary>
	public float m_fMoveTimeDelta = 0.05f;
	/// <summary>
	/// Duration in seconds of each slide, despite the name.
	/// </summary>
	public float m_fMoveSpeed = 0.3f;

	bool m_bStartOpen;

	MainScreenControll m_MainScreenControll;

	// Use this for initialization
	void Start () 
	{
		Init();

		// The parent lookup comes after the animations start. It is only needed when TitleLeave
		// finishes.
		StartOpen();

		m_TSParent = gameObject.transform.parent.gameObject;
		m_MainScreenControll = m_TSParent.GetComponent<MainScreenControll>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// On the first frame, shift every item that is not already at x = -670 left by 670. Items
		// still waiting out their stagger delay then sit at the slide's start side instead of
		// showing in place.
		if (m_bStartOpen == false)
		{
			m_bStartOpen = true;

			foreach(var wndController in m_MenuList)
			{
				if (wndController.transform.localPosition.x != -670.0f)
				{
					wndController.transform.localPosition += new Vector3(-670.0f, 0.0f, 0.0f);
				}
			}
		}
	}

	public void ChangeScene(string NextWnd)
	{
		// With an empty m_MenuList, no MenuLeave runs, so TitleLeave never runs and the next
		// window is never loaded.
		EndLeave(NextWnd);
	}

	void Init()
	{
		m_TitleStartPos = m_TitleObj.transform.position;

		m_TitleObj.transform.position		+= new Vector3(-370.0f, 0.0f, 0.0f);
		m_MenuObj.transform.position		+= new Vector3(0.0f, -800.0f, 0.0f);
	}

	void StartOpen()
	{
		// The menu is put back at once. Only its items and the title slide.
		m_MenuObj.transform.position		+= new Vector3(0.0f, 800.0f, 0.0f);

		StartCoroutine(TitleOpen());

		for (int i = 0; i < m_MenuList.Count; ++i)
		{
			StartCoroutine(MenuOpen(i, m_fMoveTimeDelta * i));
		}
	}

	void EndLeave(string pNextWnd)
	{
		for (int i = m_MenuList.Count - 1; i >= 0; --i)
		{
			// The last item gets delay 0 and item 0 the longest. With 4 items and 0.05: item 3 at
			// 0, 2 at 0.05, 1 at 0.10, 0 at 0.15.
			StartCoroutine(MenuLeave(i, pNextWnd, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
		}
	}

	IEnumerator TitleOpen()
	{
		Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			// Fraction of m_fMoveSpeed elapsed, from 0 toward 1. With 0.3 s, at 0.15 s it is 0.5
			// and the title is 185 left of its start.
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis * (1.0f - fFactor);

			yield return new WaitForEndOfFrame();
		}

		// The loop exits before the fraction reaches 1, so snap to the exact end position.
		m_TitleObj.transform.position = m_TitleStartPos;

		yield break;
	}

	IEnumerator MenuOpen(int nIndex, float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
		// The target x is forced to 0 whatever the item's current x. The slide always ends at
		// local x = 0.
		Vector3 StartPos = new Vector3(0.0f, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * (1.0f - fFactor);
			yield return new WaitForEndOfFrame();
		}

		m_MenuList[nIndex].transform.localPosition = StartPos;

		yield break;
	}

	IEnumerator TitleLeave(string NextWnd)
	{
		Vector3 TitleMoveDis = new Vector3(-370.0f, 0.0f, 0.0f);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis * (fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_TitleObj.transform.position = m_TitleStartPos + TitleMoveDis;

		// Runs only after the title finishes, which in turn happens only after item 0 has left.
		m_MainScreenControll.LoadNextWnd(NextWnd);
			
		Destroy(gameObject);

		yield break;
	}

	IEnumerator MenuLeave(int nIndex, string pNextWnd, float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		Vector3 MovDis = new Vector3(-670.0f, 0.0f, 0.0f);
		Vector3 StartPos = new Vector3(0.0f, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * (fFactor);
			yield return new WaitForEndOfFrame();
		}

		m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;

		// Item 0 has the longest delay, so it is the last to finish. Its end triggers the title's
		// exit.
		if (nIndex == 0)
		{
			StartCoroutine(TitleLeave(pNextWnd));
		}

		yield break;
	}
}
