/*
 * Handles the invite-code dialog. The title shows the player's invite id. One button posts the
 * typed code and another posts a flag change instead. On success, the server's invite reply posts
 * the same flag change, sets bit 1 of the local player flags and closes the dialog; on failure it
 * shows the server message and allows input again.
 */
using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;

using TELRELIN.Network.Protocols.GameClient.GameServer;

public class InviteCodeControl : MonoBehaviour
{
    public UILabel m_InputCode;
    public UILabel m_Title;

    /// <summary>
    /// Blocks further sends once a packet is posted. Fail and OnTimeout clear it, and Success
    /// destroys the dialog instead.
    /// </summary>
    bool m_bMenuLock;

    void Start()
    {
        m_Title.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)_STRING.InputInviteCode).pString, GData.PlayerParams.m_pInviteId);
    }

    void OnDestroy()
    {
        GData.g_NeedUnload = true;
    }

    void SendToServer()
    {
        if (m_bMenuLock)
        {
            return;
        }

        m_bMenuLock = true;

        C2M_SendInviteCode C2MSendInviteCode = new C2M_SendInviteCode();

        C2MSendInviteCode.pInvite = m_InputCode.text;

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(C2MSendInviteCode, this);
    }

    void NoSend()
    {
        if (m_bMenuLock)
        {
            return;
        }

        m_bMenuLock = true;

        C2M_ModifyFlag C2MModifyFlag = new C2M_ModifyFlag();

        C2MModifyFlag.add = (uint)_FLAGSTYPE.HIGHVIP;
        C2MModifyFlag.del = 0;

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(C2MModifyFlag, this);
    }

    public void Response(M2C_SendInviteCode protocol)
    {
        if (protocol.IsSuccess)
        {
            C2M_ModifyFlag C2MFlag = new C2M_ModifyFlag();
            C2MFlag.add = (uint)_FLAGSTYPE.HIGHVIP;
            C2MFlag.del = 0;

            // This packet is posted without this component as owner, unlike the requests above.
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(C2MFlag);

            // The local flag is updated right away, without waiting for a reply to that packet.
            GData.PlayerParams.m_uFlag |= 1;

            CommonAskWnd.CreateCommonAskWnd(
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)_STRING.InputSuccess).pString,
            protocol.pMsg, Success, Success);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData((uint)_STRING.InputFail).pString,
            protocol.pMsg, Fail, Fail);
        }
    }

    bool Success()
    {
        Destroy(this.gameObject);

        return true;
    }

    bool Fail()
    {
        m_bMenuLock = false;

        return true;
    }

    void OnTimeout()
    {
        m_bMenuLock = false;
    }
}
