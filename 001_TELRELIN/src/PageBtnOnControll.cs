using UnityEngine;

/// <summary>
/// Holds one reference per screen that can be paged, set in the Inspector. Nothing in this class
/// reads these fields, so any paging behaviour lives in the classes that use them.
/// </summary>
public class PageBtnOnControll : MonoBehaviour {

	public AdventurerList					m_AdventurerList;						//冒険者一覧スクリプト
	public AdventurerOrganize				m_AdventurerOrganize;					//編成情報管理スクリプト
	public AdventurerDelet					m_AdventurerDelet;						//冒険者削除
	public AdventurerStrengthen				m_AdventurerStrengthen;					//冒険者強化
	public PeculiarityChange				m_PeculiarityChange;					//特性変更
	public AdventurerRankUp					m_AdventurerRankup;						//ランクアップ
	public SkillCombine						m_SkillCombine;							//スキル合成
	public SkillDelet						m_SkillDelet;							//スキル削除
	public AdventurerBook					m_AdventurerBook;						//図鑑
	public ExploreExpend					m_ExploreExpend;						//探索拡大
	public DrawDetailControl				m_DrawDetailControl;					//ガチャ説明
	public TeamBossAdventurer				m_TeamBossAdventurer;					//チームボス冒険者選択
	public TeamBossAward					m_TeamBossAward;						//チームボスアワード
	public PVPControll						m_PVPControll;							//PVP
	public ItemWorkShopControll				m_ItemWorkShopControll;					//アイテム作成
	public ItemListControll					m_ItemListControll;						//アイテム一覧
	/// <summary>
	/// A float coordinate at which a page change happens, kept for timer handling. No unit or range
	/// is enforced here.
	/// </summary>
	public float							m_fLastPointPos;						//ページ変更を行う座標 タイマー処理用

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
