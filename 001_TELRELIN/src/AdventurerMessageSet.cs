/*
 * Fills an NGUI panel for one adventurer from a server record. It looks up the static adventurer,
 * peculiarity and attribute tables, then writes out the name, stats, peculiarity, lock state and
 * up to three skill icons. When the item switch is on, it also shows equipped arms and armor and
 * adds their bonuses to the stats. The record is kept in a field so the private handlers can act
 * on it later, either by handing it to the adventurer list or by posting a lock packet.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Most references are public fields set in the Unity inspector; the model sprite and its animation
/// are read from m_MsgAdventurerModel on each SetData call.
/// </summary>
public class AdventurerMessageSet : MonoBehaviour {
    public UISprite m_MsgHeadPhoto;
    public UISprite m_MsgType;
    public UISprite m_MsgFrame;
    public UILabel m_MsgName;
    public UILabel m_MsgRank;
    public UILabel m_MsgFeeling;
    public UILabel m_MsgLevel;
    public UILabel m_MsgHP;
    public UILabel m_MsgATK;
    public UILabel m_MsgWIS;
    public UILabel m_MsgPecuiliarity;
    public UILabel m_MsgSkill1;
    public UILabel m_MsgSkill2;
    public UILabel m_MsgSkill3;
    public UISprite m_MsgPecuiliarityType;
    public UISprite m_MsgPecuiliarityWeek;
    public GameObject m_MsgAdventurerModel;

    /// <summary>
    /// Both are optional: if either is null, SetData leaves them alone; otherwise it shows exactly
    /// one of them.
    /// </summary>
    public GameObject m_MsgLock;
    public GameObject m_MsgOpen;

    public GameObject m_MsgBack;
    public GameObject m_MsgEquip;

    /// <summary>
    /// Index 0 shows the equipped arms and index 1 the equipped armor; an empty array skips the
    /// whole equipment section, leaving m_Equip, m_MsgEquip and m_MsgBack as they were.
    /// </summary>
    [SerializeField]
    public UISprite[] m_EquipIcon;
    public GameObject m_Equip;

    /// <summary>
    /// Slots 0 to 2 match the three skill entries in uSkills; an empty array means no skill icon is
    /// touched.
    /// </summary>
    [SerializeField]
    public UISprite[] m_MsgSkillIcon;

    private UISprite m_ModelSprite;
    private UISpriteAnimation m_ModelSpriteAnimation;

    /// <summary>
    /// When null, DetailOpen and EquipOpen do nothing and SetData never moves m_MsgBack.
    /// </summary>
    public AdventurerList m_AdventurerList;
    public ItemListControll m_ItemListControll;

    public GameObject m_MsgModel;
    /// <summary>
    /// Assigned only after both table lookups in SetData succeed, so a failed call keeps the
    /// previous record.
    /// </summary>
    private M2C_DB_ADVENTURER_DATA AdventurerData;

    public void SetData(M2C_DB_ADVENTURER_DATA data)
    {
        m_ModelSprite = m_MsgAdventurerModel.GetComponent<UISprite>();
        m_ModelSpriteAnimation = m_MsgAdventurerModel.GetComponent<UISpriteAnimation>();

        // An unknown adventurer or peculiarity ID returns early, leaving every widget showing the
        // previous adventurer.
        _ADVENTURERDATA_ adv = _ADVENTURERDATA_.GetData(data.uAdventurerID);

        if (adv == null)
        {
            return;
        }

        _PECULIARITYDATA_ pecu = _PECULIARITYDATA_.GetData(data.uPecuiliarity);

        if (pecu == null)
        {
            return;
        }

        // Base stats for this level and rank; the labels below show them first, and the equipment
        // section may overwrite them with boosted totals.
        _ATTRIBDATA_ attrib = adv.GetAttr(data.cLevel, data.cRank);

        AdventurerData = data;

        GameObject obj = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto");
        m_MsgHeadPhoto.atlas = obj.GetComponent<UIAtlas>();
        m_MsgHeadPhoto.spriteName = adv.pSprite;

        m_MsgType.spriteName = "OutsideFrame_" + adv.cType;
        m_MsgFrame.spriteName = adv.GetFrameSpriteName(data.cRank);
        m_MsgName.text = adv.pName;
        m_MsgRank.text = data.cRank.ToString();
        m_MsgFeeling.text = data.uFeeling.ToString();
        m_MsgLevel.text = data.cLevel.ToString();
        m_MsgHP.text = attrib.nMaxHP.ToString();
        m_MsgATK.text = attrib.nATK.ToString();
        m_MsgWIS.text = attrib.nResume.ToString();

        // Server suffix: cWeek 3 on a JP or JP test server gives "PecuiliarityArri3_JP", on any
        // other server "PecuiliarityArri3".
        string spriteName=string.Empty;
        if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
        {
            spriteName = "_JP";
        }

        m_MsgPecuiliarityWeek.spriteName = "PecuiliarityArri" + pecu.cWeek.ToString()+spriteName;

        GameObject objModel = GData.dataLoadManager.LoadObject(adv.pAtlas);
        m_ModelSprite.atlas = objModel.GetComponent<UIAtlas>();

        // The animation plays the sprites in the loaded atlas whose names begin with the
        // adventurer's sprite name followed by "fight".
        m_ModelSpriteAnimation.namePrefix = adv.pSprite + "fight";

        // A peculiarity equal to the adventurer's own default one is wrapped in NGUI colour
        // markup, with [-] closing the colour.
        if (data.uPecuiliarity == adv.uPeculiarity)
        {
            m_MsgPecuiliarity.text = string.Format("[E4A61B]{0}[-]", pecu.pName);
        }
        else
        {
            m_MsgPecuiliarity.text = pecu.pName;
        }

        // Values 0 to 3 are cast to AtkType to build the icon name, so range 2 gives "SmallIcon_"
        // plus the name of AtkType value 2; 4 and above hide the icon.
        if (pecu.cRange < 4)
        {
            NGUITools.SetActive(m_MsgPecuiliarityType.gameObject, true);
            m_MsgPecuiliarityType.spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)pecu.cRange;
        }
        else
        {
            NGUITools.SetActive(m_MsgPecuiliarityType.gameObject, false);
        }

        if (m_MsgOpen != null && m_MsgLock != null)
        {
            // Bit test: only the LOCK bit of uFlag decides which object shows; with it set,
            // m_MsgLock is hidden and m_MsgOpen shown.
            if ((data.uFlag & (uint)DB_ADVENTURER_FLAG.LOCK) == (uint)DB_ADVENTURER_FLAG.LOCK)
            {
                NGUITools.SetActive(m_MsgLock, false);
                NGUITools.SetActive(m_MsgOpen, true);
            }
            else
            {
                NGUITools.SetActive(m_MsgLock, true);
                NGUITools.SetActive(m_MsgOpen, false);
            }
        }

        // The three skill slots are handled alike: a missing magic entry clears the name label and
        // hides that slot's icon.
        _MAGICDATA_ mg1 = _MAGICDATA_.GetData(data.uSkills[0]);
      
        if (mg1 != null)
        {
            m_MsgSkill1.text = mg1.pName;

            if (m_MsgSkillIcon.Length > 0 && m_MsgSkillIcon[0] != null)
            {
                m_MsgSkillIcon[0].gameObject.SetActive(true);
                m_MsgSkillIcon[0].atlas = GData.dataLoadManager.LoadObject(mg1.pAtlas).GetComponent<UIAtlas>();
                m_MsgSkillIcon[0].spriteName = mg1.pSprite;
                // The icon tint comes from the skill's colour code through PlayerParams.
                m_MsgSkillIcon[0].color = GData.PlayerParams.GetSkillIconColor(mg1.cColor);
            }
        }
        else
        {
            m_MsgSkill1.text = string.Empty;

            if (m_MsgSkillIcon.Length > 0 && m_MsgSkillIcon[0] != null)
            {
                m_MsgSkillIcon[0].gameObject.SetActive(false);
            }
        }

        mg1 = _MAGICDATA_.GetData(data.uSkills[1]);
        if (mg1 != null)
        {
            m_MsgSkill2.text = mg1.pName;

            if (m_MsgSkillIcon.Length > 0 && m_MsgSkillIcon[1] != null)
            {
                m_MsgSkillIcon[1].gameObject.SetActive(true);
                m_MsgSkillIcon[1].atlas = GData.dataLoadManager.LoadObject(mg1.pAtlas).GetComponent<UIAtlas>();
                m_MsgSkillIcon[1].spriteName = mg1.pSprite;
                m_MsgSkillIcon[1].color = GData.PlayerParams.GetSkillIconColor(mg1.cColor);
            }
        }
        else
        {
            m_MsgSkill2.text = string.Empty;

            if (m_MsgSkillIcon.Length > 0 && m_MsgSkillIcon[1] != null)
            {
                m_MsgSkillIcon[1].gameObject.SetActive(false);
            }
        }

        mg1 = _MAGICDATA_.GetData(data.uSkills[2]);
        if (mg1 != null)
        {
            m_MsgSkill3.text = mg1.pName;

            if (m_MsgSkillIcon.Length > 0 && m_MsgSkillIcon[2] != null)
            {
                m_MsgSkillIcon[2].gameObject.SetActive(true);
                m_MsgSkillIcon[2].atlas = GData.dataLoadManager.LoadObject(mg1.pAtlas).GetComponent<UIAtlas>();
                m_MsgSkillIcon[2].spriteName = mg1.pSprite;
                m_MsgSkillIcon[2].color = GData.PlayerParams.GetSkillIconColor(mg1.cColor);
            }
        }
        else
        {
            m_MsgSkill3.text = string.Empty;

            if (m_MsgSkillIcon.Length > 0 && m_MsgSkillIcon[2] != null)
            {
                m_MsgSkillIcon[2].gameObject.SetActive(false);
            }
        }


        if (m_EquipIcon.Length > 0)
        {
            // A zero switch hides both equipment objects and moves m_MsgBack to (175, 0, 0) when a
            // list is set.
            if (GData.g_cItemSwitch != 0)
            {
                m_Equip.SetActive(true);
                _ITEMDATA_ it;
                // Takes the first inventory item of type ARMS whose lAdventurer matches this
                // adventurer's unique ID; the armor lookup below works the same way.
                DB_ITEM_DATA itemdata = GData.PlayerParams.m_Items.Find(r => r.lAdventurer == data.lUniqueID && r.cType == (int)_GAMEDATA_.ItemType.ARMS);
                int nHP = 0;
                int nAtk = 0;
                int nResume = 0;
                if (itemdata != null)
                {
                    it = _ITEMDATA_.GetData(itemdata.uProto);
                    m_EquipIcon[0].atlas = GData.dataLoadManager.LoadObject(it.pAtlas).GetComponent<UIAtlas>();
                    m_EquipIcon[0].spriteName = it.pSprite;

                    nHP += itemdata.nHP;
                    nAtk += itemdata.nAtk;
                    nResume += itemdata.nResume;
                }
                else
                {
                    // An empty slot shows a placeholder sprite from a fixed atlas and adds no
                    // bonus.
                    m_EquipIcon[0].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
                    m_EquipIcon[0].spriteName = "SpaceBtn_Click";
                }

                itemdata = GData.PlayerParams.m_Items.Find(r => r.lAdventurer == data.lUniqueID && r.cType == (int)_GAMEDATA_.ItemType.ARMOR);
                if (itemdata != null)
                {
                    it = _ITEMDATA_.GetData(itemdata.uProto);
                    m_EquipIcon[1].atlas = GData.dataLoadManager.LoadObject(it.pAtlas).GetComponent<UIAtlas>();
                    m_EquipIcon[1].spriteName = it.pSprite;

                    nHP += itemdata.nHP;
                    nAtk += itemdata.nAtk;
                    nResume += itemdata.nResume;
                }
                else
                {
                    m_EquipIcon[1].atlas = GData.dataLoadManager.LoadObject("THSGUIEx/Texture/atlas2").GetComponent<UIAtlas>();
                    m_EquipIcon[1].spriteName = "SpaceBtn_Click";
                }

                // Only a positive bonus total replaces a label: base HP 500 with arms +30 and
                // armor +20 shows "[B5E61D]550[-]", while a total of 0 or less keeps the plain
                // base value.
                if (nHP > 0)
                {
                    m_MsgHP.text = "[B5E61D]" + (attrib.nMaxHP + nHP).ToString() + "[-]";
                }

                if (nAtk > 0)
                {
                    m_MsgATK.text = "[B5E61D]" + (attrib.nATK + nAtk).ToString() + "[-]";
                }

                if (nResume > 0)
                {
                    m_MsgWIS.text = "[B5E61D]" + (attrib.nResume + nResume).ToString() + "[-]";
                }

                if (m_AdventurerList!=null)
                {
                    // With equipment shown, the back object is moved to (0, -85, 0), but only when
                    // a list is set.
                    m_MsgBack.transform.localPosition = new Vector3(0, -85, 0); 
                }
                m_MsgEquip.SetActive(true);
                
            }
            else
            {
                m_Equip.SetActive(false);
                m_MsgEquip.SetActive(false);

                if (m_AdventurerList != null)
                {
                    m_MsgBack.transform.localPosition = new Vector3(175, 0, 0); 
                }


            }
        }
    }

    /// <summary>
    /// Hands the stored record to the list's detail view; does nothing when no list is set.
    /// </summary>
    private void DetailOpen()
    {
        if (m_AdventurerList != null)
        {
            m_AdventurerList.DetailOpen(AdventurerData);
        }
    }

    /// <summary>
    /// Same pattern as DetailOpen, but opens the list's equipment view.
    /// </summary>
    private void EquipOpen()
    {
        if (m_AdventurerList!=null)
        {
            m_AdventurerList.EquipOpen(AdventurerData);
        }
    }

    /// <summary>
    /// Returns the record from the last SetData call that passed both lookups, or null if none has.
    /// </summary>
    public M2C_DB_ADVENTURER_DATA GetAdventurerData()
    {
        return AdventurerData;
    }

    /// <summary>
    /// Posts a lock request for the stored adventurer's unique ID; the lock widgets change only
    /// when SetData runs again with the updated flag.
    /// </summary>
    private void LockAdventurer()
    {
        C2M_LockAdventurer pk = new C2M_LockAdventurer();
        pk.lUniqueID = AdventurerData.lUniqueID;
        pk.bIsLock = true;

        NetworkTask.PostPacket(pk);
    }

    /// <summary>
    /// Same packet as LockAdventurer with bIsLock false, asking the server to clear the lock.
    /// </summary>
    private void UnlockAdventurer()
    {
        C2M_LockAdventurer pk = new C2M_LockAdventurer();
        pk.lUniqueID = AdventurerData.lUniqueID;
        pk.bIsLock = false;

        NetworkTask.PostPacket(pk);
    }
}
