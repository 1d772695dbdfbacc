/*
 * Copies this entry's label text and connection data into the title controller, then opens its
 * server menu, doing nothing when no controller is assigned.
 */
using UnityEngine;
using TELRELIN.GameData;

public class ServerSet : MonoBehaviour {

    public UILabel m_ServerName;

    public TitleControll m_TitleControll;

    public _CONNECTION_ m_ConnectionData;

    void ServerSelect()
    {
        if (m_TitleControll != null)
        {
            m_TitleControll.m_ServerNow.text = m_ServerName.text;
            TitleControll.m_ConnectionData = m_ConnectionData;
            m_TitleControll.OpenServerMenu();
        }
    }

}
