using UnityEngine;
using TELRELIN.GameData;
using System.Collections.Generic;

/// <summary>
/// Lists the explore durations in minutes, in table order, so that an index selects a duration.
/// </summary>
public class ExploreTime : MonoBehaviour {
	public UILabel m_Time;									//花费时间
	
	private uint[] m_TimeData;					//探索数据
	private int m_NowKey;									//当前key值
	public float m_fDragSensitivity = 9;                   // Sensitivity of button dragging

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
		List<uint> tmp_MinuteList = new List<uint>();
		// Reads the same table and uses the same null stop as the destination list, so both lists
		// line up index for index.
		int nCount = _GAMEDATA_< uint, _EXPLOREDATA_ >.GetMaxCount();
		for (int i = 0; i < nCount; i++)
		{
			_EXPLOREDATA_ exploreData = _GAMEDATA_< uint, _EXPLOREDATA_ >.GetByIndex(i);
			if(exploreData == null)
				break;
			tmp_MinuteList.Add(exploreData.uMinute);
		}
		m_TimeData = tmp_MinuteList.ToArray ();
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
		m_ExploreExpend.ExploreTimeDrag (Delta);
	}

	//设置数据
	private void setShowData(int nKey)
	{
	}
	//获取time对应的value
	public uint GetMinute()
	{
		// Throws when the current key is outside the list, including when the table is empty.
		return m_TimeData[m_NowKey];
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
