/*
 * Shows or hides a top and bottom sprite bar once at start, based on the camera's aspect ratio.
 * For JP server types, or a local JP setting, both sprites first switch to the "Retina_Up2" and
 * "Retina_Down2" images from atlas9.
 */
using UnityEngine;

public class RetinaControl : MonoBehaviour {
    public GameObject m_Up;
    public GameObject m_Down;

	// Use this for initialization
	void Start () {
        // aspect is width divided by height. At 640×1136 it is about 0.563, so the bars show; at
        // 640×960 it is about 0.667, so they stay hidden.
        if (camera.aspect < 0.6f)
        {
            if ((GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS)
                || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
            {
                m_Up.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
                m_Up.GetComponent<UISprite>().spriteName = "Retina_Up2";

                m_Down.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
                m_Down.GetComponent<UISprite>().spriteName = "Retina_Down2";
            }

            m_Up.SetActive(true);
            m_Down.SetActive(true);
        }
        else
        {
            // The sprite swap also runs in this branch, even though the bars are then hidden.
            if ((GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS)
                || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
            {
                m_Up.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
                m_Up.GetComponent<UISprite>().spriteName = "Retina_Up2";

                m_Down.GetComponent<UISprite>().atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas9").GetComponent<UIAtlas>();
                m_Down.GetComponent<UISprite>().spriteName = "Retina_Down2";
            }

            m_Up.SetActive(false);
            m_Down.SetActive(false);
        }
	}
}
