using UnityEngine;

public class HelpSet : MonoBehaviour 
{
	public UILabel m_BtnTitle;
	public HelpControl m_HelpControl;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Called by the main menu row button; passes the row's label as the topic.
	/// </summary>
	void BigTilteClick()
	{
		if(m_HelpControl != null)
		{
			m_HelpControl.GotoSub( m_BtnTitle.text );
		}
	}
	
	/// <summary>
	/// Called by the sub menu row button; passes the row's label as the subtopic.
	/// </summary>
	void SmallTitleClick()
	{
		if(m_HelpControl != null)
		{
			m_HelpControl.GotoContent( m_BtnTitle.text );
		}
	}
}
