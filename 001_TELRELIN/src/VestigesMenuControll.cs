/*
 * Handles one degree entry in the menu: degree 39 posts a C2M_RequestTerritory packet to the
 * server, while any other degree opens that degree's map through m_VestigesWndControll.IntoMap.
 */
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
public class VestigesMenuControll : MonoBehaviour
{
	public UILabel m_DegreeName;

	public VestigesWndControll m_VestigesWndControll;

	public uint m_Degree;

	public UISprite m_MenuIcon;

	public void GoToMap()
	{
		if (m_Degree == 39u)
		{
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_RequestTerritory());
		}
		else
		{
			this.m_VestigesWndControll.IntoMap(this.m_Degree);
		}
	}
}
