/*
 * Holds one exchange button's points and cash labels and its exchange data record.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ExchangeBtn : MonoBehaviour 
{
	public UILabel m_Points;
	public UILabel m_Cashs;
	public _EXCHANGEDATA_ m_ExchangeData;
}
