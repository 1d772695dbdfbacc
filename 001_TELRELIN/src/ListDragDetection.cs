/*
 * Forwards a drag movement to whichever list screens are wired to this object, so that dragging
 * over the list area scrolls them. OnDrag is the only method that does any work. It checks each of
 * the seventeen screen references in a fixed order and passes the same delta, unchanged, to every
 * one that is non-null. Nothing here picks a single target, so if several references are set, one
 * drag scrolls all of those screens.
 */
using UnityEngine;

public class ListDragDetection : MonoBehaviour {

	[HideInInspector]
	public AdventurerList				m_AdventurerList;				//冒険者一覧
	[HideInInspector]
	public AdventurerOrganize			m_AdventurerOrganize;			//編成
	[HideInInspector]
	public SallyControll				m_SallyControll;				//冒険派遣
	[HideInInspector]
	public AdventurerDelet				m_AdventurerDelet;				//冒険者削除
	[HideInInspector]
	public AdventurerStrengthen			m_AdventurerStrengthen;			//冒険者強化
	[HideInInspector]
	public PeculiarityChange			m_PeculiarityChange;			//特性変更
	[HideInInspector]
	public AdventurerRankUp				m_AdventurerRankup;				//冒険者ランクアップ
	[HideInInspector]
	public SkillCombine					m_SkillCombine;					//冒険者スキル合成
	[HideInInspector]
	public SkillDelet					m_SkillDelet;					//冒険者スキル削除
	[HideInInspector]
	public AdventurerBook				m_AdventurerBook;				//図鑑
	[HideInInspector]
	public ExploreExpend				m_ExploreExpend;				//探索拡大
	[HideInInspector]
	public DrawDetailControl			m_DrawDetailControl;			//ガチャ説明
	[HideInInspector]
	public TeamBossAdventurer			m_TeamBossAdventurer;			//チームボス選択
	[HideInInspector]
	public TeamBossAward				m_TeamBossAward;				//チームボスアワード
	[HideInInspector]
	public PVPControll					m_PVPControll;					//PVP
	[HideInInspector]
	public ItemWorkShopControll			m_ItemWorkShopControll;			//アイテム作成
	[HideInInspector]
	public ItemListControll				m_ItemListControll;				//アイテム一覧

	/// <summary>
	/// Start and Update do nothing; all behaviour sits in OnDrag.
	/// </summary>
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//***************************************************************
	//
	//	概要：　ドラッグを感知次第一覧をスクロール
	//	引数：　Delta　リストに動かした座標量
	//
	//***************************************************************
	void OnDrag(Vector2 Delta)
	{
		// 「冒険者一覧」の変数が入っている場合
		if(m_AdventurerList != null)
		{
			// Each screen is reached through its own method name (Drag, SelectAdventurerDrag or
			// OrganizeDrag), so renaming one of those methods means changing the matching call
			// here.
			m_AdventurerList.Drag (Delta);
		}

		// 「編成」の変数が入っている場合
		if(m_AdventurerOrganize != null)
		{
			m_AdventurerOrganize.SelectAdventurerDrag (Delta);
		}

		//「冒険派遣」の変数が入っている場合
		if(m_SallyControll != null)
		{
			m_SallyControll.Drag (Delta);
		}

		// 「冒険者削除」の変数が入っている場合
		if(m_AdventurerDelet != null)
		{
			m_AdventurerDelet.Drag (Delta);
		}

		// 「冒険者強化」の変数が入っている場合
		if(m_AdventurerStrengthen != null)
		{
			m_AdventurerStrengthen.SelectAdventurerDrag (Delta);
		}

		// 「特性変更」の変数が入っている場合
		if(m_PeculiarityChange != null)
		{
			m_PeculiarityChange.SelectAdventurerDrag (Delta);
		}

		// 「冒険者ランクアップ」の変数が入っている場合
		if(m_AdventurerRankup != null)
		{
			m_AdventurerRankup.SelectAdventurerDrag(Delta);
		}

		// 「冒険者スキル合成」の変数が入っている場合
		if(m_SkillCombine != null)
		{
			m_SkillCombine.SelectAdventurerDrag(Delta);
		}

		// 「冒険者スキル削除」の変数が入っている場合
		if(m_SkillDelet != null)
		{
			m_SkillDelet.SelectAdventurerDrag(Delta);
		}

		// 「図鑑」の変数が入っている場合
		if(m_AdventurerBook != null)
		{
			m_AdventurerBook.SelectAdventurerDrag(Delta);
		}

		// 「探索拡大」の変数が入っている場合
		if(m_ExploreExpend != null)
		{
			m_ExploreExpend.Drag(Delta);
		}

		//「ガチャ説明」の変数が入っている場合
		if(m_DrawDetailControl != null)
		{
			m_DrawDetailControl.Drag(Delta);
		}

		//「チームボス冒険者選択」が入っている場合
		if(m_TeamBossAdventurer != null)
		{
			m_TeamBossAdventurer.Drag(Delta);
		}

		//「チームボスアワード」が入っている場合
		if(m_TeamBossAward != null)
		{
			// Unlike the other screens, the team boss award receives the delta through
			// OrganizeDrag rather than a list drag method.
			m_TeamBossAward.OrganizeDrag(Delta);
		}

		//「PVP」が入っている場合
		if(m_PVPControll != null)
		{
			m_PVPControll.SelectAdventurerDrag(Delta);
		}

		//「アイテム作成」が入っている場合
		if(m_ItemWorkShopControll != null)
		{
			m_ItemWorkShopControll.SelectAdventurerDrag(Delta);
		}

		//「アイテム一覧」が入っている場合
		if(m_ItemListControll != null)
		{
			// This is last in the order: with a delta of (0, 25) and both the item list and the
			// adventurer list set, both receive (0, 25), the adventurer list first.
			m_ItemListControll.SelectAdventurerDrag(Delta);
		}
	}
}
