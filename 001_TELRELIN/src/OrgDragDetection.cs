using UnityEngine;

public class OrgDragDetection : MonoBehaviour {

	/// <summary>
	/// OnDrag does nothing while this is unset.
	/// </summary>
	public AdventurerOrganize 		m_AdventurerOrganize;			//編成情報管理スクリプト
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//***************************************************************
	//
	//	概要：　編成スクロール用ドラッグ感知
	//	引数：　Delta	ドラッグによる動いた座標量
	//
	//***************************************************************
	void OnDrag(Vector2 Delta)
	{
		// 編成情報が入っている場合
		if(m_AdventurerOrganize != null)
		{
			// Only the organize list scrolls here, through OrganizeDrag. ListDragDetection reaches
			// the same screen through SelectAdventurerDrag instead, so the two detectors move
			// different lists.
			m_AdventurerOrganize.OrganizeDrag (Delta);
		}
	}
}
