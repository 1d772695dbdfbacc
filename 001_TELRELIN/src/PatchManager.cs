/*
 * Inspector component that holds the chosen server, login and patch modes and derives hosts, URLs
 * and server IDs from them with switches. Each web URL getter maps BOD and BOD_STG to live pages
 * and FY_ONLY and BOD_TST to test pages, while NONE and FY get the URLDEFAULT placeholder.
 * ServerList is the only getter that also depends on LoginType.
 */
using UnityEngine;

public class PatchManager : MonoBehaviour
{
	/// <summary>
	/// FY and FY_ONLY share one host, and NONE returns an empty string.
	/// </summary>
	public string HttpRemoteHost
	{
		get
		{
			switch (m_ServerType)
			{
				case SERVERTYPE.NONE:
					return string.Empty;
				case SERVERTYPE.FY:
				case SERVERTYPE.FY_ONLY:
					return "203.0.113.7/SMP01";
				case SERVERTYPE.BOD:
					return "patch.portal.example";
				case SERVERTYPE.BOD_STG:
					return "stg-patch.portal.example";
				case SERVERTYPE.BOD_TST:
					return "test-patch.portal.example";
				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// NONE has no case and falls to the loopback address.
	/// </summary>
	public string OauthRemoteHost
	{
		get
		{
			switch (m_ServerType)
			{
				case SERVERTYPE.FY:
				case SERVERTYPE.FY_ONLY:
					return "203.0.113.7";
				case SERVERTYPE.BOD:
					return "203.0.113.8";
				case SERVERTYPE.BOD_STG:
					return "203.0.113.9";
				case SERVERTYPE.BOD_TST:
					return "203.0.113.10";
				default:
					return "127.0.0.1";
			}
		}
	}

	/// <summary>
	/// Constant for every server type.
	/// </summary>
	public ushort OauthRemotePort
	{
		get
		{
			return 42002;
		}
    }


    /// <summary>
    /// Builds a new array on each call. Examples: ONE_TOUCH with FY gives {7}, and GENERAL_LOGIN
    /// with NONE gives all of 0 to 7. The outer default is reached only by LOGINTYPE values outside
    /// the two members.
    /// </summary>
    public uint[] ServerList
    {
        get
        {
            switch (LoginType)
            {
                case LOGINTYPE.ONE_TOUCH:
                    switch (m_ServerType)
                    {
                        case SERVERTYPE.BOD:
                            return new uint[] { 1, 2 };
                        case SERVERTYPE.BOD_STG:
                            return new uint[] { 5 };
                        case SERVERTYPE.BOD_TST:
                            return new uint[] { 6 };
                        default:
                            return new uint[] { 7 };
                    }
                case LOGINTYPE.GENERAL_LOGIN:
                    switch (m_ServerType)
                    {
                        case SERVERTYPE.BOD:
                            return new uint[] { 1, 2, 7 };
                        case SERVERTYPE.BOD_STG:
                            return new uint[] { 5, 7 };
                        case SERVERTYPE.BOD_TST:
                            return new uint[] { 6, 7 };
                        case SERVERTYPE.FY_ONLY:
                            return new uint[] { 7 };
                        default:
                            return new uint[] { 0, 1, 2, 3, 4, 5, 6, 7 };
                    }
                default:
                    return new uint[] { 0, 1, 2, 3, 4, 5, 6, 7 };
            }
        }
    }

	public string NewsURL
	{
		get
		{
			switch (m_ServerType)
			{
				case SERVERTYPE.BOD:
				case SERVERTYPE.BOD_STG:
					return "http://game.portal.example/gamenews";
				case SERVERTYPE.FY_ONLY:
				case SERVERTYPE.BOD_TST:
					return "http://test-game.portal.example/gamenews";
				default:
					return URLDEFAULT;
			}
		}
	}

	public string ReportURL
	{
		get
		{
			switch (m_ServerType)
			{
				case SERVERTYPE.BOD:
				case SERVERTYPE.BOD_STG:
					return "http://game.portal.example/gamesupport";
				case SERVERTYPE.FY_ONLY:
				case SERVERTYPE.BOD_TST:
					return "http://test-game.portal.example/gamesupport";
				default:
					return URLDEFAULT;
			}
		}
	}

	public string AccountSetupUrl
	{
		get
		{
			switch (m_ServerType)
			{
				case SERVERTYPE.BOD:
				case SERVERTYPE.BOD_STG:
					return "http://auth.portal.example/auth.php";
				case SERVERTYPE.FY_ONLY:
				case SERVERTYPE.BOD_TST:
					return "http://test-auth.portal.example/auth.php";
				default:
					return URLDEFAULT;
			}
		}
	}

	public string AccountBundleUrl
	{
		get
		{
			switch (m_ServerType)
			{
				case SERVERTYPE.BOD:
				case SERVERTYPE.BOD_STG:
					return "https://www.partner.example/clients/portal/active_entry";
				case SERVERTYPE.FY_ONLY:
				case SERVERTYPE.BOD_TST:
					return "http://sandbox.partner.example/clients/portal/active_entry";
				default:
					return URLDEFAULT;
			}
		}
	}

	public enum LOGINTYPE
	{
		GENERAL_LOGIN,
		ONE_TOUCH,
	}

	public enum BEFOREPATCH
	{
		GENERAL,
		AIMING,
	}

	public enum PATCHTYPE
	{
		ALL_DOWNLOAD,
		PART_DOWNLOAD,
	}

	/// <summary>
	/// new on an enum yields its zero member, so the defaults are GENERAL_LOGIN, GENERAL and
	/// ALL_DOWNLOAD.
	/// </summary>
	public LOGINTYPE LoginType = new LOGINTYPE();
	public BEFOREPATCH BeforePatch = new BEFOREPATCH();
	public PATCHTYPE PatchType = new PATCHTYPE();

	public enum SERVERTYPE
	{
		NONE,
		FY,
		FY_ONLY,
		BOD,
		BOD_STG,
		BOD_TST,
	}

	/// <summary>
	/// Zero value NONE, which makes HttpRemoteHost empty and every URL getter return URLDEFAULT.
	/// </summary>
	public SERVERTYPE m_ServerType = new SERVERTYPE();

	public bool m_bSkipTitle = true;
	public bool m_bPromotionCamera = false;

	/// <summary>
	/// Placeholder returned by the URL getters for server types without a configured page.
	/// </summary>
	public const string URLDEFAULT = "Not Setup yet.";

}
