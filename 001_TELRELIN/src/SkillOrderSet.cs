///--------------------------------------
using UnityEngine;
using TELRELIN.GameData;

///--------------------------------------
///技能顺序设置面板

/// <summary>
/// 技能顺序设置类.
/// </summary>
public class SkillOrderSet : MonoBehaviour
{
	public UISprite m_Icon;//技能图标
	public AdventurerOrderSet m_AdventurerOrder;//技能所在副本顺序设置
	[HideInInspector]
	public _MAGICDATA_ m_MagicData;//技能的详细内容
	[HideInInspector]
	public int m_nOrder;//技能的排列序号
	[HideInInspector]
	public int m_nInitOrder;//技能的初次排列序号
	[HideInInspector]
	public int m_nSkillNum;//技能的技能编号
	[HideInInspector]
	public bool m_bIsUsed;//技能是否被使用过
	private Vector3 m_StartPos = new Vector3(0f, 0f, 0f);//技能图标的初始在屏幕上位置
	/// <summary>
	/// Counts frames, not seconds: Update adds one per frame while the slot is held.
	/// </summary>
	private int m_nClickTime;//为了判断是否属于点击
	private bool m_bIsPressed;//是否有按住操作
	private BattleWnd m_BattleWnd;//战斗界面
	/// <summary>
	/// Set when a click starts a Cosmos attack; it blocks further clicks on this slot until UnLock
	/// is called.
	/// </summary>
	private bool m_bLock;	//是否锁住

	//按住技能槽出现的面板内容
	private UISprite m_NameFrame;//技能名框
	private UILabel m_NameText;//技能名
	private GameObject m_SkillIconList;//技能类型图标列表

	private SkillDetail m_SkillDetail;//技能详细信息

	/// <summary>
	/// The other handlers use both references without checks, so the slot must sit under an
	/// AdventurerOrderSet and a BattleWnd.
	/// </summary>
	void Start()
	{
		m_AdventurerOrder = NGUITools.FindInParents<AdventurerOrderSet>(gameObject);
		m_BattleWnd = NGUITools.FindInParents<BattleWnd>(gameObject);
	}

	void Update()
	{
		if (m_bIsPressed)//如果技能被按住
		{//计数
			m_nClickTime ++;
			// Past 50 held frames (about 0.83 s at 60 fps), the detail panel is created once and
			// then refreshed with SetData on every frame while the slot stays held.
			if (m_nClickTime > (50))//超过50
			{//技能详细信息出现
				if (m_SkillDetail == null)
				{
					m_SkillDetail = (SkillDetail)Instantiate(m_BattleWnd.m_SkillDetail);
				}
				m_SkillDetail.transform.parent = m_BattleWnd.transform;
				m_SkillDetail.SetData(m_MagicData);
			}
		}
	}
	/// <summary>
	/// 按住事件
	/// </summary>
	/// <param name="isPressed">底层框架判定是否按住</param>
	void OnPress(bool isPressed)
	{
		// Release also arrives here with false; that stops the frame count but keeps its value,
		// which OnClickSkill then checks.
		m_bIsPressed = isPressed;
		
		if (isPressed)
		{
			m_nClickTime = 0;
			//按住时，技能槽的位置会提高
			m_StartPos = transform.localPosition;
			if (!m_BattleWnd.m_bCosmosMode)
			{
				transform.localPosition += new Vector3(0f, 0f, -5f);
			}
		}

		// PlayerPrefs "SkillDetail" defaults to "ON", so the name popup appears only when that key
		// holds another value; the popup objects are created lazily and reused.
		if (isPressed && m_MagicData != null && PlayerPrefs.GetString("SkillDetail", "ON") != "ON")
		{//设置按住时的技能信息显示面板
			if (m_NameFrame == null)
			{
				m_NameFrame = (UISprite)Instantiate(m_BattleWnd.m_CachedNameFrameR);
			}
			if (m_NameText == null)
			{
				m_NameText = (UILabel)Instantiate(m_BattleWnd.m_CachedNameTextR);
			}
			if (m_SkillIconList == null)
			{
				m_SkillIconList = new GameObject();
			}
			m_NameFrame.gameObject.layer = m_BattleWnd.gameObject.layer;
			m_NameText.gameObject.layer = m_BattleWnd.gameObject.layer;
			m_NameText.text = m_MagicData.pName;
			m_NameFrame.transform.parent = m_BattleWnd.transform;
			m_NameText.transform.parent = m_BattleWnd.transform;
			m_SkillIconList.transform.parent = m_BattleWnd.transform;
			m_SkillIconList.layer = m_BattleWnd.gameObject.layer;
			m_SkillIconList.transform.localPosition = new Vector3(300, 350, -21);
			m_SkillIconList.name = "SkillIconList";
			SetSmallIcon();
		}
	}
	/// <summary>
	/// Destroyed popups compare equal to null under Unity's overloaded ==, so the next press
	/// creates them again.
	/// </summary>
	private void OnReleaseSkill()//按住事件被抵消了
	{
		transform.localPosition = m_StartPos;//设置回原来的位置
		if (m_NameFrame != null)
		{
			Destroy(m_NameFrame.gameObject);
		}
		if (m_NameText != null)
		{
			Destroy(m_NameText.gameObject);
		}
		if (m_SkillDetail != null)
		{
			Destroy(m_SkillDetail.gameObject);
		}
		if (m_SkillIconList != null)
		{
			Destroy(m_SkillIconList);
		}
	}
	void OnClickSkill() //技能槽被点击
	{
		// Any hold of 40 frames or more is swallowed as a long press; the counter is also cleared
		// when a press begins.
		if (m_nClickTime >= 40)//如果判定为非点击操作
		{///则不作反应
			m_nClickTime = 0;
			return;
		}
		// Clicks are ignored while an attack is running.
		if(m_BattleWnd.m_IsAttackRunning)
			return;

		if (m_BattleWnd.m_bCosmosMode)//如果处于模式中
		{
			if (!m_bIsUsed)//技能未被使用
			{
				if(!m_bLock)
				{
					// The lock is set before CosmosStart and stays set until UnLock, so a second
					// click cannot start the skill twice.
					m_bLock = true;
					m_BattleWnd.CosmosStart(m_nSkillNum);//技能被使用
				}
			}
		}
	}

	/// <summary>
	/// Unlike OnClickSkill, this path ignores both the hold counter and the lock.
	/// </summary>
	void OnClickSkill2()//CosmosAuto
	{
		if(m_BattleWnd.m_IsAttackRunning)
			return ;

		if (m_BattleWnd.m_bCosmosMode)//如果处于模式中
		{
			if (!m_bIsUsed)//技能未被使用
			{
				m_BattleWnd.CosmosStart(m_nSkillNum);//技能被使用
			}
		}

	}

	/// <summary>
	/// 拖拽技能槽事件
	/// </summary>
	/// <param name="delta">拖拽的偏移值</param>
	void OnDrag(Vector2 delta)
	{
		// Finds this slot's index i in m_Skills; if the slot is not in the list, the drag does
		// nothing.
		int i;
		for (i = 0; i < m_AdventurerOrder.m_Skills.Length; i ++)//查找该技能槽在冒险者技能槽列表中的位置
		{
			if (m_AdventurerOrder.m_Skills[i] == this)
			{
				break;
			}
		}
		if (i >= m_AdventurerOrder.m_Skills.Length)//如果没找到直接返回
		{
			return;
		}

		for (int j = 0; j < m_AdventurerOrder.m_Skills.Length; j ++)//遍历列表
		{
			if (m_AdventurerOrder.m_Skills[j] == this)//跳过自己
			{
				continue;
			}
			// Compares world x positions. Any other slot within 60 units swaps places: it moves to
			// this slot's saved position, and this slot's saved position becomes that slot's old
			// one.
			if (Mathf.Abs(transform.position.x - m_AdventurerOrder.m_Skills[j].transform.position.x) < (60))//判断距离，在60像素差以内的
			{
				//图标交换
				Vector3 temp = m_AdventurerOrder.m_Skills[j].transform.localPosition;
				// The dragged slot itself is not moved here; the swapped position in m_StartPos is
				// where OnReleaseSkill puts it.
				m_AdventurerOrder.m_Skills[j].transform.localPosition = m_StartPos;
				m_StartPos = temp;

				AudioClip SkillMove = GData.dataLoadManager.LoadAsAudioClip("THSGUIEx/Sound/BattleSkillMove");
				if (SkillMove != null)
				{
					NGUITools.PlaySound(SkillMove);
				}
				//技能数据交换
				m_AdventurerOrder.m_Skills[i] = m_AdventurerOrder.m_Skills[j];
				// Swapping the array entries keeps m_Skills in the same order as the icons on
				// screen.
				m_AdventurerOrder.m_Skills[j] = this;
			}
		}
	}

	/// <summary>
	/// 设置按住技能槽出现的面板内容
	/// </summary>
	private void SetSmallIcon()
	{
		//根据技能范围设置图标
		UISprite skillRange = (UISprite)Instantiate(m_BattleWnd.m_CacheSkillSmallIcon);
		skillRange.gameObject.transform.parent = m_SkillIconList.transform;
		skillRange.gameObject.layer = m_BattleWnd.gameObject.layer;
		skillRange.transform.localPosition = new Vector3(0f, 0f, 0f);
		// Our and Enemy variants of each range share one sprite; an unlisted range keeps the
		// prefab's sprite.
		switch (m_MagicData.cRange)
		{
			case _MAGICDATA_.Type.OurSingle:
			case _MAGICDATA_.Type.EnemySingle:
				skillRange.spriteName = "Skill_OurSingle";
				break;
			case _MAGICDATA_.Type.OurAll:
			case _MAGICDATA_.Type.EnemyAll:
				skillRange.spriteName = "Skill_All";
				break;
			case _MAGICDATA_.Type.OurRandom:
			case _MAGICDATA_.Type.EnemyRandom:
				skillRange.spriteName = "Skill_Random";
				break;
			case _MAGICDATA_.Type.OurNext:
			case _MAGICDATA_.Type.EnemyNext:
				skillRange.spriteName = "Skill_Next";
				break;
			default:
				break;
		}

		//根据技能的附加属性设置其余几个图标
		int order = 1;
		// Checks up to three rules. A non-Buff rule adds one icon, and a Buff rule adds up to four
		// arrows. Each icon goes 25 units further left: order 1 is at x -25, order 2 at -50.
		for (int i = 0; i < 3; i ++)
		{
			if (m_MagicData.cRule[i] != _MAGICDATA_.Rule.None)
			{
				if (m_MagicData.cRule[i] != _MAGICDATA_.Rule.Buff)
				{
					UISprite rule = (UISprite)Instantiate(m_BattleWnd.m_CacheSkillSmallIcon);
					rule.gameObject.transform.parent = m_SkillIconList.transform;
					rule.gameObject.layer = m_BattleWnd.gameObject.layer;
					rule.transform.localPosition = new Vector3(-25 * order, 0, 0);
					rule.spriteName = _MAGICDATA_.GetSmallIcon(m_MagicData.cRule[i], m_MagicData.nParam[i]);
					order ++;
				}
				else
				{
					if (m_MagicData.Attr.nATK != 0 || m_MagicData.Attr.nCritical != 0)
					{
						UISprite rule = (UISprite)Instantiate(m_BattleWnd.m_CachedArrowAtk);
						rule.gameObject.transform.parent = m_SkillIconList.transform;
						rule.gameObject.layer = m_BattleWnd.gameObject.layer;
						rule.transform.localPosition = new Vector3(-25 * order, 0, 0);
						// The arrow points up (0) when the first non-zero value of ATK, then
						// Critical, is positive, and turns 180 otherwise. Example: ATK 0 and
						// Critical -3 gives 180. The DEF/MaxHP and Hit/Dodge arrows follow the
						// same rule.
						rule.transform.localRotation = Quaternion.Euler(0, 0, (m_MagicData.Attr.nATK != 0 ? (m_MagicData.Attr.nATK > 0) : (m_MagicData.Attr.nCritical > 0) ? true : false) == true ? 0 : 180);
						order ++;
					}

					if (m_MagicData.Attr.nDEF != 0 || m_MagicData.Attr.nMaxHP != 0)
					{
						UISprite rule = (UISprite)Instantiate(m_BattleWnd.m_CachedArrowDef);
						rule.gameObject.transform.parent = m_SkillIconList.transform;
						rule.gameObject.layer = m_BattleWnd.gameObject.layer;
						rule.transform.localPosition = new Vector3(-25 * order, 0, 0);
						rule.transform.localRotation = Quaternion.Euler(0, 0, (m_MagicData.Attr.nDEF != 0 ? (m_MagicData.Attr.nDEF > 0) : (m_MagicData.Attr.nMaxHP > 0) ? true : false) == true ? 0 : 180);
						order ++;
					}

					if (m_MagicData.Attr.nHit != 0 || m_MagicData.Attr.nDodge != 0)
					{
						UISprite rule = (UISprite)Instantiate(m_BattleWnd.m_CachedArrowHit);
						rule.gameObject.transform.parent = m_SkillIconList.transform;
						rule.gameObject.layer = m_BattleWnd.gameObject.layer;
						rule.transform.localPosition = new Vector3(-25 * order, 0, 0);
						rule.transform.localRotation = Quaternion.Euler(0, 0, (m_MagicData.Attr.nHit != 0 ? (m_MagicData.Attr.nHit > 0) : (m_MagicData.Attr.nDodge > 0) ? true : false) == true ? 0 : 180);
						order ++;
					}

					if (m_MagicData.Attr.nResume != 0)
					{
						UISprite rule = (UISprite)Instantiate(m_BattleWnd.m_CachedArrowResume);
						rule.gameObject.transform.parent = m_SkillIconList.transform;
						rule.gameObject.layer = m_BattleWnd.gameObject.layer;
						rule.transform.localPosition = new Vector3(-25 * order, 0, 0);
						rule.transform.localRotation = Quaternion.Euler(0, 0, m_MagicData.Attr.nResume > 0 ? 0 : 180);
						order ++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the lock so OnClickSkill can start another Cosmos attack from this slot.
	/// </summary>
	public void UnLock()
	{
		m_bLock = false;
	}
}//end of class SkillOrderSet
