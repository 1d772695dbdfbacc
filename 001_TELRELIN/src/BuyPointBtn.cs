/*
 * Holds one purchase button's labels, coin icon and billing record.
 */
using UnityEngine;

public class BuyPointBtn : MonoBehaviour
{
	public UILabel m_Points;
	public UILabel m_Cashs;
	public TELRELIN.GameData._IABDATA_ m_IabData;
	public UISprite m_Coinicon;
}
