using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using System.Collections.Generic;

/// <summary>
/// Holds the explore destinations, keyed by their table index, and hands the current one to the
/// caller.
/// </summary>
public class ExploreTarget : MonoBehaviour {

	public UILabel m_Target;								//目的地地点
	public UILabel m_Type;									//目的类型
	
	private SortedList<uint,_EXPLOREDATA_> m_ExploreData = new SortedList<uint, _EXPLOREDATA_> ();						//探索数据
	private int m_NowKey;									//当前key值
	public float m_fDragSensitivity = 9;                    // Sensitivity of button dragging
	
	public ExploreExpend m_ExploreExpend;
	// Use this for initialization
	void Start () {
		init ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	//初始化
	private void init()
	{
		// Stops at the first null entry, so the keys stay contiguous from 0 and later rows are
		// dropped.
		int nCount = _GAMEDATA_< uint, _EXPLOREDATA_ >.GetMaxCount();
		for (int i = 0; i < nCount; i++)
		{
			_EXPLOREDATA_ exploreData = _GAMEDATA_< uint, _EXPLOREDATA_ >.GetByIndex(i);
			if(exploreData == null)
				break;
			m_ExploreData.Add((uint)i, exploreData);
		}
		setShowData (m_NowKey);
	}
	/***********************************************************
	 * 函数名称： void OnDrag(Vector2 Delta)
	 * 功能说明： 拖拽相应函数
	 * 输入参数： Delta 坐标
	 * 输出参数：   无
	 * 返回值：      无
	 * 其它说明：   无
	 **********************************************************/
	void OnDrag(Vector2 Delta)
	{
		// Drag input is forwarded to the shared expend control, and the sensitivity field is not
		// used here.
		m_ExploreExpend.ExploreTargetDrag (Delta);
	}
	//设置数据
	private void setShowData(int nKey)
	{
		_EXPLOREDATA_ exploreData = null;
		// A key with no entry leaves the display unchanged.
		if (!m_ExploreData.TryGetValue ((uint)nKey, out exploreData))
			return;
	}
	//获取target对应的Key
	public _EXPLOREDATA_ GetKey()
	{
		_EXPLOREDATA_ exploreData = null;
		// Returns null when the current key has no destination, for example when the table is
		// empty.
		if (!m_ExploreData.TryGetValue ((uint)m_NowKey, out exploreData))
			return null;
		
		return exploreData;
	}
	//点击左切换按钮
	private void onLeftPageClick()
	{

	}
	//点击右切换按钮
	private void onRightPageClick()
	{

	}

}
