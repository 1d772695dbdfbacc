/*
 * Fills an adventurer card's labels and sprites once at start from the game data found for
 * m_AdventurerID, and hands clicks on the card to the selection controller. If no data exists for
 * the ID, the card is left as it is.
 */
using UnityEngine;
using TELRELIN.GameData;

public class SetAdventuerData : MonoBehaviour {

    public int m_AdventurerID;
    public UILabel m_AdventurerName;
    public UILabel m_Level;
    public UILabel m_Rank;
    public UILabel m_HP;
    public UILabel m_ATK;
    public UILabel m_WIS;
    public UISprite m_Photo;
    public UISprite m_Model;
    public UISpriteAnimation m_ModelAnime;
    public UISprite m_ATKType;
    public SelectAdventurerControll m_SelectAdventurerControll;

    void Start() {
        Init();
    }

   
    void Update() {

    }
    void Init() {
        _ADVENTURERDATA_ data = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData((uint)m_AdventurerID);

        if (data == null) return;


        // The same 1 and 6 are written as the level and rank labels below.
        _ATTRIBDATA_ info = data.GetAttr(1, 6);

        m_AdventurerName.text = data.pName;
        m_Level.text = "1";
        m_Rank.text = "6";
        m_HP.text = info.nMaxHP.ToString();
        m_ATK.text = info.nATK.ToString();
        m_WIS.text = info.nResume.ToString();
        m_ATKType.spriteName = "SmallIcon_" + data.cType;
        m_Photo.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
        // The head sprite comes from the adventurer's atlas, and MakePixelPerfect resizes it to
        // that sprite's own size.
        m_Photo.spriteName = data.pSprite + "head1";
        m_Photo.MakePixelPerfect();
        m_Model.atlas = GData.dataLoadManager.LoadObject(data.pAtlas).GetComponent<UIAtlas>();
        // The model's frames are picked by this name prefix, from the same atlas.
        m_ModelAnime.namePrefix = data.pSprite + "fight";

    }

    void OnClick() {

        // The parent object is passed, not this one.
        m_SelectAdventurerControll.SelectAdventurer((uint)m_AdventurerID, this.transform.parent.gameObject);
    }



}
