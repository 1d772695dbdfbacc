/*
 * Shows a detail panel for one adventurer. SetData fills the labels, portrait or animated model,
 * peculiarity and first skill from the game data tables for a server record. OpenDetail shows the
 * panel and fades its alpha from 0 to 1 over m_fMoveSpeed seconds. DetailClose fades it out,
 * closes the skill popup, notifies m_DrawControll, sets its scene to MAINMENU and shows the camera
 * background. SkillDetailShow opens the skill popup for the skill that SetData stored.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class OneDrawDetail : MonoBehaviour 
{
	public GameObject m_DetailPhotoObj;
	public GameObject m_DetailModolObj;
	public UILabel		m_DetailName;
	public UILabel		m_DetaiLevel;
	public UILabel		m_DetailLevel2;
	public UILabel		m_DetailHP;
	public UILabel		m_DetailATK;
	public UILabel		m_DetailWIS;
	public UILabel		m_DetailRank;
	public UILabel		m_DetailFeeling;
	public UILabel		m_DetailPecuiliarity;
	public UILabel		m_DetailPecuiliarityExplain;
	public UILabel		m_DetailSkill1;
	public UILabel		m_DetailSkill1Explain;
	public UILabel		m_DetailNarrate;
	public UISprite		m_DetailPhoto;
	public UISprite		m_DetailType;
	public UISprite		m_DetailPecuiliarityType;
	public UISprite		m_DetailPecuiliarityWeek;
	public UISprite		m_ModelSprite;
	public UISpriteAnimation 	m_ModelSpriteAnimation;
	public UISprite		m_DetailModel;
	public UISpriteAnimation m_DetailModelSpriteAnimation;
	public UIPanel		m_DetailPanel;
	public DrawControll m_DrawControll;
	public SkillDetail m_SkillDetail;
	
	/// <summary>
	/// First skill from the last SetData, or null when that slot had no entry; SkillDetailShow does
	/// nothing while it is null.
	/// </summary>
	private _MAGICDATA_ m_SkillData;
	public float m_fMoveSpeed	= 0.3f;

	// Use this for initialization
	void Start () 
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	

	/// <summary>
	/// The panel starts hidden at alpha 0 so that OpenEffect fades in from nothing; every panel
	/// call is guarded, so a null m_DetailPanel only skips the fades.
	/// </summary>
	void Init()
	{
		if (m_DetailPanel != null) 
		{
			m_DetailPanel.SetAlphaRecursive (0.0f, false);
			m_DetailPanel.gameObject.SetActive (false);
		}
	}

	public void OpenDetail()
	{
		if (m_DetailPanel != null) 
		{
			m_DetailPanel.gameObject.SetActive (true);
		}
		StartCoroutine( OpenEffect () );
	}

	public void DetailClose()
	{
		StartCoroutine( LeaveEffect () );
	}

	void OneDrawDetailClose()
	{
		DetailClose ();
	}

	/// <summary>
	/// Returns without touching the UI when the record is null, the adventurer or experience table
	/// is missing, or a nonzero peculiarity id has no entry, so the panel keeps its previous
	/// contents. A peculiarity id of 0 means none.
	/// </summary>
	public void SetData( M2C_DB_ADVENTURER_DATA data )
	{
		if (data == null) 
		{
			return;
		}
		_ADVENTURERDATA_ pAdventurerData	= _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData( data.uAdventurerID );
		if (pAdventurerData == null) 
		{
			return;
		}
		_EXPDATA_ pExpData	= _EXPDATA_.g_AdventurerExp;
		if (pExpData == null) 
		{
			return;
		}
		_PECULIARITYDATA_ pPeculiarityData	= _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData( data.uPecuiliarity );
		if (pPeculiarityData == null && data.uPecuiliarity != 0) 
		{
			return;
		}
		// Stats are looked up for the record's own level and rank.
		_ATTRIBDATA_ pAttribData		= pAdventurerData.GetAttr( data.cLevel, data.cRank );
		m_DetailName.text				= pAdventurerData.pName;
		m_DetaiLevel.text				= data.cLevel.ToString();
		m_DetailLevel2.text				= data.cLevel.ToString();
		m_DetailHP.text					= pAttribData.nMaxHP.ToString();
		m_DetailATK.text				= pAttribData.nATK.ToString();
		m_DetailWIS.text				= pAttribData.nResume.ToString();
		m_DetailRank.text				= data.cRank.ToString();
		m_DetailFeeling.text			= data.uFeeling.ToString();
		m_DetailNarrate.text			= pAdventurerData.pNarrate;
		m_DetailType.spriteName		 	= "SmallIcon_" + pAdventurerData.cType;
		// Boss and soldier races show the animated fight model, and all others show the head1
		// portrait sized pixel-perfect; both load their atlas from pAdventurerData.pAtlas.
		if ( ( pAdventurerData.cRace == _GAMEDATA_.Race.RACE_BOSS ) || ( pAdventurerData.cRace == _GAMEDATA_.Race.SOLDIER ) ) 
		{
			m_DetailPhotoObj.SetActive( false );
			m_DetailModolObj.SetActive( true );
			m_DetailModel.atlas			= GData.dataLoadManager.LoadObject( pAdventurerData.pAtlas ).GetComponent<UIAtlas>();
			m_DetailModelSpriteAnimation.namePrefix	= pAdventurerData.pSprite + "fight";
		} 
		else 
		{
			m_DetailPhotoObj.SetActive( true );
			m_DetailModolObj.SetActive( false );
			m_DetailPhoto.atlas			= GData.dataLoadManager.LoadObject( pAdventurerData.pAtlas ).GetComponent<UIAtlas>();
			m_DetailPhoto.spriteName	= pAdventurerData.pSprite + "head1";
			m_DetailPhoto.MakePixelPerfect();
		}
		// An optional extra model sprite gets the same atlas and fight animation when it is
		// assigned.
		if (m_ModelSprite != null) 
		{
			m_ModelSprite.atlas				= GData.dataLoadManager.LoadObject( pAdventurerData.pAtlas ).GetComponent<UIAtlas>();
		}
		if (m_ModelSpriteAnimation != null) 
		{
			m_ModelSpriteAnimation.namePrefix		= pAdventurerData.pSprite + "fight";
		}

		// データーをセット
		if( data.uPecuiliarity == 0 )	// 性格
		{
			m_DetailPecuiliarity.text			= string.Empty;
			m_DetailPecuiliarityExplain.text	= string.Empty;
			m_DetailPecuiliarityType.gameObject.SetActive( false );
			m_DetailPecuiliarityWeek.gameObject.SetActive( false );
		}
		else
		{
			m_DetailPecuiliarityType.gameObject.SetActive( true );
			m_DetailPecuiliarityWeek.gameObject.SetActive( true );
			// When it matches the adventurer's default peculiarity, the name is wrapped in an NGUI
			// colour tag.
			if( data.uPecuiliarity == pAdventurerData.uPeculiarity )
			{
				m_DetailPecuiliarity.text		= "[E4A61B]" + pPeculiarityData.pName + "[-]";
			}
			else
			{
				m_DetailPecuiliarity.text		= pPeculiarityData.pName;
			}
			string strTemp 								= string.Empty;
			// JP servers use the "_JP" variant of the week icon.
			if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
				strTemp 								= "_JP";
			m_DetailPecuiliarityExplain.text			= pPeculiarityData.pDetail;
			m_DetailPecuiliarityWeek.spriteName			= "PecuiliarityArri" + pPeculiarityData.cWeek + strTemp;
			// Values 0 to 3 name a _GAMEDATA_.AtkType icon; anything higher hides the icon.
			if( pPeculiarityData.cRange < 4 )
			{
				m_DetailPecuiliarityType.spriteName			= "SmallIcon_" + ((_GAMEDATA_.AtkType)pPeculiarityData.cRange); 
			}
			else
			{
				m_DetailPecuiliarityType.gameObject.SetActive( false );
			}
		}

		// スキルのデーターをセット
		_MAGICDATA_ pData001				= _GAMEDATA_<uint, _MAGICDATA_>.GetData( data.uSkills[0] );
		// Only the first skill slot is shown.
		if( pData001 == null )
		{
			m_DetailSkill1.text				= string.Empty;
			m_DetailSkill1Explain.text		= string.Empty;
			m_SkillData						= null;
		}
		else
		{
			m_DetailSkill1.text				= pData001.pName;
			m_DetailSkill1Explain.text		= pData001.pComment;
			m_SkillData						= pData001;	
		}
	}

	private void SkillDetailShow()
	{
		if (m_SkillData == null) 
		{
			return;
		}
		m_SkillDetail.SetData( m_SkillData );
		m_SkillDetail.gameObject.SetActive( true );
	}

	private void SkillDetailClose()
	{
		m_SkillDetail.gameObject.SetActive( false );
	}

	private IEnumerator OpenEffect()
	{
		float fStartTime		= Time.time;
		// fFactor climbs from 0 toward 1; the final SetAlphaRecursive(1) covers the frame where
		// time ran past m_fMoveSpeed.
		while( ( Time.time - fStartTime ) < m_fMoveSpeed )
		{
			float fFactor	= ( Time.time - fStartTime ) / m_fMoveSpeed;
			if (m_DetailPanel != null) 
			{
				m_DetailPanel.SetAlphaRecursive (1.0f * fFactor, false);
			}
			yield return new WaitForEndOfFrame();
		}
		if (m_DetailPanel != null) 
		{
			m_DetailPanel.SetAlphaRecursive (1.0f, false);
		}
		yield break;
	}

	/// <summary>
	/// Fades out over m_fMoveSpeed seconds, hands control back to m_DrawControll at MAINMENU, and
	/// leaves the panel hidden at alpha 0, ready for the next OpenDetail.
	/// </summary>
	private IEnumerator LeaveEffect()
	{
		float fStartTime		= Time.time;
		while( ( Time.time - fStartTime ) < m_fMoveSpeed )
		{
			float fFactor	= ( Time.time - fStartTime ) / m_fMoveSpeed;
			if (m_DetailPanel != null) 
			{
				m_DetailPanel.SetAlphaRecursive (1.0f * (1.0f - fFactor), false);
			}
			yield return new WaitForEndOfFrame();
		}
		m_SkillDetail.gameObject.SetActive( false );
		m_DrawControll.DetailClose ();
		m_DrawControll.m_NowSence		= DrawControll.Scene.MAINMENU;
		GData.m_CameraBackground.gameObject.SetActive (true);
		if (m_DetailPanel != null) 
		{
			m_DetailPanel.SetAlphaRecursive (0.0f, false);
			m_DetailPanel.gameObject.SetActive (false);
		}
		yield break;
	}
}
