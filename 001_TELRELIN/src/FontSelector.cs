/*
 * Once at start, points a shared UIFont's replacement at the font matching GData.g_FontType, then
 * removes this component.
 */
using UnityEngine;

public class FontSelector : MonoBehaviour 
{
	public UIFont m_TW;
	public UIFont m_JP;
	public UIFont m_CN;

	public UIFont m_Font;

	// Use this for initialization
	void Start () 
	{
        if (GData.g_FontType == GData.FontType.TW)
        {
            m_Font.replacement = m_TW;
        }
        else if (GData.g_FontType == GData.FontType.JP)
        {
            m_Font.replacement = m_JP;
        }
        else if (GData.g_FontType == GData.FontType.CN)
        {
            m_Font.replacement = m_CN;
        }

        // Only this component is destroyed. The game object stays, and any FontType other than the
        // three checked leaves the replacement unchanged.
        Destroy(this);
	}
}
