/*
 * Builds the currency purchase screen and tracks store purchases that the server has not yet
 * confirmed. Start makes one button per billing record for the current server type and parks the
 * title and buttons off to the left until Open slides them in. The native store reports purchases
 * to onQueryInventoryFinished, which fills the static m_Iabs list and posts all of it to the
 * server; M2C_InAppBilling drops the tokens the server confirms. UpdatePurchaseState relabels
 * every button from m_Iabs, and Leave or ChangeSence slide the buttons out so the first button
 * finishes last and starts the title exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class BuyPointControll : MonoBehaviour
{
	/// <summary>
	/// One purchase reported by the native store: the raw purchase json and its signature as
	/// received, plus productId and purchaseToken read from that json (left null when the key is
	/// absent).
	/// </summary>
	private class InAppBilling
	{
		public string pJson;
		public string pSignature;
		public string pProduct;
		public string pToken;
	}

	public GameObject m_Title;
	public GameObject m_Menu;
	/// <summary>
	/// Resting title position, saved in Start before the title is shifted off screen; both title
	/// effects move relative to it.
	/// </summary>
	private Vector3 m_TitleStartPos;
	private Vector3 m_MenuStartPos;
	/// <summary>
	/// Buttons in creation order; index 0 is the one whose leave animation starts the title exit.
	/// </summary>
	public List<GameObject> m_MenuList = new List<GameObject>();
	public BuyPointBtn m_CachedBuyPointBtn;

	public UIGrid m_Grid;

	/// <summary>
	/// Duration in seconds of every slide, not a speed: fFactor is elapsed time divided by this, so
	/// 0.05 s in gives 0.5.
	/// </summary>
	float m_fMoveSpeed = 0.1f;
	/// <summary>
	/// Stagger between buttons; with four buttons the open delays are 0, 0.01, 0.02 and 0.03
	/// seconds.
	/// </summary>
	float m_fMoveTimeDelta = 0.01f;

	/// <summary>
	/// Set by Leave so repeated back touches are ignored; TitleLeaveEffect clears it at the end of
	/// the exit.
	/// </summary>
	bool m_MenuLock;
	public MainScreenControll m_MainScreenControll;
	public ShopWndControll m_ShowWndControll;

    private static List<string>				m_IabsIOS	= new List<string>();

	/// <summary>
	/// Static, so pending purchases are shared by all instances and outlive this screen being
	/// destroyed, until the server confirms their tokens.
	/// </summary>
	private static List<InAppBilling>		m_Iabs		= new List<InAppBilling>();

	// Use this for initialization
	void Start()
	{
        List<TELRELIN.GameData._IABDATA_> jpIabDatas = new List<TELRELIN.GameData._IABDATA_>();

		// No bound: records are read by index until GetByIndex returns null.
		for (int i = 0; ; ++i)
		{
			TELRELIN.GameData._IABDATA_ iabData = TELRELIN.GameData._GAMEDATA_<string, TELRELIN.GameData._IABDATA_>.GetByIndex(i);
			if (null == iabData)                  
            {
				break;
			}

            // CN servers and the local CN setting keep only Alipay records; every other server
            // keeps only GooglePlay records.
            if (GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN))
            {
                if (iabData.type != TELRELIN.GameData._IABDATA_.Type.Alipay) continue;
            }
            else
                if (iabData.type != TELRELIN.GameData._IABDATA_.Type.GooglePlay) continue;

            // JP records are only collected here and get buttons after sorting below; other
            // servers get buttons right away in data order.
            if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP) || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS))
            {
                jpIabDatas.Add(iabData);
            }
            else
            {
                BuyPointBtn btn = Instantiate(m_CachedBuyPointBtn) as BuyPointBtn;

                btn.m_Points.text = iabData.pName;
                btn.m_IabData = iabData;

				// Icon number comes from the data index i, which also counts skipped records,
				// capped at 6: i = 0 gives coin01, i = 9 gives coin06.
				int idx = i + 1;
				if (idx > 6)
					idx = 6;
				btn.m_Coinicon.spriteName = "coin0" + idx;

                btn.transform.parent = m_Grid.transform;
                btn.gameObject.SetActive(true);

                m_MenuList.Add(btn.gameObject);
            }
		}

        // Sorted by price, highest first, and the icon counts down from 6: the dearest gets
        // coin06, the sixth coin01, and any later ones stay at coin01.
        if (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS) || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            TELRELIN.GameData._IABDATA_[] jpIabDatasArray = jpIabDatas.ToArray();
            System.Array.Sort(jpIabDatasArray, delegate(TELRELIN.GameData._IABDATA_ x, TELRELIN.GameData._IABDATA_ y)
            {
                return y.nPrice.CompareTo(x.nPrice);
            });

            for (int i = 0; i < jpIabDatasArray.Length; ++i)
            {
                BuyPointBtn btn = Instantiate(m_CachedBuyPointBtn) as BuyPointBtn;

                btn.m_Points.text = jpIabDatasArray[i].pName;
                btn.m_IabData = jpIabDatasArray[i];

				int idx = 6 - i;
				if (idx < 1)
					idx = 1;
				btn.m_Coinicon.spriteName = "coin0" + idx;

                btn.transform.parent = m_Grid.transform;
                btn.gameObject.SetActive(true);

                m_MenuList.Add(btn.gameObject);
            }
        }

		// Run before hiding so buttons already show the pending state of purchases kept in the
		// static list from an earlier visit.
		UpdatePurchaseState();

		m_TitleStartPos = m_Title.transform.localPosition;				//Save origin title position
		// Parks the title 370 units left; TitleOpenEffect slides it back to the saved position.
		m_Title.transform.localPosition += new Vector3(-370, 0, 0);

		m_Title.SetActive(false);
		m_Menu.SetActive(false);

		foreach(GameObject go in m_MenuList)
		{
			// Only the x shift matters here: MenuOpenEffect keeps each button's y and z and slides
			// x from -670 to 0.
			go.transform.localPosition += new Vector3(-670, 0, 0);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Start change sence
	/// </summary>
	/// <param name="pNextWnd">next window</param>
	public void ChangeSence(string pNextWnd)
	{
		// Same staggered exit as Leave, but without checking or setting m_MenuLock.
		for (int i = m_MenuList.Count - 1; i >= 0; i--)
		{
			StartCoroutine(MenuLeaveEffect(i, pNextWnd, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
		}
	}

	/// <summary>
	/// touch back button
	/// </summary>
	public void TouchBack()
	{
        // 재화의 경우 back 버튼을 누르면 상점 메인이 뜨도록 만듬.

		Leave();
	}

	/// <summary>
	/// Statr open sence
	/// </summary>
	public void Open()
	{
		// Both roots must be active before the slide coroutines move their children.
		m_Title.SetActive(true);
		m_Menu.SetActive(true);

		StartCoroutine(TitleOpenEffect());

		for (int i = 0; i < m_MenuList.Count; ++i)
		{
			// Button i waits i times m_fMoveTimeDelta, so buttons arrive top to bottom in list
			// order.
			StartCoroutine(MenuOpenEffect(m_MenuList[i], m_fMoveTimeDelta * i));
		}

        string pProductId;
        // The product id is a string-table entry; TW_NEW reads a different entry than all other
        // servers.
        if (GData.g_ServerType == GData.SERVERTYPE.TW_NEW)
        {
            pProductId = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(0x0000016a).pString;
        }
        else
        {
            pProductId = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(0x0000015b).pString;
        }

        // This object's name and the method name are passed as the callback target, so the native
        // result comes back to onQueryInventoryFinished.
        TELRELIN.Native.RequestProduct(pProductId, name, "onQueryInventoryFinished");
	}

	/// <summary>
	/// Packs every pending purchase into two parallel arrays whose entries share an index; an empty
	/// list gives empty arrays.
	/// </summary>
	private TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InAppBilling GetSendInAppBilling()
	{
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InAppBilling protocol = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InAppBilling();

		protocol.pJson = new string[m_Iabs.Count];
		protocol.pSignature = new string[m_Iabs.Count];

		for (int i = 0; i < m_Iabs.Count; ++i)
		{
			protocol.pJson[i] = m_Iabs[i].pJson;
			protocol.pSignature[i] = m_Iabs[i].pSignature;
		}

		return protocol;
	}

	/// <summary>
	/// The input alternates json and signature, separated by semicolons with empty entries dropped:
	/// "J1;S1;J2" yields one pair (J1, S1), and the unpaired J2 is ignored.
	/// </summary>
	private void onQueryInventoryFinished(string p)
	{
		string[] pSplit = p.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		// Fewer than two entries means no purchase, and nothing is posted.
		if (pSplit.Length < 2)
		{
			return;
		}

		for (int i = 0; i + 1 < pSplit.Length; i += 2)
		{
			InAppBilling iab = new InAppBilling();

			iab.pJson = pSplit[i];
			iab.pSignature = pSplit[i+1];

			JObject data = JsonConvert.DeserializeObject<JObject>(iab.pJson);
			JToken value = null;

			if (data.TryGetValue("productId", out value))
			{
				iab.pProduct = value.ToString();
			}
			if (data.TryGetValue("purchaseToken", out value))
			{
				iab.pToken = value.ToString();
			}

			m_Iabs.Add(iab);

            // On JP servers the purchased product's price and name from game data are passed to
            // the native layer; unknown product ids are skipped.
            if (GData.g_ServerType == GData.SERVERTYPE.JP || GData.g_ServerType == GData.SERVERTYPE.JP_TEST)
            {
                TELRELIN.GameData._IABDATA_ iabData = TELRELIN.GameData._GAMEDATA_<string, TELRELIN.GameData._IABDATA_>.GetData(iab.pProduct);
                if (null != iabData)
                {
                    TELRELIN.Native.setLtvManagerPrice(iabData.nPrice, iabData.pName);
                }
            }
		}
		
		// Posts the whole pending list, not only the purchases parsed in this call.
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(GetSendInAppBilling(), this);
	}
	
	/// <summary>
	/// Only refreshes labels; m_Iabs is kept, so its purchases stay pending and are sent again with
	/// the next post.
	/// </summary>
	private void OnTimeout()
	{
		UpdatePurchaseState();
	}
	
	public void M2C_InAppBilling(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_InAppBilling protocol)
	{
        // Each confirmed token removes the first matching entry; tokens not in the list give index
        // -1 and are ignored.
        foreach (string pToken in protocol.pToken)
        {
			int nIndex = m_Iabs.FindIndex(delegate(InAppBilling iab) { return iab.pToken == pToken; });

			if (nIndex >= 0 && nIndex < m_Iabs.Count)
				m_Iabs.RemoveAt(nIndex);
		}

		UpdatePurchaseState();
	}

	/// <summary>
	/// A button matches a purchase when its record's pSku equals the parsed productId; unmatched
	/// buttons show the price formatted into one string entry, and matched ones show a fixed
	/// string.
	/// </summary>
	private void UpdatePurchaseState()
	{
		for (int i = 0; i < m_MenuList.Count; ++i)
		{
			BuyPointBtn buyPoint = m_MenuList[i].GetComponent<BuyPointBtn>();

			InAppBilling item = m_Iabs.Find( delegate(InAppBilling x) { return x.pProduct == buyPoint.m_IabData.pSku;});
			
			if (null == item)
			{
				buyPoint.m_Cashs.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(0x00000137).pString, buyPoint.m_IabData.nPrice);
			}
			else
			{
				buyPoint.m_Cashs.text = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(0x00000138).pString;
			}
		}
	}
		
	/// <summary>
	/// Only appends; no code here reads m_IabsIOS.
	/// </summary>
	void AddTransactionID(string Key)
	{
		m_IabsIOS.Add(Key);
	}
	
	private void Leave()
	{
		// Ignores repeat calls until the running exit finishes; with an empty button list no
		// coroutine starts, so the lock stays set.
		if (m_MenuLock)
		{
			return;
		}

		m_MenuLock = true;

		for (int i = m_MenuList.Count - 1; i >= 0; i--)
		{
			// The last button starts at once and button 0 waits longest, so button 0 finishes last
			// and starts TitleLeaveEffect.
			StartCoroutine(MenuLeaveEffect(i, string.Empty, m_fMoveTimeDelta * (m_MenuList.Count - 1 - i)));
		}
	}

	/// <summary>
    /// 재화 구매
	/// </summary>
	/// <param name="go"></param>
    private void OnBuyPoint(GameObject go)
    {
		// Buttons without a BuyPointBtn or billing record are ignored.
		BuyPointBtn buyPoint = go.GetComponent<BuyPointBtn>();

		if (null == buyPoint || null == buyPoint.m_IabData)
		{
			return;
		}
		
		// A purchase already pending for this SKU is sent to the server again instead of starting
		// a new store purchase.
		InAppBilling item = m_Iabs.Find( delegate(InAppBilling x) { return x.pProduct == buyPoint.m_IabData.pSku;});
		if (null == item)
		{
			// Only the listed server types start a store purchase, each passing the SKU, this
			// object as callback target and the current connection id; any other server type does
			// nothing.
			switch ( GData.g_ServerType )
			{
				case GData.SERVERTYPE.CN:
				case GData.SERVERTYPE.CN_TEST:
				case GData.SERVERTYPE.TL_EUR:
                case GData.SERVERTYPE.TL_SEA:
                case GData.SERVERTYPE.TL_SEA_TEST:
					{
						TELRELIN.GameData._CONNECTION_ connectionData = (TELRELIN.GameData._CONNECTION_)TitleControll.m_ConnectionData;
						TELRELIN.Native.AskToBuy(buyPoint.m_IabData.pSku, name, "onQueryInventoryFinished", string.Empty, 0, (int)connectionData.id);
					}
					break;

				case GData.SERVERTYPE.JP_TEST:
				case GData.SERVERTYPE.JP:
				case GData.SERVERTYPE.TL_EUR_TEST:
                case GData.SERVERTYPE.TL_SEA_TEST_TEST:
					{
						TELRELIN.GameData._CONNECTION_ connectionData = (TELRELIN.GameData._CONNECTION_)TitleControll.m_ConnectionData;
						TELRELIN.Native.AskToBuy(buyPoint.m_IabData.pSku, name, "onQueryInventoryFinished", string.Empty, 0, (int)connectionData.id);
					}
					break;
					
				// On local servers only the listed settings buy; any other setting does nothing.
				case GData.SERVERTYPE.LOCAL:
					{
						switch ( GData.g_SettingType )
						{
							case GData.SettingType.LOCAL_CN         :
							case GData.SettingType.LOCAL_CN_FENVETO   :
							case GData.SettingType.LOCAL_CN_FUTURE  :
							case GData.SettingType.LOCAL_CN_365     :
							case GData.SettingType.LOCAL_CN_PHONEGAP:
							case GData.SettingType.LOCAL_JP         :
							case GData.SettingType.LOCAL_JP_COSMOS  :
							{
								TELRELIN.GameData._CONNECTION_ connectionData = (TELRELIN.GameData._CONNECTION_)TitleControll.m_ConnectionData;
								TELRELIN.Native.AskToBuy(buyPoint.m_IabData.pSku, name, "onQueryInventoryFinished", string.Empty, 0, (int)connectionData.id);
							}
							break;
						}
					}
					break;
			}
		}
		else
		{
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(GetSendInAppBilling(), this);
			
		}
	}

	public void IOSBuySuccessResponse(string[] pTransactionIDs)
	{
	}
	
	/// <summary>
	/// Shows a dialog whose ok and cancel buttons both call IsCancel.
	/// </summary>
	void IOSBuyFail()
	{
		CommonAskWnd.CreateCommonAskWnd(
			TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(0x000003f3).pString,
			TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(0x000001b4).pString,
			IsCancel,//ok
			IsCancel//cancel
		);
	}
	
	bool IsCancel()
	{
		return true;
	}
	
	IEnumerator UnLock(float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		m_MenuLock = false;
	}

	/// <summary>
	/// Linear slide: halfway through, the title sits at its start position minus 185 on x; the
	/// final assignment snaps it exactly home, since the last frame seldom lands on factor 1.
	/// </summary>
	private IEnumerator TitleOpenEffect()
	{
		Vector3 MovDis = new Vector3(-370, 0, 0);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			m_Title.transform.localPosition = m_TitleStartPos + MovDis * (1.0f - fFactor);

			yield return new WaitForEndOfFrame();
		}

		m_Title.transform.localPosition = m_TitleStartPos;
	}

	/// <summary>
	/// Waits its stagger delay, then slides the button's x from -670 to 0 over m_fMoveSpeed
	/// seconds, keeping its y and z.
	/// </summary>
	private IEnumerator MenuOpenEffect(GameObject Obj, float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		Vector3 MovDis = new Vector3(-670, 0, 0);
		Vector3 StartPos = new Vector3(0, Obj.transform.localPosition.y, Obj.transform.localPosition.z);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;

			Obj.transform.localPosition = StartPos + MovDis * (1.0f - fFactor);

			yield return new WaitForEndOfFrame();
		}

		Obj.transform.localPosition = StartPos;
	}

	/// <summary>
	/// Runs after button 0 has left; it clears the lock and hides both roots before choosing the
	/// next screen.
	/// </summary>
	private IEnumerator TitleLeaveEffect(string pNextWnd)
	{
		Vector3 MovDis = new Vector3(-370, 0, 0);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed )
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_Title.transform.localPosition = m_TitleStartPos + MovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}

		m_Title.transform.localPosition = m_TitleStartPos + MovDis;

		m_MenuLock = false;

		m_Title.SetActive(false);
		m_Menu.SetActive(false);

		// An empty name returns to the shop window; otherwise the named window is loaded and this
		// component's parent object is destroyed.
		if (pNextWnd == string.Empty)
		{
			m_ShowWndControll.StartOpen();
		}
		else
		{
			m_MainScreenControll.LoadNextWnd(pNextWnd);

			Destroy(transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Slides button nIndex from x 0 to -670 after its delay; only index 0 goes on to the title
	/// exit.
	/// </summary>
	private IEnumerator MenuLeaveEffect(int nIndex, string pNextWnd, float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);

		Vector3 MovDis = new Vector3(-670, 0, 0);
		Vector3 StartPos = new Vector3(0, m_MenuList[nIndex].transform.localPosition.y, m_MenuList[nIndex].transform.localPosition.z);

		float fStartTime = Time.time;

		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
			
			m_MenuList[nIndex].transform.localPosition = StartPos + MovDis * fFactor;
			
			yield return new WaitForEndOfFrame();
		}

		m_MenuList[nIndex].transform.localPosition = StartPos + MovDis;

		if (nIndex == 0)
		{
			StartCoroutine(TitleLeaveEffect(pNextWnd));
		}
	}

	private void OnRequestPoint(string str)
	{
		// The string argument is not used; the request carries only the player's login id.
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_RequestPoint(){lLoginID = GData.PlayerParams.m_lLoginID}, this);
	}
}
