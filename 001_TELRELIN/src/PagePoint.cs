/*
 * Turns a click on a page button into a page change for the list screens it is wired to. Each
 * button holds its own page number in m_nPage. OnClick passes that number unchanged to every
 * non-null screen reference, in the fixed order of the checks. The explore-expansion screen has
 * three slots that call three different methods, so one button can drive the add list, the target
 * list or the time list depending on which slot is filled.
 */
using UnityEngine;

//***************************************************************
//
//	概要：　ページのリストに存在する拠点ボタンから冒険者一覧のページをめくる
//
//***************************************************************
public class PagePoint : MonoBehaviour {

	/// <summary>
	/// Page number sent by this button; it is passed as is, with no range check here, so any bounds
	/// handling belongs to the receiving screen.
	/// </summary>
	public int							m_nPage;						//ページ数
	public AdventurerList				m_AdventurerList;				//冒険者一覧スクリプト
	public AdventurerOrganize			m_AdventurerOrganize;			//編成情報管理スクリプト
	public AdventurerDelet				m_AdventurerDelet;				//冒険者削除
	public AdventurerStrengthen			m_AdventurerStrengthen;			//冒険者強化
	public PeculiarityChange			m_PeculiarityChange;			//特性変更
	public AdventurerRankUp				m_AdventurerRankup;				//冒険者ランクアップ
	public SkillCombine					m_SkillCombine;					//スキル合成
	public SkillDelet					m_SkillDelet;					//スキル削除
	public AdventurerBook				m_AdventurerBook;				//図鑑
	/// <summary>
	/// The three ExploreExpend slots are independent; if the same instance sits in more than one,
	/// one click calls each matching page method on it.
	/// </summary>
	public ExploreExpend				m_ExploreExpend;				//探索拡大(追加ボタン)
	public ExploreExpend				m_ExploreExpend2;				//探索拡大(対象選択ボタン)
	public ExploreExpend				m_ExploreExpend3;				//探索拡大(時間選択ボタン)
	public DrawDetailControl			m_DrawDetailControl;			//ガチャ説明
	public TeamBossAdventurer			m_TeamBossAdventurer;			//チームボス冒険者選択
	public TeamBossAward				m_TeamBossAward;				//チームボスアワード
	public PVPControll					m_PVPControll;					//PVP
	public ItemWorkShopControll			m_ItemWorkShopControll;			//アイテム作成
	public ItemListControll				m_ItemListControll;				//アイテム一覧

	// -------------------------
	//初期化
	void Start ()
	{
		
	}
	
	// -------------------------
	//更新
	void Update ()
	{
	
	}

	// -------------------------
	//クリック処理
	void OnClick()
	{
		// 冒険者一覧を開いている場合
		if(m_AdventurerList != null)
		{
			// As with the other checks, there is no else, so every filled reference reacts to the
			// same click.
			m_AdventurerList.PageBtnClick(m_nPage);
		}

		// "冒険者編成"を開いている場合
		if(m_AdventurerOrganize != null)
		{
			m_AdventurerOrganize.PageBtnClick(m_nPage);
		}

		// 冒険者削除を開いている場合
		if(m_AdventurerDelet != null)
		{
			m_AdventurerDelet.PageBtnClick(m_nPage);
		}

		// "冒険者強化"を開いている場合
		if(m_AdventurerStrengthen != null)
		{
			m_AdventurerStrengthen.PageBtnClick(m_nPage);
		}

		// "特性変更"を開いている場合
		if(m_PeculiarityChange != null)
		{
			m_PeculiarityChange.PageBtnClick(m_nPage);
		}

		// "ランクアップ"を開いている場合
		if(m_AdventurerRankup != null)
		{
			m_AdventurerRankup.PageBtnClick(m_nPage);
		}

		// "スキル合成"を開いている場合
		if(m_SkillCombine != null)
		{
			m_SkillCombine.PageBtnClick(m_nPage);
		}

		// "スキル削除"を開いている場合
		if(m_SkillDelet != null)
		{
			m_SkillDelet.PageBtnClick(m_nPage);
		}

		// "図鑑"を開いている場合
		if(m_AdventurerBook != null)
		{
			m_AdventurerBook.PageBtnClick(m_nPage);
		}

		// "探索拡大"を開いている場合（追加ボタン）
		if(m_ExploreExpend != null)
		{
			m_ExploreExpend.PageBtnClick(m_nPage);
		}

		// "探索拡大"を開いている場合（対象選択ボタン）
		if(m_ExploreExpend2 != null)
		{
			// For example, with m_nPage = 3 and only this slot filled, a click results in just
			// TargetPageBtnClick(3).
			m_ExploreExpend2.TargetPageBtnClick(m_nPage);
		}

		// "探索拡大"を開いている場合（時間選択ボタン）
		if(m_ExploreExpend3 != null)
		{
			m_ExploreExpend3.TimePageBtnClick(m_nPage);
		}

		// ガチャ説明を開いている場合
		if(m_DrawDetailControl != null)
		{
			m_DrawDetailControl.PageBtnClick(m_nPage);
		}

		// チームボス冒険者選抜を開いている場合
		if(m_TeamBossAdventurer != null)
		{
			m_TeamBossAdventurer.PageBtnClick(m_nPage);
		}

		// チームボスアワードを開いている場合
		if(m_TeamBossAward != null)
		{
			m_TeamBossAward.PageBtnClick(m_nPage);
		}

		// PVPを開いている場合
		if(m_PVPControll != null)
		{
			m_PVPControll.PageBtnClick(m_nPage);
		}

		// アイテム作成を開いている場合
		if(m_ItemWorkShopControll != null)
		{
			m_ItemWorkShopControll.PageBtnClick(m_nPage);
		}

		// アイテム一覧を開いている場合
		if(m_ItemListControll != null)
		{
			// This is the last call in the order, so the screens checked earlier have already
			// handled the page change by this point.
			m_ItemListControll.PageBtnClick(m_nPage);
		}
	}
}
