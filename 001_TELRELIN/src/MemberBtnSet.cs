/*
 * Fills one guild member row with the member's name, level, title, rank text and portrait, and
 * when clicked passes that member to MyGuildControl.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MemberBtnSet : MonoBehaviour {

    public UILabel m_MemberName;
    public UILabel m_MemberLevel;
    public UILabel m_MemberTitle;
    public UILabel m_MemberPost;
    public UISprite m_MemberHead;

    public MyGuildControl m_MyGuildControl;

    M2C_DB_GUILDMEMBER_DATA member;

    public void SetData( M2C_DB_GUILDMEMBER_DATA data)
    {
        member = data;

        m_MemberName.text = member.pName;
        m_MemberLevel.text = "Lv." + member.cLevel.ToString();

        // An empty title shows a default string from the table.
        if (member.pTitle == string.Empty)
        {
            m_MemberTitle.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1053U).pString;
        }
        else
        {
            m_MemberTitle.text = member.pTitle;
        }

        // Rank text is picked by counting down from 73 by the member's cType; cType 1 gives string
        // 72 and cType 3 gives string 70.
        m_MemberPost.text = _GAMEDATA_<uint, _STRINGDATA_>.GetData((uint)(73 - member.cType)).pString;

        m_MemberHead.atlas = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto").GetComponent<UIAtlas>();

        _ADVENTURERDATA_ pData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(member.uPic);

        // If the portrait id has no adventurer entry, a fixed sprite name is used instead.
        if (pData != null)
        {
            m_MemberHead.spriteName = pData.pSprite;
        }
        else
        {
            m_MemberHead.spriteName = "155";
        }
    }

    void MemberClick()
    {
        m_MyGuildControl.ShowMemberMsg(member);
    }
}
