/*
 * Fills and animates an adventurer detail panel that has a photo page and a model page placed side
 * by side. Awake records both pages' start positions and parks the model page 650 units to the
 * right. SetData then fills every label, sprite, skill slot and equipment icon from one adventurer
 * record, and it caches the skills and equipped items that the touch and click handlers later
 * read. A horizontal drag starts one of two coroutines that slide the pages across each other.
 * m_bIsChange is held true until that slide ends, so a second drag cannot start a second slide.
 * DetailClose puts both pages back to their starting layout.
 */
using UnityEngine;
using System.Collections;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdventurerDetail : MonoBehaviour 
{
	public GameObject m_PhotoPage			= null;
	public GameObject m_ModelPage			= null;
	public GameObject m_PhotoPageChangeBtn	= null;
	public GameObject m_ModelPageChangeBtn  = null;

	public GameObject m_AdventurerModel		= null;
	public GameObject m_Photo				= null;
	public GameObject m_PhotoModel			= null;

	public UILabel m_DetailName			  	= null;
	public UILabel m_DetaiLevel			  	= null;
	public UILabel m_DetailExpNumber	  	= null;
	public UILabel m_DetailLevel2		  	= null;
	public UILabel m_DetailHP			  	= null;
	public UILabel m_DetailATK			  	= null;
	public UILabel m_DetailWIS			  	= null;
	public UILabel m_DetailRank			  	= null;
	public UILabel m_DetailFeeling		  	= null;
	public UILabel m_DetailPecuiliarity   	= null;
	public UILabel m_DetailPecuiliarityExplain = null;
	public UILabel m_DetailSkill1		  	= null;
	public UILabel m_DetailSkill1Explain  	= null;
	public UILabel m_DetailSkill2			= null;
	public UILabel m_DetailSkill2Explain  	= null;
	public UILabel m_DetailSkill3			= null;
	public UILabel m_DetailSkill3Explain  	= null;
	public UILabel m_DetailStory		  	= null;
	public UISprite m_DetailPhoto		  	= null;
	public UISprite m_DetailType			= null;
	public UISprite m_DetailExpBar		  	= null;
	public UISprite m_DetailPecuiliarityType = null;
	public UISprite m_DetailPecuiliarityWeek = null;
	public UISprite m_PhotoPageModel		= null;
	public UISpriteAnimation m_PhotoPageModelAnimation = null;
	public SkillDetail m_SkillDetail		= null;

	/// <summary>
	/// Used by both slide coroutines as the length of the slide in seconds, not as a speed.
	/// </summary>
	public float m_fMoveSpeed			  	= 0.3f;

	/// <summary>
	/// Captured once in Init and used as the anchor for every later slide and reset, so moving the
	/// pages in the scene after Awake would shift all of these positions.
	/// </summary>
	private Vector3 PhotoPageStartPos	  	= Vector3.zero;
	private Vector3 ModelPageStartPos	  	= Vector3.zero;

	/// <summary>
	/// True from the start of a page slide until its coroutine finishes; OnDrag checks it so slides
	/// never overlap.
	/// </summary>
	private bool m_bIsChange			  	= false;
	/// <summary>
	/// Set by SetData; monsters and bosses have no model page, so both page-change methods do
	/// nothing while this is true.
	/// </summary>
	private bool m_bIsMonster				= false;

	private UISprite m_ModelSprite		  	= null;
	private UISpriteAnimation m_ModelSpriteAnimation = null;

	private Page m_NowPage				  	= Page.PhotoPage;

	public UISprite[] m_EquipIcon		  	= null;
	public GameObject m_EquipObject			= null;
	public ItemDetailWnd m_ItemDetailWnd 	= null;
	private GameObject m_ItemDetailBtn 	  	= null;
	private DB_ITEM_DATA m_AmuletItem     	= null;
	private DB_ITEM_DATA m_WeaponItem		= null;
	/// <summary>
	/// Indexed by display slot (0 to 2), not by the server's skill index; the SkillNTouch handlers
	/// read these entries.
	/// </summary>
	private _MAGICDATA_[] m_Skills		  	= new _MAGICDATA_[3];
	public UISprite[] m_SkillIcon			= null;
	
	private enum Page
	{
		PhotoPage,
		ModelPage
	}
	void Awake()
	{
		Init();
	}
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// Must run before any slide or DetailClose, because those rely on the start positions recorded
	/// here; the model page starts 650 units right of its placed position.
	/// </summary>
	private void Init()
	{
		PhotoPageStartPos 	= m_PhotoPage.transform.position;
		ModelPageStartPos 	= m_ModelPage.transform.position;

		m_ModelPage.transform.position = m_ModelPage.transform.position + new Vector3(650f, 0f, 0f);
	}

	/// <summary>
	/// Any failed lookup returns early and leaves the panel showing the previous adventurer's
	/// values. A non-zero trait with no record is one such lookup.
	/// </summary>
	public void SetData(M2C_DB_ADVENTURER_DATA data)
	{
		m_NowPage = Page.PhotoPage;

		m_ModelSprite 			= m_AdventurerModel.GetComponent<UISprite>();
		m_ModelSpriteAnimation	= m_AdventurerModel.GetComponent<UISpriteAnimation>();

		// 基础数据：冒险者、经验
		var basicData = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(data.uAdventurerID);
		if( basicData == null )
			return;
		
		var expData = _EXPDATA_.g_AdventurerExp;
		if( expData == null )
			return;

		// 特性
		var peculiarityData = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(data.uPecuiliarity);
		// A trait of 0 needs no record; it is handled by the empty-trait branch below.
		if( peculiarityData == null && data.uPecuiliarity != 0 )
			return;

		// 经验值信息
		var currentExp 	= expData.GetExp(data.cLevel);
		var nextLvExp 	= expData.GetExp((byte)(data.cLevel + 1));

		// 属性信息
		var attribData	= basicData.GetAttr(data.cLevel, data.cRank);

		m_DetailName.text 		= basicData.pName;
		m_DetaiLevel.text 		= data.cLevel.ToString();
		// Shows progress within the current level, truncated to a whole percent; with level base
		// 1000, next level 1500 and lExp 1200 this gives 200/500 = 0.4, shown as "40%".
		m_DetailExpNumber.text	= ( (int)(((float)(data.lExp - currentExp) / (float)(nextLvExp - currentExp)) * 100) ).ToString() + "%";
		m_DetailLevel2.text 	= data.cLevel.ToString() + "/" + _EXPDATA_.g_AdventurerExp.GetMaxLevelForRank(data.cRank).ToString();
		m_DetailHP.text 	  	= attribData.nMaxHP.ToString();
		m_DetailATK.text 	  	= attribData.nATK.ToString ();
		m_DetailWIS.text 	  	= attribData.nResume.ToString ();
		m_DetailRank.text 		= data.cRank.ToString();
		// Affection is capped at 50000 for display only; the stored value is untouched.
		m_DetailFeeling.text 	= (data.uFeeling < 50000) ? data.uFeeling.ToString() : "50000";
		m_DetailStory.text 		= basicData.pBackground;
		m_DetailType.spriteName = "SmallIcon_" + basicData.cType;
		m_DetailExpBar.fillAmount = (float)(data.lExp - currentExp) / (float)(nextLvExp - currentExp);

		m_ModelSprite.atlas 	= (GData.dataLoadManager.LoadObject(basicData.pAtlas) as GameObject).GetComponent<UIAtlas>();
		m_ModelSpriteAnimation.namePrefix = basicData.pSprite + "fight";

		// 怪物跟人物的显示规则是不同的
		if( basicData.cRace == _GAMEDATA_.Race.RACE_MONSTER || basicData.cRace == _GAMEDATA_.Race.RACE_BOSS )
		{
			m_bIsMonster = true;

			NGUITools.SetActive( m_PhotoPageChangeBtn, false );
			NGUITools.SetActive( m_Photo, false );
			NGUITools.SetActive( m_PhotoModel, true );

			m_PhotoPageModel.atlas 			= (GData.dataLoadManager.LoadObject(basicData.pAtlas) as GameObject).GetComponent<UIAtlas>();
			m_PhotoPageModelAnimation.namePrefix = basicData.pSprite + "fight";
		}
		else
		{
			m_bIsMonster = false;

			NGUITools.SetActive( m_PhotoPageChangeBtn, true );
			NGUITools.SetActive( m_Photo, true );
			NGUITools.SetActive( m_PhotoModel, false );

			m_DetailPhoto.atlas 			= (GData.dataLoadManager.LoadObject(basicData.pAtlas) as GameObject).GetComponent<UIAtlas>();

			// Only the PLAYER race at 200 or more affection gets the "head2" portrait; every other
			// case uses "head1".
			if (basicData.cRace == _GAMEDATA_.Race.PLAYER && data.uFeeling >= (uint)200)
				m_DetailPhoto.spriteName = basicData.pSprite + "head2";
			else
				m_DetailPhoto.spriteName = basicData.pSprite + "head1";

			m_DetailPhoto.MakePixelPerfect();
		}

		if(data.uPecuiliarity == 0)
		{
			m_DetailPecuiliarity.text = string.Empty;
			m_DetailPecuiliarityExplain.text = string.Empty;

			NGUITools.SetActive( m_DetailPecuiliarityType.gameObject, false );
			NGUITools.SetActive( m_DetailPecuiliarityWeek.gameObject, false );
		}
		else
		{
			NGUITools.SetActive( m_DetailPecuiliarityType.gameObject, true );
			NGUITools.SetActive( m_DetailPecuiliarityWeek.gameObject, true );
			
			string sJPstr = string.Empty;
			// Japanese servers use their own trait-week sprites, picked by adding the "_JP"
			// suffix.
			if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
			{
				sJPstr = "_JP";
			}
			
			m_DetailPecuiliarityExplain.text = peculiarityData.pDetail;
			m_DetailPecuiliarityWeek.spriteName = "PecuiliarityArri" + peculiarityData.cWeek.ToString() + sJPstr;

			// A trait that matches the adventurer's base trait is wrapped in an NGUI colour tag; a
			// trait that was changed is shown plain.
			if( data.uPecuiliarity == basicData.uPeculiarity )
			{
				m_DetailPecuiliarity.text = string.Format("[E4A61B]{0}[-]", peculiarityData.pName );
			}
			else
			{
				m_DetailPecuiliarity.text = peculiarityData.pName;
			}
			
			// Ranges below 4 are cast to AtkType to build the icon name; 4 and above show no type
			// icon.
			if( peculiarityData.cRange < 4 )
			{
				NGUITools.SetActive( m_DetailPecuiliarityType.gameObject, true );
				m_DetailPecuiliarityType.spriteName = "SmallIcon_" + (_GAMEDATA_.AtkType)peculiarityData.cRange;
			}
			else
			{
				NGUITools.SetActive( m_DetailPecuiliarityType.gameObject, false );
			}
		}
		// Display slot 1 reads uSkills[0], slot 2 reads uSkills[2] and slot 3 reads uSkills[1]; an
		// empty or unknown skill clears its texts, nulls its cached entry and hides its icon.
		var skillData1 = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[0]);
		if( skillData1 != null )
		{
			m_DetailSkill1.text 		= skillData1.pName;
			m_DetailSkill1Explain.text 	= skillData1.pComment;
			m_Skills[0] = skillData1;
			m_SkillIcon[0].gameObject.SetActive(true);
			m_SkillIcon[0].atlas = (GData.dataLoadManager.LoadObject(skillData1.pAtlas) as GameObject).GetComponent<UIAtlas>();
			m_SkillIcon[0].spriteName = skillData1.pSprite;
			m_SkillIcon[0].color = GData.PlayerParams.GetSkillIconColor(skillData1.cColor);
		}
		else
		{
			m_DetailSkill1.text = string.Empty;
			m_DetailSkill1Explain.text = string.Empty;
			m_Skills[0] = null;
			m_SkillIcon[0].gameObject.SetActive(false);
		}
		var skillData2 = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[2]);
		if( skillData2 != null )
		{
			m_DetailSkill2.text 		= skillData2.pName;
			m_DetailSkill2Explain.text 	= skillData2.pComment;
			m_Skills[1] = skillData2;
			m_SkillIcon[1].gameObject.SetActive(true);
			m_SkillIcon[1].atlas = (GData.dataLoadManager.LoadObject(skillData2.pAtlas) as GameObject).GetComponent<UIAtlas>();
			m_SkillIcon[1].spriteName = skillData2.pSprite;
			m_SkillIcon[1].color = GData.PlayerParams.GetSkillIconColor(skillData2.cColor);
		}
		else
		{
			m_DetailSkill2.text = string.Empty;
			m_DetailSkill2Explain.text = string.Empty;
			m_Skills[1] = null;
			m_SkillIcon[1].gameObject.SetActive(false);
		}

		var skillData3 = _GAMEDATA_<uint, _MAGICDATA_>.GetData(data.uSkills[1]);
		if( skillData3 != null )
		{
			m_DetailSkill3.text 		= skillData3.pName;
			m_DetailSkill3Explain.text 	= skillData3.pComment;
			m_Skills[2] = skillData3;
			m_SkillIcon[2].gameObject.SetActive(true);
			m_SkillIcon[2].atlas = (GData.dataLoadManager.LoadObject(skillData3.pAtlas) as GameObject).GetComponent<UIAtlas>();
			m_SkillIcon[2].spriteName = skillData3.pSprite;
			m_SkillIcon[2].color = GData.PlayerParams.GetSkillIconColor(skillData3.cColor);
		}
		else
		{
			m_DetailSkill3.text = string.Empty;
			m_DetailSkill3Explain.text = string.Empty;
			m_Skills[2] = null;
			m_SkillIcon[2].gameObject.SetActive(false);
		}
		// 显示装备信息
		if(GData.g_cItemSwitch != 0 && m_EquipIcon.Length > 0)
		{
			m_EquipObject.SetActive(true);
			_ITEMDATA_ itemData = null;
			// Item type 1 is shown in the first icon and cached as the amulet; type 2 goes to the
			// second icon and is cached as the weapon. Only the first match of each type is used.
			DB_ITEM_DATA item = GData.PlayerParams.m_Items.Find(r => r.lAdventurer == data.lUniqueID && r.cType == 1);
			int nAddHP = 0;
			int nAddAtk = 0;
			int nAddRes = 0;
			
			if(item != null)
			{
				itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uProto);
				m_EquipIcon[0].gameObject.SetActive(true);
				m_EquipIcon[0].atlas = (GData.dataLoadManager.LoadObject(itemData.pAtlas) as GameObject).GetComponent<UIAtlas>();
				m_EquipIcon[0].spriteName = itemData.pSprite;
				m_AmuletItem = item;
				nAddHP += m_AmuletItem.nHP;
				nAddAtk += m_AmuletItem.nAtk;
				nAddRes += m_AmuletItem.nResume;
			}
			else 
			{
				m_EquipIcon[0].gameObject.SetActive(false);
			}
			
			item = GData.PlayerParams.m_Items.Find(r => r.lAdventurer == data.lUniqueID && r.cType == 2);
			if(item != null)
			{
				itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item.uProto);
				m_EquipIcon[1].gameObject.SetActive(true);
				m_EquipIcon[1].atlas = (GData.dataLoadManager.LoadObject(itemData.pAtlas) as GameObject).GetComponent<UIAtlas>();
				m_EquipIcon[1].spriteName = itemData.pSprite;
				m_WeaponItem = item;
				nAddHP += m_WeaponItem.nHP;
				nAddAtk += m_WeaponItem.nAtk;
				nAddRes += m_WeaponItem.nResume;
			}
			else
			{ 
				m_EquipIcon[1].gameObject.SetActive(false);
			}
			
			// 显示属性加成
			if(nAddHP > 0)
			{
				m_DetailHP.text = "[B5E61D]" + (attribData.nMaxHP + nAddHP).ToString() + "[-]";
			}
			if(nAddAtk > 0)
			{
				m_DetailATK.text = "[B5E61D]" + (attribData.nATK + nAddAtk).ToString() + "[-]";
			}
			if(nAddRes > 0)
			{
				m_DetailWIS.text = "[B5E61D]" + (attribData.nResume + nAddRes).ToString() + "[-]";
			}
		}
		else if (m_EquipObject != null)
		{
			m_EquipObject.SetActive(false);
		}

		// Hiding the model page here makes the panel always open on the photo page.
		NGUITools.SetActive( m_ModelPage, false );
	}

	private void OnDrag(Vector2 Delta)
	{
		// A single drag event must move more than 10 units sideways: leftward goes to the model
		// page and rightward goes back to the photo page.
		if( Delta.x < -10f && m_NowPage == Page.PhotoPage && !m_bIsChange )
		{
			ChangePageToModelPage();
		}
		if( Delta.x > 10f && m_NowPage == Page.ModelPage && !m_bIsChange )
		{
			ChangePageToPhotoPage();
		}
	}

	/// <summary>
	/// The target page is activated before the coroutine starts so that it is visible while it
	/// slides in. m_NowPage changes at once, before the animation finishes.
	/// </summary>
	private void ChangePageToModelPage()
	{
		if(!m_bIsMonster)
		{
			m_bIsChange = true;
			NGUITools.SetActive( m_ModelPageChangeBtn, false );
			NGUITools.SetActive( m_PhotoPageChangeBtn, false );
			NGUITools.SetActive( m_ModelPage, true );
			
			StartCoroutine( ChangeToModelPage() );
			
			m_NowPage = Page.ModelPage;
		}
	}

	private void ChangePageToPhotoPage()
	{
		if(!m_bIsMonster)
		{
			m_bIsChange = true;
			NGUITools.SetActive( m_ModelPageChangeBtn, false );
			NGUITools.SetActive( m_PhotoPageChangeBtn, false );
			
			NGUITools.SetActive( m_PhotoPage, true );
			
			StartCoroutine( ChangeToPhotoPage() );
			
			m_NowPage = Page.PhotoPage;
		}
	}

	/// <summary>
	/// Resets positions to the same layout Init made. It also closes the skill popup and restores
	/// both buttons, so the next SetData starts from the photo page.
	/// </summary>
	public void DetailClose()
	{
		m_NowPage = Page.PhotoPage;
		
		m_PhotoPage.transform.position = PhotoPageStartPos;
		m_ModelPage.transform.position = ModelPageStartPos;
		m_ModelPage.transform.position = m_ModelPage.transform.position + new Vector3(650f, 0f, 0f);

		m_SkillDetail.gameObject.SetActive(false);
		
		NGUITools.SetActive( m_ModelPageChangeBtn, true );
		NGUITools.SetActive( m_PhotoPageChangeBtn, true );
		NGUITools.SetActive( m_PhotoPage, true );
		NGUITools.SetActive( m_ModelPage, false );
	}

	private void Skill1Touch()
	{
		SkillDetailShow(m_Skills[0]);
	}
	
	private void Skill2Touch()
	{
		SkillDetailShow(m_Skills[1]);
	}

	private void Skill3Touch()
	{
		SkillDetailShow( m_Skills[2] );
	}

	/// <summary>
	/// Empty skill slots hold null, so touching them does nothing.
	/// </summary>
	private void SkillDetailShow(_MAGICDATA_ data)
	{
		if( data == null )
			return;
		
		m_SkillDetail.SetData( data );
		m_SkillDetail.gameObject.SetActive( true );
	}

	private void SkillDetailClose()
	{
		m_SkillDetail.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// A window is created only while m_ItemDetailBtn is null, which keeps repeated clicks from
	/// stacking detail windows. It is parented to this panel and opened with its buttons disabled.
	/// </summary>
	private void ClickAmulet()
	{
		if(m_AmuletItem != null && m_ItemDetailBtn == null)
		{
			m_ItemDetailBtn = Instantiate(Resources.Load ("THSGUIEx/ItemWnd/ItemDetailWnd")) as GameObject;
			m_ItemDetailWnd = m_ItemDetailBtn.GetComponent<ItemDetailWnd>();
			m_ItemDetailBtn.transform.parent = transform;
			m_ItemDetailWnd.setData(m_AmuletItem);
			m_ItemDetailWnd.setBtnActive(false);
		}
	}
	
	private void ClickWeapon()
	{
		if(m_WeaponItem != null && m_ItemDetailBtn == null)
		{
			m_ItemDetailBtn = Instantiate(Resources.Load ("THSGUIEx/ItemWnd/ItemDetailWnd")) as GameObject;
			m_ItemDetailWnd = m_ItemDetailBtn.GetComponent<ItemDetailWnd>();
			m_ItemDetailBtn.transform.parent = transform;
			m_ItemDetailWnd.setData(m_WeaponItem);
			m_ItemDetailWnd.setBtnActive(false);
		}
	}
	
	/// <summary>
	/// Interpolates linearly by elapsed time; with m_fMoveSpeed 0.3, at 0.15 s the factor is 0.5,
	/// so the photo page sits 325 units left and the model page 325 units right of their starts.
	/// </summary>
	private IEnumerator ChangeToModelPage()
	{
		Vector3 PhotoMovDis = new Vector3( -650f, 0f, 0f );
		Vector3 ModelMovDis = new Vector3( 650f, 0f, 0f );
		
		float fStartTime = Time.time;
		
		while( (Time.time - fStartTime) < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_PhotoPage.transform.position = PhotoPageStartPos + PhotoMovDis * fFactor;
			m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis * (1 - fFactor);
			
			yield return new WaitForEndOfFrame();
		}
		
		// Snaps to the exact end positions, because the last loop frame stops short of factor 1.
		// It then hides the photo page, restores the buttons and releases m_bIsChange.
		m_PhotoPage.transform.position = PhotoPageStartPos + PhotoMovDis;
		m_ModelPage.transform.position = ModelPageStartPos;
		
		NGUITools.SetActive( m_ModelPageChangeBtn, true );
		NGUITools.SetActive( m_PhotoPageChangeBtn, true );
		NGUITools.SetActive( m_PhotoPage, false );
		NGUITools.SetActive( m_ModelPage, true );
		
		m_bIsChange = false;
		
		yield break;
	}
	
	/// <summary>
	/// Mirror of ChangeToModelPage: the photo page returns from 650 left to its start, and the
	/// model page moves 650 right back to its parked spot before being hidden.
	/// </summary>
	private IEnumerator ChangeToPhotoPage()
	{
		Vector3 PhotoMovDis = new Vector3( -650f, 0f, 0f );
		Vector3 ModelMovDis = new Vector3( 650f, 0f, 0f );
		
		float fStartTime = Time.time;
		
		while( (Time.time - fStartTime) < m_fMoveSpeed )
		{
			float fFactor = ( Time.time - fStartTime ) / m_fMoveSpeed;
			
			m_PhotoPage.transform.position = PhotoPageStartPos + PhotoMovDis * (1 - fFactor);
			m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}
		
		m_PhotoPage.transform.position = PhotoPageStartPos;
		m_ModelPage.transform.position = ModelPageStartPos + ModelMovDis;
		
		NGUITools.SetActive( m_ModelPageChangeBtn, true );
		NGUITools.SetActive( m_PhotoPageChangeBtn, true );
		NGUITools.SetActive( m_PhotoPage, true );
		NGUITools.SetActive( m_ModelPage, false );

		m_bIsChange = false;
		
		yield break;
	}
}
