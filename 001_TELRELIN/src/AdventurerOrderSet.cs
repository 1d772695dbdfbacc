/*
 * Lets the player drag an adventurer's order slot in the battle window to reorder the party while
 * no attack is running. Pressing records the slot's home position. Dragging swaps it with any
 * other slot whose world y lies within 55 units, moving that slot and the matching adventurer
 * figure and swapping entries in BattleWnd's parallel arrays m_AdventurerOrders and m_Adventurers.
 * Release puts the slot back on its latest home position.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdventurerOrderSet : MonoBehaviour
{
    public UISprite m_Icon;
	public UISprite m_Type;
	public UISprite m_Frame;
    public GameObject m_DeadMark;

    /// <summary>
    /// Home position, replaced by each swapped neighbour's old position so that release lands the
    /// slot in its new place.
    /// </summary>
    private Vector3 m_StartPos;
    BattleWnd m_BattleWnd;

    [HideInInspector]
    public M2C_DB_ADVENTURER_DATA m_DBAdventurerData;
    [HideInInspector]
    public _ADVENTURERDATA_ m_AdventurerData;
    [HideInInspector]
    public int m_nOrder;
    [HideInInspector]
    public int m_nInitOrder;

    public SkillOrderSet[] m_Skills = new SkillOrderSet[4];

    // Use this for initialization
    void Start()
    {
        m_BattleWnd = NGUITools.FindInParents<BattleWnd>(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnPress(bool isPressed)
    {
        if (m_BattleWnd.m_IsAttackRunning)
            return;

        if (isPressed)
        {
            m_StartPos = transform.localPosition;

            // Shifts only z by -5 while held; the home position recorded above keeps the original
            // z.
            transform.localPosition += new Vector3(0, 0, -5);
        }
    }

    void OnReleaseAdventurer()
    {
        transform.localPosition = m_StartPos;
    }

    void OnDrag(Vector2 delta)
    {
        if (m_BattleWnd.m_IsAttackRunning)
            return;

        // find my index
        int nMyIndex = 0;
        // Index of this slot in m_AdventurerOrders, which must match the index of its figure in
        // m_Adventurers for the swaps below.
        for (nMyIndex = 0; nMyIndex < m_BattleWnd.m_AdventurerOrders.Length; nMyIndex++)
        {
            if (m_BattleWnd.m_AdventurerOrders[nMyIndex] == this)
                break;
        }

        // not found
        if (nMyIndex >= m_BattleWnd.m_AdventurerOrders.Length)
            return;

        for (int i = 0; i < m_BattleWnd.m_AdventurerOrders.Length;i++ )
        {
            if (m_BattleWnd.m_AdventurerOrders[i] == this)
                continue;

            // World-space gap test: dragging this slot to y 300 past a neighbour at y 260 gives a
            // gap of 40, which triggers a swap.
            if (Mathf.Abs(transform.position.y - m_BattleWnd.m_AdventurerOrders[i].transform.position.y) < 55.0f)
            {
                // change position
                Vector3 vPos;
                vPos = m_BattleWnd.m_AdventurerOrders[i].transform.localPosition;
                m_BattleWnd.m_AdventurerOrders[i].transform.localPosition = m_StartPos;
                m_StartPos = vPos;

                // play sound
                AudioClip pSoundClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattlePlayerMove");
                if (pSoundClip != null)
                    NGUITools.PlaySound(pSoundClip);

                // change actor order
                vPos = m_BattleWnd.m_Adventurers[i].transform.localPosition;
                m_BattleWnd.m_Adventurers[i].transform.localPosition = m_BattleWnd.m_Adventurers[nMyIndex].transform.localPosition;
                m_BattleWnd.m_Adventurers[nMyIndex].transform.localPosition = vPos;

                // set array order
                m_BattleWnd.m_AdventurerOrders[nMyIndex] = m_BattleWnd.m_AdventurerOrders[i];
                m_BattleWnd.m_AdventurerOrders[i] = this;
                AdventurerControll pTemp = m_BattleWnd.m_Adventurers[nMyIndex];
                m_BattleWnd.m_Adventurers[nMyIndex] = m_BattleWnd.m_Adventurers[i];
                m_BattleWnd.m_Adventurers[i] = pTemp;
                // Keeps the index current so that a later swap in the same drag moves the right
                // figure.
                nMyIndex = i;
            }
        }
    }
}
