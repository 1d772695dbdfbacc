/*
 * Loads a story entry by ID, keeping its ID, title and dialog group, and on BtnClick asks the
 * story window to play that dialog group.
 */
using UnityEngine;

public class StoryBtnControll : MonoBehaviour {

	public UILabel m_Title;
	public UnityEngine.GameObject m_New;

	public uint m_uDialogGroup;

	public StoryWndControll m_StoryWndControll;

	private uint m_uStoryID;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(uint uStoryID)
	{
		TELRELIN.GameData._STORYDATA_ Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STORYDATA_>.GetData(uStoryID);
		if(Data != null)
		{
			m_uStoryID = uStoryID;
			m_Title.text = Data.pTitle;
			m_uDialogGroup = Data.uDialog;
		}
	}

	void BtnClick()
	{
		// Zero in either value means no usable story, as before SetData has found an entry.
		if(m_uDialogGroup != 0 && m_uStoryID != 0)
		{
			m_StoryWndControll.StoryDialog(m_uDialogGroup, m_uStoryID);
		}
	}
}
