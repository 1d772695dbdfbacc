/*
 * Builds a grid of the distinct adventurers that the monsters and bosses of one map can drop, and
 * shows a detail panel for one adventurer on request. setData finds the map's vestige record and
 * its points. For type-40 maps it can narrow the points to a four-point window and swap in a boss
 * taken from matching activity data. It then collects each drop adventurer once and instantiates
 * one cell per adventurer under m_GridObj. Each cell gets a back-reference to this component, and
 * its release-triggered buttons are retargeted to this object. SelectClick fills the m_Need*
 * widgets, and CloseEffect hides them again three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class DropDataDetail : MonoBehaviour
{
    /// <summary>
    /// Parent of the cells that setData creates. Their local positions form the grid relative to
    /// this object.
    /// </summary>
    public GameObject m_GridObj;
    public UIPanel m_DropPanel;
    /// <summary>
    /// setData sets this to an empty string after its scan, and nothing else here writes it.
    /// </summary>
    public UILabel m_Context;
    /// <summary>
    /// The m_Need* widgets below make up the detail panel that SelectClick fills for one
    /// adventurer.
    /// </summary>
    public UISprite m_NeedHeadPhoto;
    public UISprite m_NeedType;
    public UILabel m_NeedName;
    public UISprite m_NeedRankSprite;
    public UILabel m_NeedRankText;
    public UISprite m_NeedFrame;
    /// <summary>
    /// Container of the detail panel. SelectClick reactivates it and CloseEffect deactivates it.
    /// </summary>
    public GameObject m_NeedMessage;

	// Use this for initialization
	void Start () 
    {

	}

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Builds the drop list for map uMapID. uActivityID is only read for maps whose vestige type is
    /// 40, and an id of 0 never matches. Earlier cells under m_GridObj are not removed, so each
    /// call adds to the grid.
    /// </summary>
    public void setData(uint uMapID,uint uActivityID)
    {
        _VESTIGESDATA_ Vestigesdata = _GAMEDATA_<uint, _VESTIGESDATA_>.GetData(uMapID);
        // An unknown map returns at once, with no log and no change to the grid.
        if (Vestigesdata == null)
        {
            return;
        }
        SortedList<uint, _POINTDATA_> l_vstPointData = _POINTDATA_.GetMapData(Vestigesdata.id);
        if (l_vstPointData == null)
        {
            Debug.LogError(string.Concat("PointData is null,Error Data is : ", uMapID));
            return;
        }
        int l_nCount = l_vstPointData.Values.Count;
        int l_startcount = 0;
        int l_startbosscount = 0;

        // For type-40 maps, a matching activity entry gives nParam[1] as the first point id of the
        // window. If its cType is 1, it also gives nParam[2] as a boss monster id. When several
        // entries match, the last one wins.
        if (Vestigesdata.uType == 40)
        {
            foreach(DB_ACTIVITY_DATA DBActivityData in GData.PlayerParams.m_AllActivityData)
            {
                if (uActivityID != 0 && DBActivityData.uID == uActivityID && DBActivityData.nParam[0] == uMapID)
                {
                    l_startcount = DBActivityData.nParam[1];
                    if (DBActivityData.cType == 1)
                    {
                        l_startbosscount = DBActivityData.nParam[2];
                    }
                }
            }
        }

        List<uint> l_advIDlist = new List<uint>();
        _MONSTERDATA_ MonsterData = null;
        _ADVENTURERDATA_ AdventurerData = null;


        for (int l_index = 0; l_index != l_nCount; l_index++)
        {
            // With a start id, only points whose id lies in [start, start+4) are kept; a start of
            // 5 keeps ids 5 to 8. A start of 0 keeps every point.
            if (l_startcount != 0 && (l_vstPointData.Values[l_index].id < l_startcount || l_vstPointData.Values[l_index].id >= l_startcount + 4))
            {
                continue;
            }
            uint[] l_uMonster = new uint[l_vstPointData.Values[l_index].uMonsters.Length];
            l_uMonster= l_vstPointData.Values[l_index].uMonsters;
            // Each regular monster adds its uDropAdventurer. Monsters or adventurers missing from
            // their tables are logged and skipped, and l_advIDlist keeps each adventurer id only
            // once.
            for (int l_count = 0; l_count != l_uMonster.Length; l_count++)
            {
                MonsterData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(l_uMonster[l_count]);
                if (MonsterData == null)
                {
                    Debug.LogError(string.Concat("MonsterData is null,Error Data is : ", l_uMonster[l_count]));
                    continue;
                }
                AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(MonsterData.uDropAdventurer);
                if (AdventurerData == null)
                {
                    Debug.LogError(string.Concat("AdventurerData is null,Error Data is : ", MonsterData.uDropAdventurer));
                    continue;
                }
                if (!l_advIDlist.Contains(AdventurerData.id))
                {
                    l_advIDlist.Add(AdventurerData.id);
                }

            }
            MonsterData = null;
            AdventurerData=null;

            uint l_uBoss = l_vstPointData.Values[l_index].uBoss;
            // The activity's boss id replaces the point's own boss on every kept point, but only
            // when a start id is also set.
            if (l_startcount !=0 && l_startbosscount !=0)
            {
                l_uBoss=(uint)l_startbosscount;
            }
            MonsterData = _GAMEDATA_<uint, _MONSTERDATA_>.GetData(l_uBoss);
            if (MonsterData == null)
            {
                Debug.LogError(string.Concat("MonsterData is null,Error Data is : ", l_vstPointData.Values[l_index].uBoss));
                continue;
            }
            AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(MonsterData.uDropAdventurer);
            if (AdventurerData == null)
            {
                Debug.LogError(string.Concat("AdventurerData is null,Error Data is : ", MonsterData.uDropAdventurer));
                continue;
            }
            if (!l_advIDlist.Contains(AdventurerData.id))
            {
                l_advIDlist.Add(AdventurerData.id);
            }

        }

        m_Context.text = string.Empty;
        int l_cout= l_advIDlist.Count;
        // The cell prefab is loaded once and then instantiated for each distinct adventurer.
        UnityEngine.Object cell = Resources.Load("THSGUIEx/AdventurerWnd/Adventurer");
        MonsterData = null;
        AdventurerData = null;
        for (int l_index = 0; l_index != l_cout; l_index++)
        {
            AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(l_advIDlist[l_index]);
            if (AdventurerData == null)
            {
                Debug.LogError(string.Concat("AdventurerData is null,Error Data is : ", l_advIDlist[l_index]));
                continue;
            }
            GameObject Gameobj = null;

            Gameobj = Instantiate(cell) as GameObject;
            Gameobj.transform.parent = m_GridObj.transform;
            AdventurerSet Adventurersert = Gameobj.GetComponent<AdventurerSet>();
            Adventurersert.SetData(AdventurerData.id, (byte)0);
            Adventurersert.m_DropDataDetail = this;
            // Four cells per row, 110 apart across and 105 lower for each new row, so index 5
            // lands at (110, -105). The index counts list entries, so an entry skipped above
            // leaves a gap in the grid.
            Gameobj.transform.localPosition = new Vector3((l_index % 4) * 110, (l_index / 4) * -105, -30);
            // Prefixing the list index gives each clone a distinct name.
            Gameobj.name = string.Concat(l_index.ToString(), Gameobj.name);

            UIButtonMessage[] buttonMessages = Gameobj.GetComponentsInChildren<UIButtonMessage>();
            for (int t = 0; t < buttonMessages.Length; t++)
            {
                // Only buttons triggered on release are pointed at this object; buttons with other
                // triggers keep their targets.
                if (buttonMessages[t].trigger == UIButtonMessage.Trigger.OnRelease)
                {
                    buttonMessages[t].target = this.gameObject;
                }              
            }
        }
    }

    /// <summary>
    /// Shows the detail panel for the adventurer in data. An id missing from the table returns and
    /// leaves the panel as it was.
    /// </summary>
    public void SelectClick(M2C_DB_ADVENTURER_DATA data)
    {
        _ADVENTURERDATA_ AdventurerData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
        if (AdventurerData == null)
        {
            return;
        }


        // Turning the panel off before on makes its components receive OnDisable and OnEnable
        // again, even when it was already showing.
        m_NeedMessage.SetActive(false);
        m_NeedMessage.SetActive(true);

        m_NeedName.text = AdventurerData.pName;
        GameObject photo = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto");
        m_NeedHeadPhoto.atlas = photo.GetComponent<UIAtlas>();
        m_NeedHeadPhoto.spriteName = AdventurerData.pSprite;

        // The type sprite name is this prefix followed by the string form of cType.
        m_NeedType.spriteName = "OutsideFrame_" + AdventurerData.cType;
        m_NeedRankText.text = data.cRank.ToString();
        GameObject adventureicon = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/01_TextureAltas/AdventurerScreen/AdventurerSmallUI");
        m_NeedRankSprite.atlas = adventureicon.GetComponent<UIAtlas>();
        m_NeedRankSprite.spriteName = AdventurerData.GetStarSpritName(data.cRank);

        // Types other than these three leave m_NeedFrame with its previous sprite.
        switch (AdventurerData.cType)
        {
            case _GAMEDATA_.AtkType.ADVENTURE_TYPE_MAGIC:
                m_NeedFrame.spriteName = "Frame_7_8";
                break;
            case _GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE:
                m_NeedFrame.spriteName = "Frame_5_6";
                break;
            case _GAMEDATA_.AtkType.ADVENTURE_TYPE_RANGER:
                m_NeedFrame.spriteName = "Frame_3_4";
                break;
        }
        // Starts the three-second timer that hides the panel again.
        StartCoroutine(CloseEffect());
    }

    public void SelectAdventurerDrag(Vector2 Delta)
    {
    }

    /// <summary>
    /// Not called within this class. Destroying this GameObject also destroys its children.
    /// </summary>
    void BlackMarkClick()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a time scale of zero keeps the panel open.
    /// </summary>
    IEnumerator CloseEffect()
    {
        yield return new WaitForSeconds(3);
        m_NeedMessage.SetActive(false);
    }
}
