/*
 * Fills one story entry from either a story record or a relationship record, showing the story
 * text, the adventurer's name and the adventurer's head photo from the headphoto atlas. SetData
 * and SetRelationshipData each stop at the first table lookup that misses, so labels filled before
 * the miss stay set and the rest keep whatever an earlier call showed. A click forwards the shown
 * story name to the window controller.
 */
using UnityEngine;

public class AdventurerStorySet : MonoBehaviour
{
    /** 头像显示,这是一个sprite,而不是UITexture，主要是由于头像资源是图集*/
    public UISprite m_HeadPhoto ;

    /** 冒险者名称*/
    public UILabel m_AdventurerName ;

    /** 故事名称*/
    public UILabel m_StoryName ;
    /** new 界面*/
    public GameObject m_New ;
    /** 管理脚本*/
    public StoryWndControll m_StoryWndControll ;

    /// <summary>
    /// While true, Click ignores the tap and does not reach the controller.
    /// </summary>
    private bool bLock = false ;

    #region MonoBehavior functions

    // Use this for initialization
    protected void Start()
    {
    }

    // Update is called once per frame
    protected void Update()
    {
    }

    #endregion


    /// <summary>
    /// 显示故事罗盘
    /// </summary>
    /// <param name="uStoryID">U story I.</param>
    public void SetData(uint uStoryID)
    {
        // If the story ID is missing, the method returns before touching any label.
        TELRELIN.GameData._STORYDATA_ storyData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STORYDATA_>.GetData(uStoryID) ;
        if (storyData == null)
        {
            return ;
        }
        m_StoryName.text = storyData.pName ;
        // Only the first entry of uFinterm1 is read as the adventurer ID. The story name is
        // already written, so a missing adventurer leaves the new story name beside the old
        // adventurer name and photo.
        TELRELIN.GameData._ADVENTURERDATA_ adventurerData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ADVENTURERDATA_>.GetData(storyData.uFinterm1[0]) ;
        if (adventurerData == null)
        {
            return ;
        }
        m_AdventurerName.text = adventurerData.pName ;
        // The atlas is assigned before spriteName because the sprite name is only looked up inside
        // the atlas set on the sprite.
        m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas>() ;
        m_HeadPhoto.spriteName = adventurerData.pSprite ;
    }

    /// <summary>
    /// 显示人物觉醒
    /// </summary>
    /// <param name="uRelationID">U relation I.</param>
    /// <param name="nIndex">N index.</param>
    public void SetRelationshipData(uint uRelationID,int nIndex)
    {
        TELRELIN.GameData._RELATIONSHIPDATA_ relationData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._RELATIONSHIPDATA_>.GetData(uRelationID);
        if (null == relationData)
        {
            return;
        }
        // nIndex indexes pRDescript and pRID in parallel, so both arrays need an entry at that
        // index.
        m_StoryName.text = relationData.pRDescript [nIndex];
        // The separators strip brackets, semicolons and whitespace. For example, "(1005;3)" gives
        // ["1005", "3"], and only the first token is used as the adventurer ID. Convert.ToUInt32
        // throws if that token is not a number.
        string[] adventurerDatail = relationData.pRID [nIndex].Split (new char[]{ ';',' ','(',')','\t','\n','\r'},System.StringSplitOptions.RemoveEmptyEntries);
        TELRELIN.GameData._ADVENTURERDATA_ adventurerData = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._ADVENTURERDATA_>.GetData (System.Convert.ToUInt32 (adventurerDatail [0]));
        if (null == adventurerData)
        {
            return;
        }
        m_AdventurerName.text = adventurerData.pName;
        m_HeadPhoto.atlas = GData.dataLoadManager.LoadObject ("Data/headphoto/headphoto").GetComponent<UIAtlas> ();
        m_HeadPhoto.spriteName = adventurerData.pSprite;
    }

    /// <summary>
    /// 点击
    /// </summary>
    void Click()
    {
        if (m_StoryWndControll != null&&!bLock) {
            // The controller receives the label's text, not an ID, so it gets whichever story name
            // or relation description was last shown.
            m_StoryWndControll.IntoSubStory (m_StoryName.text) ;
        }
    }
}
