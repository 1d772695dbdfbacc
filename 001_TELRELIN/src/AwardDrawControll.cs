/*
 * Drives the post-battle reward screen: StartOpen snapshots the player's level and experience,
 * fills the reward labels and rebuilds the drop card grid, then staggers coroutines that reveal
 * result panels one by one. Revealing panel 6 starts ExpRun, which animates the experience bar
 * frame by frame across level boundaries and then either shows the level-up panels or hands on to
 * AfterStartOpen for the drop and rare-card panels. skip jumps straight to the final state by
 * stopping every running coroutine. IsFriend, Invite and NoInvite end the screen through an invite
 * step or VestigesWndControll.CalculationOver, and the detail methods swap the result panels for
 * an adventurer or item view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AwardDrawControll : MonoBehaviour {
  /// <summary>
  /// Panels revealed by index: 0 to 6 by StartOpen and skip, 7 and 8 after a level-up, 9 to 12 by
  /// AfterStartOpen; index 12 is read, so the list needs at least 13 entries.
  /// </summary>
  public List<GameObject> m_ShowLits = new List<GameObject>();
  public UILabel m_Crystal;
  public UILabel m_Exp;
  public UILabel m_MapName;
  public UILabel m_PointName;
  public UILabel m_ExpNumber;
  public UILabel m_EnergyLimitUp;
  public UILabel m_FriendLimitUp;
  public UILabel m_LevelUp;
  public UILabel m_TerritoryScore;
  public UISprite m_ExpBar;
  /// <summary>
  /// Seconds between successive reveals; panel i of the first batch appears after m_fSetDelayTime *
  /// (i + 1).
  /// </summary>
  public float m_fSetDelayTime = 0.5f;
  /// <summary>
  /// Bar fraction added per frame by ExpRun; with a level span of 1000 and 0.01 that is 10
  /// experience per frame.
  /// </summary>
  public float m_fAddFill = 0.01f;
  public UISprite m_RareCardSprite;
  public UISpriteAnimation m_RareCard;
  public UIGrid m_CardGrid;
  /// <summary>
  /// IDs of dropped adventurers of rank 6 or more, shown one at a time by RareCardShow.
  /// </summary>
  private List<uint> m_RareCardList = new List<uint>();
  public SkillDetail m_SkillDetail;

  /// <summary>
  /// Bar fraction already filled when the animation starts; ExpRun resets it to 0 after each
  /// level-up.
  /// </summary>
  private float m_fStartFill;
  /// <summary>
  /// Full-length scale of the experience bar; a fill f is drawn by scaling x to StartScale.x * f.
  /// </summary>
  private Vector3 StartScale;
  private bool m_bIsLevelUp = false;
  /// <summary>
  /// Set once the screen reaches its final state, by skip or at the end of ExpRun, so a later skip
  /// does nothing.
  /// </summary>
  private bool m_bIsSkip = false;

  /// <summary>
  /// Blocks repeated Invite calls for one second after a request is posted.
  /// </summary>
  private bool m_Lock = false;

  /// <summary>
  /// Snapshot taken in StartOpen; ExpRun advances the Old fields as it crosses each level boundary,
  /// while m_cStartLevel keeps the starting level for the level-up text and skip adds the gained
  /// experience to m_lStartExp.
  /// </summary>
  private byte m_cStartLevel = 1;
  private byte m_cOldLevel;
  private long m_lStartExp;
  private long m_lOldExp;
  /// <summary>
  /// Experience at which the animated level ends and begins; their difference is the bar's full
  /// span.
  /// </summary>
  private long m_lOldHigh = 0;
  private long m_lOldLow = 0;
  private long m_lOldExpDelta = 0;

  private AudioClip m_clip = null;
  /// <summary>
  /// Index into m_RareCardList of the rare card currently shown.
  /// </summary>
  private int m_nShowCount = 0;

  public VestigesWndControll m_VestigesWndControll;
  public InviteSet m_InviteSet;
  /// <summary>
  /// ID checked against the stranger list in IsFriend and sent as the invitee in Invite.
  /// </summary>
  public string m_pMate = string.Empty;
  /// <summary>
  /// Team index 0 to 4 whose two members gain feeling in IsFriend; any other value skips that step.
  /// </summary>
  public int m_nTeam = -1;

  /// <summary>
  /// Battle result stored by StartOpen; skip, AfterStartOpen, ExpRun, IsFriend and NoInvite read
  /// it, so StartOpen must run before any of them.
  /// </summary>
  private M2C_BattleResult PlayerData = null;

  public GameObject m_Detail;
  public GameObject m_DetailPhotoObj;
  public GameObject m_DetailModolObj;
  public UILabel m_DetailName;
  public UILabel m_DetaiLevel;
  public UILabel m_DetailLevel2;
  public UILabel m_DetailHP;
  public UILabel m_DetailATK;
  public UILabel m_DetailWIS;
  public UILabel m_DetailRank;
  public UILabel m_DetailFeeling;
  public UILabel m_DetailPecuiliarity;
  public UILabel m_DetailPecuiliarityExplain;
  public UILabel m_DetailSkill1;
  public UILabel m_DetailSkill1Explain;
  public UILabel m_DetailNarrate;
  public UISprite m_DetailPhoto;
  public UISprite m_DetailType;
  public UISprite m_DetailPecuiliarityType;
  public UISprite m_DetailPecuiliarityWeek;
  public UISprite m_DetailModel;
  public UISpriteAnimation m_DetailModelSpriteAnimation;

  public bool m_bIsMyTerritory = false;
  public int m_nTerritoryScore = 0;

  public bool m_bIsPVP = false;
  public int m_nPVPScore = 0;

  public UISprite m_LevelUpSprite;

  // Use this for initialization
  void Awake() {
    // Captured before StartOpen shrinks the bar, so it stays the full-length reference.
    StartScale = m_ExpBar.gameObject.transform.localScale;
  }

  void Start() {
    
  }
	
	// Update is called once per frame
	void Update () {
    // Escape closes the adventurer detail view only while it is open.
    if (Input.GetKeyDown(KeyCode.Escape) && m_Detail.activeSelf) DetailClose();
  }

  public void StartOpen(M2C_BattleResult data) {
    PlayerData = data;
    m_bIsSkip = false;
    m_bIsLevelUp = false;
    // Snapshot before the battle exp is applied; e.g. exp 150 in a level spanning 100 to 300 gives
    // a delta of 200 and a start fill of 0.25.
    m_cStartLevel = GData.PlayerParams.m_cLevel;
    m_cOldLevel = GData.PlayerParams.m_cLevel;
    m_lStartExp = GData.PlayerParams.m_lExp;
    m_lOldExp = GData.PlayerParams.m_lExp;
    m_lOldHigh = GData.PlayerParams.m_lExpHigherBoundary;
    m_lOldLow = GData.PlayerParams.m_lExpLowerBoundary;
    m_lOldExpDelta = m_lOldHigh - m_lOldLow;
    m_fStartFill = (float)(m_lOldExp - m_lOldLow) / (float)m_lOldExpDelta;
    // Experience below the lower boundary would give a negative fill; it is clamped to an empty
    // bar.
    if (m_fStartFill <= 0) m_fStartFill = 0;
    m_ExpBar.gameObject.transform.localScale = new Vector3(StartScale.x * m_fStartFill, StartScale.y, StartScale.z);
    m_Exp.text = data.exp.ToString();

    // Territory score shows only when non-zero and earned outside the player's own territory.
    if (m_nTerritoryScore != 0 && !m_bIsMyTerritory) {
      m_TerritoryScore.gameObject.SetActive(true);
      m_TerritoryScore.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1257).pString, m_nTerritoryScore);
    } else m_TerritoryScore.gameObject.SetActive(false);

    // Runs after the territory branch and shares its label, so in PVP this branch decides whether
    // the label shows; outside PVP it leaves the label as the territory branch set it.
    if (m_nPVPScore != 0 && m_bIsPVP) {
      m_TerritoryScore.gameObject.SetActive(true);
      // In PVP with a score the crystal amount moves into this label and the crystal counter reads
      // 0; skip applies the same rule.
      m_TerritoryScore.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1525).pString, data.crystal);
      m_Crystal.text = "0";
    } else {
      if (m_bIsPVP) m_TerritoryScore.gameObject.SetActive(false);
      m_Crystal.text = data.crystal.ToString();
    }

    // Destroy takes effect only after the current frame, so the children are also detached at
    // once, leaving the grid empty for Reposition to lay out just the new cards.
    for (int i = 0; i < m_CardGrid.transform.childCount; i++) {
      Destroy(m_CardGrid.transform.GetChild(i).gameObject);
    }
    m_CardGrid.transform.DetachChildren();
    m_RareCardList.Clear();

    m_clip = null;
    // The drop sound is loaded only when there are drops and is played by Open when panel 10
    // appears.
    if (PlayerData.uDropAdventurers.Length > 0) {
      m_clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
    }
    int num = 0;
    // Each slot reads the same index from uDropItems and cDropRanks, so those arrays must be at
    // least as long as uDropAdventurers.
    for (int i = 0; i < PlayerData.uDropAdventurers.Length; i++) {
      // A slot is an adventurer only with an adventurer ID and no item ID; anything else becomes
      // an item card on the same prefab.
      if (data.uDropAdventurers[i] != 0 && data.uDropItems[i] == 0) {
        GameObject adventure = Instantiate(Resources.Load("THSGUIEx/BattleWnd/AdventurerCard")) as GameObject;
        adventure.transform.parent = m_CardGrid.transform;
        AdventurerSet adventurerSet = adventure.GetComponent<AdventurerSet>();
        M2C_DB_ADVENTURER_DATA adventurer = new M2C_DB_ADVENTURER_DATA();
        adventurer.uAdventurerID = data.uDropAdventurers[i];
        adventurer.cRank = data.cDropRanks[i];
        // uPec has one entry per adventurer slot and uses its own counter: adventurers in slots 0
        // and 2 read uPec[0] and uPec[1].
        adventurer.uPecuiliarity = data.uPec[num++];
        adventurer.cLevel = 1;
        // Rank 6 and above queues the adventurer for the rare-card show. The list is cleared
        // earlier in each open.
        if (data.cDropRanks[i] >= 6) {
          m_RareCardList.Add(adventurer.uAdventurerID);
        }
        adventurerSet.SetData(adventurer);
        adventurerSet.m_AwardDrawControll = this;
      } else {
        GameObject item = Instantiate(Resources.Load("THSGUIEx/BattleWnd/AdventurerCard")) as GameObject;
        item.transform.parent = m_CardGrid.transform;
        AdventurerSet itemSet = item.GetComponent<AdventurerSet>();
        DB_ITEM_DATA itemData = new DB_ITEM_DATA();
        itemData.uProto = data.uDropItems[i];
        itemSet.setItemData(itemData);
        itemSet.m_AwardDrawControll = this;
      }
      
    }
    // Reposition runs once, after every card is parented to the grid.
    m_CardGrid.Reposition();
    // With the default 0.5 s delay panels 0 to 6 appear at 0.5, 1.0 … 3.5 s; panel 6 starts the
    // experience animation.
    for (int i = 0; i < 7; i++) {
      StartCoroutine(Open(m_ShowLits[i], m_fSetDelayTime * (i + 1)));
    }
  }

  void skip()
  {
    if (!m_bIsSkip)
    {
      m_bIsSkip = true;
      // Stops the pending reveals, ExpRun and any UnLock wait so they cannot overwrite the final
      // state set below.
      StopAllCoroutines();
      m_Exp.text = PlayerData.exp.ToString();
      if (m_nPVPScore != 0 && m_bIsPVP) {
        m_Crystal.text = "0";
      } else m_Crystal.text = PlayerData.crystal.ToString();
      // The final level comes from the total experience rather than by stepping: e.g. 250 plus 100
      // gained is 350; if the table puts that level between 300 and 600, the bar shows 50/300, one
      // sixth full.
      m_lStartExp += PlayerData.exp;
      byte level = _EXPDATA_.g_PlayerExp.FindLevel(m_lStartExp);
      long high = _EXPDATA_.g_PlayerExp.GetExp((byte)(level + 1));
      long low = _EXPDATA_.g_PlayerExp.GetExp(level);
      long delta = high - low;
      long now = m_lStartExp - low;
      m_ExpBar.gameObject.transform.localScale = new Vector3(StartScale.x * ((float)now / (float)delta), StartScale.y, StartScale.z);
      m_ExpNumber.text = string.Format("{0}/{1}", now.ToString(), delta.ToString());
      for (int i = 0; i < 7; i++)
      {
        m_ShowLits[i].SetActive(true);
      }
      // On a level-up the two level-up panels are shown and AfterStartOpen, which hides them
      // again, is not called here; otherwise the later panels start at once.
      if (level > m_cStartLevel)
      {
        m_EnergyLimitUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(148).pString, _EXPDATA_.g_EnergyLimit.GetExp(m_cStartLevel), _EXPDATA_.g_EnergyLimit.GetExp(level));
        m_FriendLimitUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(149).pString, _EXPDATA_.g_FriendLimit.GetExp(m_cStartLevel), _EXPDATA_.g_FriendLimit.GetExp(level));
        m_LevelUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(150).pString, m_cStartLevel, level);
        m_ShowLits[7].SetActive(true);
        m_ShowLits[8].SetActive(true);
      }
      else AfterStartOpen();
    }
  }

  void AfterStartOpen() {
    NGUITools.SetActive(m_ShowLits[7], false);
    NGUITools.SetActive(m_ShowLits[8], false);
    // Preloads the first rare adventurer's atlas and animation so panel 11 opens on it; an ID
    // without data leaves the previous sprite.
    m_nShowCount = 0;
    if (m_RareCardList.Count != 0) {
      _ADVENTURERDATA_ AdventurersData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_RareCardList[m_nShowCount]);
      if (AdventurersData != null) {
        m_RareCardSprite.atlas = GData.dataLoadManager.LoadObject(AdventurersData.pAtlas).GetComponent<UIAtlas>();
        m_RareCard.namePrefix = AdventurersData.pSprite + "fight";
      }
    }

    // Panels 9 and 10 appear after one and two delays; the third slot is panel 11, with the rare
    // sound played at once, when there are rare cards, or panel 12 otherwise. Without drops only
    // panel 12 is shown.
    if (PlayerData.uDropAdventurers.Length > 0)
    {
      for (int i = 0; i < 3; i++)
      {
        if (i < 2)
        {
          StartCoroutine(Open(m_ShowLits[i + 0 + 9], m_fSetDelayTime * (i + 1)));
        }
        else if (m_RareCardList.Count != 0)
        {
          AudioClip RareClip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/Rare");
          if (RareClip != null)
          {
            NGUITools.PlaySound(RareClip);
          }
          StartCoroutine(Open(m_ShowLits[i + 0 + 9], m_fSetDelayTime * (i + 1)));
        }
        else
        {
          StartCoroutine(Open(m_ShowLits[i + 1 + 9], m_fSetDelayTime * (i + 1)));
        }
      }
    }
    else
    {
      StartCoroutine(Open(m_ShowLits[12], m_fSetDelayTime));
    }
  }

  void RareCardShow()
  {
    // After the last rare card it hides the second-to-last panel and shows the last, which in a
    // 13-entry list are panels 11 and 12.
    m_nShowCount++;
    if (m_nShowCount < m_RareCardList.Count)
    {
      _ADVENTURERDATA_ AdventurersData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(m_RareCardList[m_nShowCount]);
      if (AdventurersData != null)
      {
        m_RareCardSprite.atlas = GData.dataLoadManager.LoadObject(AdventurersData.pAtlas).GetComponent<UIAtlas>();
        m_RareCard.namePrefix = AdventurersData.pSprite + "fight";
      }
    }
    else
    {
      NGUITools.SetActive(m_ShowLits[m_ShowLits.Count - 2], false);
      NGUITools.SetActive(m_ShowLits[m_ShowLits.Count - 1], true);
    }
  }

  void IsFriend()
  {
    // Hides every panel before the feeling, reputation and invite step.
    for (int i = 0; i < m_ShowLits.Count; i++) {
      NGUITools.SetActive(m_ShowLits[i], false);
    }
    // Team n covers slots 2n and 2n+1 of m_Team, e.g. team 2 is slots 4 and 5; each slot inside
    // the array whose adventurer is in the player's list gains one feeling.
    if (m_nTeam >= 0 && m_nTeam <= 4)
    {
      if (m_nTeam * 2 < GData.PlayerParams.m_Team.Length)
      {
        if (GData.PlayerParams.m_AdventurerList.ContainsKey(GData.PlayerParams.m_Team[m_nTeam * 2]))
            ++GData.PlayerParams.m_AdventurerList[GData.PlayerParams.m_Team[m_nTeam * 2]].uFeeling;
      }
      if (m_nTeam * 2 + 1 < GData.PlayerParams.m_Team.Length)
      {
        if (GData.PlayerParams.m_AdventurerList.ContainsKey(GData.PlayerParams.m_Team[m_nTeam * 2 + 1]))
            ++GData.PlayerParams.m_AdventurerList[GData.PlayerParams.m_Team[m_nTeam * 2 + 1]].uFeeling;
      }
    }

    // A stranger partner gives 5 reputation and opens the invite panel; anyone else gives 10 and
    // ends the screen through CalculationOver.
    if (GData.PlayerParams.m_Stranger.ContainsKey(m_pMate))
    {
      GData.PlayerParams.AddReputation(5);
      m_InviteSet.SetData(m_pMate);
      NGUITools.SetActive(m_InviteSet.gameObject, true);
    }
    else
    {
      GData.PlayerParams.AddReputation(10);
      m_VestigesWndControll.CalculationOver(PlayerData);
    }
  }

  void Invite() {
    // Calls within one second of the last posted packet are dropped; UnLock clears the lock.
    if (m_Lock) return;
    m_Lock = true;
    TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_AddFriendApply()
    {
      invite_id = GData.PlayerParams.m_pInviteId,
      invitee_id = m_pMate,
      invite_name = GData.PlayerParams.m_pName,
      invite_level = GData.PlayerParams.m_cLevel,
      invite_leader = GData.PlayerParams.m_lLeader
    });
    StartCoroutine(UnLock(1));
  }

  IEnumerator UnLock(float fDelayTime)
  {
    yield return new WaitForSeconds(fDelayTime);
    m_Lock = false;
  }

  public void NoInvite() {
    NGUITools.SetActive(m_InviteSet.gameObject, false);
    // The lock is cleared here without waiting for UnLock.
    m_Lock = false;
    m_VestigesWndControll.CalculationOver(PlayerData);
  }

  public void DetailOpen(M2C_DB_ADVENTURER_DATA data) {
    // Detail fields are filled first; panels 0 to 6, 9 and 10 are then hidden, and DetailClose
    // shows the same set again.
    SetData(data);
    m_ShowLits[0].SetActive(false);
    m_ShowLits[1].SetActive(false);
    m_ShowLits[2].SetActive(false);
    m_ShowLits[3].SetActive(false);
    m_ShowLits[4].SetActive(false);
    m_ShowLits[5].SetActive(false);
    m_ShowLits[6].SetActive(false);
    m_ShowLits[9].SetActive(false);
    m_ShowLits[10].SetActive(false);
    m_Detail.SetActive(true);
  }

  void DetailClose() {
    m_ShowLits[0].SetActive(true);
    m_ShowLits[1].SetActive(true);
    m_ShowLits[2].SetActive(true);
    m_ShowLits[3].SetActive(true);
    m_ShowLits[4].SetActive(true);
    m_ShowLits[5].SetActive(true);
    m_ShowLits[6].SetActive(true);
    m_ShowLits[9].SetActive(true);
    m_ShowLits[10].SetActive(true);
    m_Detail.SetActive(false);
  }

  public void ItemDetailOpen(DB_ITEM_DATA data) {
    // The item detail window is created as a child of this object with its buttons disabled.
    GameObject detail = Instantiate(Resources.Load("THSGUIEx/ItemWnd/ItemDetailWndTalkLayer")) as GameObject;
    ItemDetailWnd DetailSet = detail.GetComponent<ItemDetailWnd>();
    detail.transform.parent = transform;
    DetailSet.setData(data);
    DetailSet.setBtnActive(false);
  }

  /// <summary>
  /// Fills the adventurer detail view. It returns early, leaving the previous contents shown, when
  /// the data, adventurer entry or peculiarity entry is missing; peculiarity 0 needs no entry.
  /// </summary>
  private void SetData(M2C_DB_ADVENTURER_DATA data) {
    if (data == null) return;
    _ADVENTURERDATA_ AdventurersData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
    if (AdventurersData == null) return;
    _PECULIARITYDATA_ Peculiarity = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
    if (Peculiarity == null && data.uPecuiliarity != 0) return;
    // Stats come from the adventurer's level and rank.
    _ATTRIBDATA_ Attrib = AdventurersData.GetAttr(data.cLevel, data.cRank);
    m_DetailName.text = AdventurersData.pName;
    m_DetaiLevel.text = data.cLevel.ToString();
    m_DetailLevel2.text = data.cLevel.ToString();
    m_DetailHP.text = Attrib.nMaxHP.ToString();
    m_DetailATK.text = Attrib.nATK.ToString();
    m_DetailWIS.text = Attrib.nResume.ToString();
    m_DetailRank.text = data.cRank.ToString();
    m_DetailFeeling.text = data.uFeeling.ToString();
    m_DetailNarrate.text = AdventurersData.pNarrate;

    m_DetailType.spriteName = "SmallIcon_" + AdventurersData.cType;
    // These two races show the animated fight model; all other races show a static head portrait.
    if (AdventurersData.cRace == _GAMEDATA_.Race.CRE_PRIDOLULU ||
      AdventurersData.cRace == _GAMEDATA_.Race.CRE_NURSING)
    {
      m_DetailPhotoObj.SetActive(false);
      m_DetailModolObj.SetActive(true);
      m_DetailModel.atlas = GData.dataLoadManager.LoadObject(AdventurersData.pAtlas).GetComponent<UIAtlas>();
      m_DetailModelSpriteAnimation.namePrefix = AdventurersData.pSprite + "fight";
    }
    else
    {
      m_DetailPhotoObj.SetActive(true);
      m_DetailModolObj.SetActive(false);
      m_DetailPhoto.atlas = GData.dataLoadManager.LoadObject(AdventurersData.pAtlas).GetComponent<UIAtlas>();
      m_DetailPhoto.spriteName = AdventurersData.pSprite + "head1";
      m_DetailPhoto.MakePixelPerfect();
    }
    

    if (data.uPecuiliarity == 0) {
      m_DetailPecuiliarity.text = string.Empty;
      m_DetailPecuiliarityExplain.text = string.Empty;
      m_DetailPecuiliarityType.gameObject.SetActive(false);
      m_DetailPecuiliarityWeek.gameObject.SetActive(false);
    }
    else {
      m_DetailPecuiliarityType.gameObject.SetActive(true);
      m_DetailPecuiliarityWeek.gameObject.SetActive(true);
      // The adventurer's own peculiarity is tinted with NGUI colour markup; any other shows as
      // plain text.
      if (data.uPecuiliarity == AdventurersData.uPeculiarity)
        m_DetailPecuiliarity.text = string.Format("[E4A61B]{0}[-]", Peculiarity.pName);
      else
        m_DetailPecuiliarity.text = Peculiarity.pName;

      string NGUIType = string.Empty;
      // JP server types use sprite names with a _JP suffix.
      if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
      {
        NGUIType = "_JP";
      }

      m_DetailPecuiliarityExplain.text = Peculiarity.pDetail;
      m_DetailPecuiliarityWeek.spriteName = "PecuiliarityArri" + Peculiarity.cWeek.ToString() + NGUIType;
      // Ranges below 4 map to an attack-type icon; larger values hide the icon.
      if (Peculiarity.cRange < 4)
      {
        m_DetailPecuiliarityType.spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)Peculiarity.cRange;
      }
      else
      {
        m_DetailPecuiliarityType.gameObject.SetActive(false);
      }
    }

    _MAGICDATA_ Magic = _GAMEDATA_<uint, _MAGICDATA_>.GetData(AdventurersData.uSkill);
    // Without skill data the skill text is cleared and m_SkillDetail keeps whatever it held
    // before.
    if (Magic == null)
    {
      m_DetailSkill1.text = string.Empty;
      m_DetailSkill1Explain.text = string.Empty;
    }
    else
    {
      m_DetailSkill1.text = Magic.pName;
      m_DetailSkill1Explain.text = Magic.pComment;
      m_SkillDetail.SetData(Magic);
    }
  }

  void SkillDetailShow()
  {
    m_SkillDetail.gameObject.SetActive(true);
  }

  void SkillDetailClose()
  {
    m_SkillDetail.gameObject.SetActive(false);
  }

  IEnumerator Open(GameObject Obj, float fDelayTime) {
    yield return new WaitForSeconds(fDelayTime);
    NGUITools.SetActive(Obj, true);
    // Side effects depend on which panel is revealed: panel 6 starts the experience animation with
    // the battle exp, panel 10 plays the drop sound when loaded, panels 2 and 4 play the award
    // sound.
    if (Obj == m_ShowLits[6]) StartCoroutine(ExpRun(PlayerData.exp));
    if (Obj == m_ShowLits[10] && m_clip != null)
    {
      NGUITools.PlaySound(m_clip);
    }
    if (Obj == m_ShowLits[2] || Obj == m_ShowLits[4])
    {
      AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/AwardGet");
      if (clip != null)
      {
        NGUITools.PlaySound(clip);
      }
    }
  }

  IEnumerator ExpRun(uint uExp) {
    // uNowAddExp and fNowFill track experience and bar fraction added within the current level;
    // bIsUpdate marks a pending level-up and bIsLast the final partial step.
    uint uNowAddExp = 0;
    bool bIsUpdate = false;
    bool bIsLast = false;
    float fNowFill = 0;
    m_bIsLevelUp = false;
    AudioClip clip = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/NumberJump");
    // Starting 0.2 s back makes the first frame play the tick sound; after that it plays at most
    // every 0.1 s.
    float fStartTime = Time.time - 0.2f;
    while (uNowAddExp <= uExp) {
      if (Time.time - fStartTime > 0.1f && clip != null)
      {
        NGUITools.PlaySound(clip);
        fStartTime = Time.time;
      }
      // Once the fill reaches 1 the bar is drawn full and the label shows span/span.
      if (m_fStartFill + fNowFill >= 1f) {
        m_ExpBar.gameObject.transform.localScale = StartScale;
        m_ExpNumber.text = string.Format("{0}/{1}", m_lOldExpDelta.ToString(), m_lOldExpDelta.ToString());
      } else {
        m_ExpBar.gameObject.transform.localScale = new Vector3(StartScale.x * (m_fStartFill + fNowFill), StartScale.y, StartScale.z);
        m_ExpNumber.text = string.Format("{0}/{1}", (m_lOldExp - m_lOldLow + System.Convert.ToInt64(uNowAddExp)).ToString(), m_lOldExpDelta.ToString());
      }
      // When the next step would reach the upper boundary, one frame jumps the count to the
      // boundary and the following frame moves to the next level, subtracts the experience used
      // and restarts the fill at 0.
      if (m_lOldExp + System.Convert.ToInt64(uNowAddExp) + System.Convert.ToInt64(m_lOldExpDelta * m_fAddFill) >= m_lOldHigh)
      {
        if (bIsUpdate) {
          ++m_cOldLevel;
          m_lOldExp = m_lOldHigh;
          m_lOldHigh = _EXPDATA_.g_PlayerExp.GetExp((byte)(m_cOldLevel + 1));
          m_lOldLow = _EXPDATA_.g_PlayerExp.GetExp(m_cOldLevel);
          m_lOldExpDelta = m_lOldHigh - m_lOldLow;
          uExp -= uNowAddExp;
          m_fStartFill = 0f;
          fNowFill = 0f;
          uNowAddExp = 0;
          bIsUpdate = false;
          m_bIsLevelUp = true;
        } else {
          uNowAddExp = (uint)(m_lOldHigh - m_lOldExp);
          bIsUpdate = true;
        }
      } else if (uNowAddExp + System.Math.Max(1u, System.Convert.ToUInt32(m_lOldExpDelta * m_fAddFill)) < uExp) {
        uNowAddExp += System.Math.Max(1u, System.Convert.ToUInt32(m_lOldExpDelta * m_fAddFill));
        fNowFill += m_fAddFill;
      } else if (!bIsLast) {
        fNowFill += System.Convert.ToSingle(System.Convert.ToSingle(uExp - uNowAddExp) / System.Convert.ToSingle(m_lOldExpDelta));
        uNowAddExp = uExp;
        bIsLast = true;
      } else uNowAddExp = uExp + 1;
      yield return new WaitForEndOfFrame();
    }
    // Marks the final state so skip is ignored from here on.
    m_bIsSkip = true;
    if (m_bIsLevelUp)
    {
      m_EnergyLimitUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(148).pString, _EXPDATA_.g_EnergyLimit.GetExp(m_cStartLevel), _EXPDATA_.g_EnergyLimit.GetExp(m_cOldLevel));
      m_FriendLimitUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(149).pString, _EXPDATA_.g_FriendLimit.GetExp(m_cStartLevel), _EXPDATA_.g_FriendLimit.GetExp(m_cOldLevel));
      m_LevelUp.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(150).pString, m_cStartLevel, m_cOldLevel);
      // Level-up panel 7 appears at once and panel 8 after one delay.
      for (int i = 0; i < 2; i++)
      {
        StartCoroutine(Open(m_ShowLits[i + 7], m_fSetDelayTime * i));
      }
    }
    else AfterStartOpen();
    m_bIsLevelUp = false;
  }
}
