/*
 * Shows a story's name, read from the story table, on a title label; Click passes that label's
 * text to the story window to open a sub-story.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class MainStorySet : MonoBehaviour {

	public UILabel m_Title;
	public GameObject m_New;

	public StoryWndControll m_StoryWndControll;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(uint uStoryID)
	{
		_STORYDATA_ Data = _GAMEDATA_<uint, _STORYDATA_>.GetData(uStoryID);
		if(Data != null)
		{
			m_Title.text = Data.pName;
	
		}
	}

	void Click()
	{
		m_StoryWndControll.IntoSubStory(m_Title.text);
	}
}
