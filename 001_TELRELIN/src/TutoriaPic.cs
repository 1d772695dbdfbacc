/*
 * Shows a short picture tutorial of up to three pages using two NGUI sprites: m_Pic1 is the page
 * on screen and m_Pic2 already holds the next one. setType picks a region-specific atlas (JP, CN
 * or default, from GData's server and setting types) and the first two sprite names. Each onClick
 * either runs the OpenEffect coroutine or, once the last page is shown, calls onClose. OpenEffect
 * bends m_Pic1 for m_fMoveSpeed seconds, copies m_Pic2 into it and calls onNext to load the
 * following page into m_Pic2. onClose may post a C2M_ModifyFlag packet carrying one bit per
 * tutorial type, then destroys the object; m_nNowPage, m_MaxSwitch and m_bAnimate tie these steps
 * together, so setType has to run before the first click.
 */
using System;
using System.Collections;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

/// <summary>
/// Each instance runs one tutorial and ends by destroying its own GameObject; an unrecognised type
/// byte in setType, onClick or onNext destroys it as well.
/// </summary>
public class TutoriaPic : MonoBehaviour
{
    /// <summary>
    /// The values double as the byte passed to setType and as the switch labels used throughout.
    /// Each type owns a sprite range in the atlas: EXPLORE 01 to 03, PECUCHANGE 04, SKILLCOMBINE 05
    /// to 06, PVP 07 to 09.
    /// </summary>
    public enum Type : int
    {
        EXPLORE = 0,
        PECUCHANGE = 1,
        SKILLCOMBINE = 2,
        PVP = 3,
    }

    /// <summary>
    /// Page currently on screen; OpenEffect bends it and then overwrites it with m_Pic2's atlas and
    /// sprite.
    /// </summary>
    public UISprite m_Pic1;
    /// <summary>
    /// Holds the next page ahead of time so the flip can copy it into m_Pic1; after the last page
    /// onNext sets it back to the first sprite of the type.
    /// </summary>
    public UISprite m_Pic2;
    /// <summary>
    /// Only touched by Start, which hides it.
    /// </summary>
    public UISprite m_Pic3;

    /// <summary>
    /// The default of 0 matches EXPLORE, so the type reads as EXPLORE until setType runs.
    /// </summary>
    private byte m_Type = 0;
    /// <summary>
    /// Number of flips allowed before a click closes instead of flipping; reassigned from m_Type on
    /// every click (EXPLORE and PVP 2, SKILLCOMBINE 1, PECUCHANGE 0).
    /// </summary>
    private int m_MaxSwitch = 0;
    /// <summary>
    /// When true, onClose reports the finished tutorial to the server before destroying the object.
    /// </summary>
    private bool m_bTutorial = false;
    /// <summary>
    /// Set while a flip is running, so clicks made during the animation are ignored.
    /// </summary>
    private bool m_bAnimate = false;

    /// <summary>
    /// Used as a duration rather than a rate: OpenEffect divides elapsed seconds by it, so 1.0
    /// gives a one-second flip.
    /// </summary>
    private float m_fMoveSpeed = 1.0f;      // 넘기는 속도
    /// <summary>
    /// 1-based index of the page shown in m_Pic1; onNext increments it after each flip, and onClick
    /// compares m_nNowPage - 1 (flips already done) with m_MaxSwitch.
    /// </summary>
    private int m_nNowPage = 1;             // 페이지 넘김을 위한 변수

	void Start ()
    {
        // Hides the third sprite as soon as the component starts.
        m_Pic3.gameObject.SetActive(false);
	}
	
	void Update ()
    {
	
	}

    // 튜토리얼 셋팅 함수
    public void setTutorial(bool bSet)
    {
        // Only read in onClose, so it can be set at any time before the final click.
        m_bTutorial = bSet;
    }

    // 타입 셋팅에 따른 출력 함수
    public void setType(byte cType)
    {
        // Stored for onClick, onNext and onClose, which switch on the same byte.
        m_Type = cType;

        switch (m_Type)
        {
            case ((byte)TutoriaPic.Type.EXPLORE) :
                // The JP branch covers JP or JP_TEST servers, or a LOCAL server set to LOCAL_JP or
                // LOCAL_JP_COSMOS. The same three-way test (JP, then CN, then default atlas)
                // repeats in every case here and in onNext, so a new region has to be added to
                // each copy.
                if (GData.g_ServerType == GData.SERVERTYPE.JP 
                    || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP ) 
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                {
                    // Both sprites load the same atlas path through separate LoadObject calls;
                    // m_Pic1 shows page 01 and m_Pic2 preloads 02 for the first flip.
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "01";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "02";
                }
                else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                {
                    // The CN branch covers CN or CN_TEST servers, or a LOCAL server set to
                    // LOCAL_CN; only the atlas folder differs, and the sprite names match the
                    // other regions.
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "01";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "02";
                }
                else
                {
                    // Every other server type, including LOCAL with any other setting, uses the
                    // default atlas.
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "01";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "02";
                }
                break;
            case ((byte)TutoriaPic.Type.PECUCHANGE) :
                if (GData.g_ServerType == GData.SERVERTYPE.JP 
                    || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP ) 
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                {
                    // A single-page tutorial: both sprites show 04, and since onClick gives this
                    // type m_MaxSwitch 0, the first click closes without flipping.
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "04";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "04";
                }
                else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                {
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "04";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "04";
                }
                else
                {
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "04";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "04";
                }
                break;
            case ((byte)TutoriaPic.Type.SKILLCOMBINE) :
                if (GData.g_ServerType == GData.SERVERTYPE.JP
                    || GData.g_ServerType == GData.SERVERTYPE.JP_TEST
                    || (GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP)
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                {
                    // Two pages: 05 on screen and 06 preloaded for the only flip.
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "05";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "06";
                }
                else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                {
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "05";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "06";
                }
                else
                {
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "05";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "06";
                }
                break;
            case ((byte)TutoriaPic.Type.PVP) :
                if (GData.g_ServerType == GData.SERVERTYPE.JP 
                    || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                    || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                {
                    // Pages 07 and 08 are set up here; onNext supplies 09 after the first flip.
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "07";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "08";
                }
                else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                {
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "07";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "08";
                }
                else
                {
                    m_Pic1.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic1.spriteName = "07";

                    m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                    m_Pic2.spriteName = "08";
                }
                break;

            default :
                // Unity carries out Destroy after the current update, so this method still returns
                // normally.
                GameObject.Destroy(gameObject);
                break;
        }
    }

    // 클릭시 발생 함수
    void onClick()
    {
        // Clicks during a flip are dropped; OpenEffect clears the flag once the new page is in
        // place.
        if (m_bAnimate == true)
        {
            return;
        }
        
        switch (m_Type)
        {
            case ((byte)TutoriaPic.Type.EXPLORE):
                // EXPLORE flips twice, 01 to 02 to 03, and the third click closes.
                m_MaxSwitch = 2;
                break;
            case ((byte)TutoriaPic.Type.PECUCHANGE):
                // PECUCHANGE never flips; its first click closes.
                m_MaxSwitch = 0;
                break;
            case ((byte)TutoriaPic.Type.SKILLCOMBINE):
                // SKILLCOMBINE flips once, 05 to 06, and the second click closes.
                m_MaxSwitch = 1;
                break;
            case ((byte)TutoriaPic.Type.PVP):
                // PVP flips twice, 07 to 08 to 09, and the third click closes.
                m_MaxSwitch = 2;
                break;

            default:
                GameObject.Destroy(gameObject);
                break;
        }

        // Set before either branch. On the close path it stays set, which keeps further clicks out
        // until the object is gone.
        m_bAnimate = true;

        // EXPLORE trace: on page 1, 0 < 2, so it flips; on page 2, 1 < 2, so it flips; on page 3,
        // 2 < 2 is false, so it closes.
        if (m_nNowPage - 1 < m_MaxSwitch)
            StartCoroutine(OpenEffect());
        else
            onClose();        
    }

    // 스위치 함수
    void onNext()
    {
        // Incremented first, so the new value is the page now in m_Pic1, and the sprite loaded
        // below is the one after it.
        m_nNowPage++;

        switch (m_Type)
        {
            case ((byte)TutoriaPic.Type.EXPLORE):
                // After EXPLORE's first flip the page is 2, so m_Pic2 gets 2 + 1 as "03". After
                // the second flip the page is 3, so the else branch reloads 01.
                if (m_nNowPage < 3 )
                {
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        // The "00" format pads to two digits to match sprite names such as "03".
                        m_Pic2.spriteName = (m_nNowPage + 1).ToString("00");
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 1).ToString("00");
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 1).ToString("00");
                    }
                }
                else
                {
                    // No later EXPLORE page exists, so m_Pic2 returns to the first sprite and the
                    // next click closes.
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "01";
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "01";
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "01";
                    }
                }
                break;
            case ((byte)TutoriaPic.Type.PECUCHANGE):
                if (m_nNowPage < 1)
                {
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 4).ToString("00");
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 4).ToString("00");
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 4).ToString("00");
                    }
                }
                else
                {
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "04";
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "04";
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "04";
                    }
                }
                break;
            case ((byte)TutoriaPic.Type.SKILLCOMBINE):
                if (m_nNowPage < 2)
                {
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 5).ToString("00");
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 5).ToString("00");
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 5).ToString("00");
                    }
                }
                else
                {
                    // Reached with m_nNowPage at 2 after SKILLCOMBINE's only flip; m_Pic2 goes
                    // back to 05 and the next click closes.
                    if ( GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "05";
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "05";
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "05";
                    }
                }
                break;
            case ((byte)TutoriaPic.Type.PVP) :
                // After the first PVP flip the page is 2, giving 2 + 7 = "09". After the second
                // flip the page is 3, so the else branch reloads 07.
                if (m_nNowPage < 3)
                {
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 7).ToString("00");
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 7).ToString("00");
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = (m_nNowPage + 7).ToString("00");
                    }
                }
                else
                {
                    if (GData.g_ServerType == GData.SERVERTYPE.JP 
                        || GData.g_ServerType == GData.SERVERTYPE.JP_TEST 
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP )
                        || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_JP_COSMOS ))
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_jp/tutorialpic01_jp").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "07";
                    }
                    else if( GData.g_ServerType == GData.SERVERTYPE.CN || GData.g_ServerType == GData.SERVERTYPE.CN_TEST || ( GData.g_ServerType == GData.SERVERTYPE.LOCAL && GData.g_SettingType == GData.SettingType.LOCAL_CN ) )
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01_cn/tutorialpic01_cn").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "07";
                    }
                    else
                    {
                        m_Pic2.atlas = GData.dataLoadManager.LoadObject("Data/tutorialpic01/tutorialpic01").GetComponent<UIAtlas>();
                        m_Pic2.spriteName = "07";
                    }
                }

                break;

            default :
                GameObject.Destroy(gameObject);
                break;
        }        
    }

    void onClose()
    {
        // The packet is sent only for tutorial runs; the object is destroyed below in every case.
        if (m_bTutorial == true)
        {
            C2M_ModifyFlag In = new C2M_ModifyFlag();

            // del stays 0, and add carries one bit per type: EXPLORE 0x04, PECUCHANGE 0x08,
            // SKILLCOMBINE 0x10, PVP 0x20.
            In.del = 0;

            switch (m_Type)
            {
                case ((byte)TutoriaPic.Type.EXPLORE): In.add = 0x04; break;
                case ((byte)TutoriaPic.Type.PECUCHANGE): In.add = 0x08; break;
                case ((byte)TutoriaPic.Type.SKILLCOMBINE): In.add = 0x10; break;
                case ((byte)TutoriaPic.Type.PVP): In.add = 0x20; break;
            }

            // The packet goes to NetworkTask with this component as the second argument, and the
            // object is destroyed right after the call returns.
            NetworkTask.PostPacket(In, this);
        }

        GameObject.Destroy(gameObject);
    }

    // 오픈이펙트 코루틴
    IEnumerator OpenEffect()
    {
        // Uses Time.time, which is scaled game time, so the flip's length follows Time.timeScale.
        float fStartTime = Time.time;
        // Loops while the elapsed time is under m_fMoveSpeed; with a value of 0 the loop does not
        // run at all, so the division below never happens.
        while (Time.time - fStartTime < m_fMoveSpeed)
        {
            // The fraction of the flip done, rising from 0 toward 1: with m_fMoveSpeed 1.0 and
            // 0.25 s elapsed it is 0.25, and the loop exits before it reaches 1.
            float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
            // Only the z component changes over the flip; x and y stay 1 throughout.
            m_Pic1.Bend = new Vector3(1, 1, fFactor );

            // Waits until the end of the current frame, so the bend updates once per frame.
            yield return new WaitForEndOfFrame();
        }


        // The preloaded next page is copied into the front sprite before onNext replaces m_Pic2;
        // reversing the order would skip a page.
        m_Pic1.atlas = m_Pic2.atlas;
        m_Pic1.spriteName = m_Pic2.spriteName;
        // Resets Bend to zero once the new page is in m_Pic1.
        m_Pic1.Bend = new Vector3(0,0,0);

        // Cleared before onNext, so the next click is accepted as soon as the new page is shown.
        m_bAnimate = false;

        // onNext advances m_nNowPage and loads the page after this one into m_Pic2.
        onNext();

        yield break;
    }
}
