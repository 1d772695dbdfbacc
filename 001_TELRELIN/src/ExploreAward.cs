/*
 * Shows a reward summary of up to eight entries, with adventurers first and items after them.
 * SetData fills the eight fixed adventurer slots from the adventurer array and creates an item row
 * under m_GetMessage2 for each item that follows. It then picks the title by whether any
 * adventurer was given and calls FixPosition. FixPosition reads the total stored in nCount, places
 * the slots and moves and resizes the background for that count. The fixed slots are reused on
 * every call, while item rows are rebuilt each time.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ExploreAward : MonoBehaviour
{
    /// <summary>
    /// Fixed slots read at indices 0 to 7 by SetData and FixPosition, so the array needs at least
    /// eight elements.
    /// </summary>
    public AdventurerForShow[] m_AdventurerForShow;
    public UILabel m_Title;
    public AdventurerForShow[] m_ItemForShow;
    public UILabel[] m_GetItemName;
    public GameObject m_GetItemBtn;
    public UILabel m_GetItemTitle;
    public UISprite m_GetItemBackground;
    public GameObject m_GetMessage1;
    public GameObject m_GetMessage2;
    List<GameObject> m_GetItemObject = new List<GameObject>();

    /// <summary>
    /// Number of adventurers plus items from the last SetData. FixPosition uses it to choose a
    /// layout; a value above eight matches no layout.
    /// </summary>
    int nCount;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only i from 0 to 7 is visited, so entries past the eighth are dropped. An index i below
    /// data.Length is adventurer i; from data.Length up to nCount it is item i - data.Length. With
    /// 3 adventurers and 2 items, i 0 to 2 fill slots, and i 3 and 4 create rows for items 0 and 1.
    /// </summary>
    public void SetData(M2C_DB_ADVENTURER_DATA[] data, DB_ITEM_DATA[] dbitemData)
    {
        nCount = data.Length + dbitemData.Length;
        // Old rows are destroyed before the new count is used, so a call with no items leaves no
        // rows.
        foreach (GameObject pOldItem in m_GetItemObject)
            Destroy(pOldItem);
        m_GetItemObject.Clear();
        for (int i = 0; i < 8; ++i)
        {
            // Every slot is hidden first, so slots at item positions and unused positions stay
            // hidden.
            m_AdventurerForShow[i].gameObject.SetActive(false);
            if (i >= data.Length && i < nCount)
            {
                _ITEMDATA_ Itemdata = _GAMEDATA_<uint, _ITEMDATA_>.GetData(dbitemData[i - data.Length].uProto);
                // An item whose proto is not in the table gets no row and no log entry, but it
                // still counts in nCount and so still affects the layout.
                if (Itemdata == null)
                    continue;
                // Item rows are new instances under m_GetMessage2. They are kept in
                // m_GetItemObject and are destroyed when SetData runs again.
                GameObject pItemPrefab = Instantiate(Resources.Load("THSGUIEx/VestigesWnd/ExploreGetItem")) as GameObject;
                // The row becomes a child of m_GetMessage2, so the localPosition set below is
                // relative to that object.
                pItemPrefab.transform.parent = m_GetMessage2.transform;
                // The row's offset depends on i, the entry's overall position, not on the item's
                // own index. Position 0 is the centre; odd i steps down and even i steps up, 120
                // at a time. So i 3 goes to -240, i 4 to 240, and i 7 is lowest at -480.
                switch (i)
                {
                    case 0:
                        pItemPrefab.transform.localPosition = new Vector3(0f, 0f, 0f);
                        break;
                    case 1:
                        pItemPrefab.transform.localPosition = new Vector3(0f, -120, 0f);
                        break;
                    case 2:
                        pItemPrefab.transform.localPosition = new Vector3(0f, 120, 0f);
                        break;
                    case 3:
                        pItemPrefab.transform.localPosition = new Vector3(0f, -240, 0f);
                        break;
                    case 4:
                        pItemPrefab.transform.localPosition = new Vector3(0f, 240, 0f);
                        break;
                    case 5:
                        pItemPrefab.transform.localPosition = new Vector3(0f, -360, 0f);
                        break;
                    case 6:
                        pItemPrefab.transform.localPosition = new Vector3(0f, 360, 0f);
                        break;
                    case 7:
                        pItemPrefab.transform.localPosition = new Vector3(0f, -480, 0f);
                        break;
                    default:
                        break;
                }
                m_GetItemObject.Add(pItemPrefab);
                ExploreGetItem pitem_prefab = pItemPrefab.GetComponent<ExploreGetItem>();
                // The row is filled from the item table record that was looked up, not from the
                // DB_ITEM_DATA entry itself.
                pitem_prefab.setData(Itemdata);
            }
            else if (i < data.Length)
            {
                // An adventurer entry reuses the fixed slot with the same index and shows it
                // again.
                m_AdventurerForShow[i].gameObject.SetActive(true);
                m_AdventurerForShow[i].setData(data[i]);
            }
            else
                continue;
        }
        // Uses title string 1324 when there is any adventurer, and 1616 when there are only items
        // or no entries.
        if (data.Length != 0)
            m_Title.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1324u).pString;
        else
            m_Title.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1616u).pString;
        // Must come after nCount is set, since FixPosition reads it.
        FixPosition();
    }

    /// <summary>
    /// Places all eight slots for nCount entries, keeping each slot's z, and sends unused slots to
    /// the origin. The count includes items, so 1 adventurer plus 1 item uses the two-entry layout
    /// and puts slot 0 at x -70.
    /// </summary>
    void FixPosition()
    {
        switch (nCount)
        {
            // One entry: every slot sits at the centre.
            case 1:
                m_AdventurerForShow[0].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                // Across all cases the background height is 120 per entry plus 120: 240 for one
                // entry, 1080 for eight. Its y is 0 for odd counts and -60 for even counts.
                m_GetItemBackground.transform.localPosition = new Vector3(0f, 0f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 240, 1f);

                break;
            case 2:
                // Two entries side by side at x -70 and 70.
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-70f, 0f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(70f, 0f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, -60f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 360f, 1f);
                break;
            case 3:
                // Three entries in one row, 120 apart.
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-120f, 0f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(120f, 0f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, 0f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 480, 1f);
                break;
            case 4:
                // Two columns at x -70 and 70 with rows at y 40 and -70. Slots 1 and 2 are on top;
                // slots 0 and 3 are below.
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-70f, -70f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(-70f, 40f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(70f, 40f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(70f, -70f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, -60f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 600, 1f);
                break;
            case 5:
                // Three on the top row (slots 1, 2 and 4 at x -120, 0, 120) and two below (slots 0
                // and 3 at x -70, 70).
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-70f, -70f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(-120f, 40f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(0f, 40f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(70f, -70f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(120f, 40f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, 0f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 720, 1f);
                break;
            case 6:
                // Three columns at x -120, 0, 120. Slots 1, 2 and 4 are on the top row; slots 0, 3
                // and 5 are below.
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-120f, -70f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(-120f, 40f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(0f, 40f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(0f, -70f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(120f, 40f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(120f, -70f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, -60f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 840, 1f);
                break;
            case 7:
                // Four on top (slots 1, 2, 4 and 6 at x -172, -58, 58, 172) and three below (slots
                // 0, 3 and 5 at x -120, 0, 120). Slot 7 stays at the origin.
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-120f, -70f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(-172f, 40f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(-58f, 40f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(0f, -70f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(58f, 40f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(120f, -70f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(172f, 40f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(0f, 0f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, 0f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 960, 1f);
                break;
            // With eight entries, the background is moved down 60 and its height is 1080.
            case 8:
                // Four columns at x -172, -58, 58, 172 in two rows. The top row holds slots 1, 2,
                // 4 and 7; the bottom row holds slots 0, 3, 5 and 6.
                m_AdventurerForShow[0].transform.localPosition = new Vector3(-172f, -70f, m_AdventurerForShow[0].transform.localPosition.z);
                m_AdventurerForShow[1].transform.localPosition = new Vector3(-172f, 40f, m_AdventurerForShow[1].transform.localPosition.z);
                m_AdventurerForShow[2].transform.localPosition = new Vector3(-58f, 40f, m_AdventurerForShow[2].transform.localPosition.z);
                m_AdventurerForShow[3].transform.localPosition = new Vector3(-58f, -70f, m_AdventurerForShow[3].transform.localPosition.z);
                m_AdventurerForShow[4].transform.localPosition = new Vector3(58f, 40f, m_AdventurerForShow[4].transform.localPosition.z);
                m_AdventurerForShow[5].transform.localPosition = new Vector3(58f, -70f, m_AdventurerForShow[5].transform.localPosition.z);
                m_AdventurerForShow[6].transform.localPosition = new Vector3(172f, -70f, m_AdventurerForShow[6].transform.localPosition.z);
                m_AdventurerForShow[7].transform.localPosition = new Vector3(172f, 40f, m_AdventurerForShow[7].transform.localPosition.z);

                m_GetItemBackground.transform.localPosition = new Vector3(0f, -60f, 1f);
                m_GetItemBackground.transform.localScale = new Vector3(491, 1080, 1f);
                break;
            // With zero entries or more than eight, the slots and background keep their current
            // positions and size.
            default:
                break;
        }
    }
}
