/*
 * Holds the sprite and label slots of one chat bubble, filled by ChatWndControll.AddMessage.
 */
using UnityEngine;

public class ChatMessageControll : MonoBehaviour {

    public UISprite m_Background;
    public UISprite m_Head;
    public UILabel m_TimeName;
    public UILabel m_Content;
	// Use this for initialization
	void Start () {
	}
}
