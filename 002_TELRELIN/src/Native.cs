/*
 * Bridges C# code to Java through Unity's AndroidJavaClass and AndroidJavaObject. Each public
 * wrapper opens the UnityPlayer class, reads its currentActivity static field and calls one
 * activity method by name. Nested using blocks dispose both handles when the call returns. The
 * protected helpers instead call a static method or read a static field on any Java class the
 * caller names. No state is kept between calls, because every wrapper looks up the activity anew.
 */
using UnityEngine;

namespace TELRELIN
{
    public class Native
    {
        /// <summary>
        /// Java name of Unity's Android player class. Its static currentActivity field holds the
        /// running Activity that the wrappers call into.
        /// </summary>
        private static readonly string UNITYPLAYERCLASS = "com.unity3d.player.UnityPlayer";
        private static readonly string CURRENTACTIVITY = "currentActivity";
        /// <summary>
        /// Returns a fresh AndroidJavaClass on each call. The caller owns it and must dispose it,
        /// as every wrapper here does with using.
        /// </summary>
        public static AndroidJavaClass GetUnityPlayerActivity()
        { return new AndroidJavaClass(UNITYPLAYERCLASS); }
        /// <summary>
        /// Reads the static currentActivity field from the given class handle. The returned object
        /// is also owned by the caller.
        /// </summary>
        public static AndroidJavaObject GetCurrentActivity(AndroidJavaClass UnityPlayerActivity)
        { return UnityPlayerActivity.GetStatic<AndroidJavaObject>(CURRENTACTIVITY); }

        /// <summary>
        /// Calls a static void method on the Java class named by CallerJClass, releasing the class
        /// handle when the using block ends.
        /// </summary>
        protected static void callStaticJavaVoidMethod(string CallerJClass, string method, object[] args)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(CallerJClass))
            {
                // Null or empty args take the no-argument overload, so a null array is never
                // passed on as the params list.
                if (args != null && args.Length > 0)
                    jc.CallStatic(method, args);
                else
                    jc.CallStatic(method);
            }
            return;
        }

        /// <summary>
        /// Reads back a Java boolean. If the call throws, the exception propagates instead of false
        /// being returned.
        /// </summary>
        protected static bool callStaticJavaBoolMethod(string CallerJClass, string method, object[] args)
        {
            bool bResult = false;
            using (AndroidJavaClass jc = new AndroidJavaClass(CallerJClass))
            {
                if (args != null && args.Length > 0)
                    bResult = jc.CallStatic<bool>(method, args);
                else
                    bResult = jc.CallStatic<bool>(method);
            }
            return bResult;
        }

        /// <summary>
        /// Same pattern reading back a Java int; the -1 start value is overwritten on every path
        /// that returns.
        /// </summary>
        protected static int callStaticJavaIntMethod(string CallerJClass, string method, object[] args)
        {
            int iValue = -1;
            using (AndroidJavaClass jc = new AndroidJavaClass(CallerJClass))
            {
                if (args != null && args.Length > 0)
                    iValue = jc.CallStatic<int>(method, args);
                else
                    iValue = jc.CallStatic<int>(method);
            }
            return iValue;
        }
        protected static string callStaticJavaStringMethod(string CallerJClass, string method, object[] args)
        {
            string valueRtn = null;
            using (AndroidJavaClass jc = new AndroidJavaClass(CallerJClass))
            {
                if (args != null && args.Length > 0)
                    valueRtn = jc.CallStatic<string>(method, args);
                else
                    valueRtn = jc.CallStatic<string>(method);
            }
            return valueRtn;
        }

        protected static long callStaticJavaLongMethod(string CallerJClass, string method, object[] args)
        {
            long iValue = (long)0;
            using (AndroidJavaClass jc = new AndroidJavaClass(CallerJClass))
            {
                if (args != null && args.Length > 0)
                    iValue = jc.CallStatic<long>(method, args);
                else
                    iValue = jc.CallStatic<long>(method);
            }
            return iValue;
        }

        /// <summary>
        /// Reads a static int field by name instead of calling a method.
        /// </summary>
        protected static int GetStaticJavaIntFeild(string CallerJClass, string FieldName)
        {
            int iValue = -1;
            using (AndroidJavaClass jc = new AndroidJavaClass(CallerJClass))
            {
                iValue = jc.GetStatic<int>(FieldName);
            }
            return iValue;
        }

        /// <summary>
        /// Wraps tokens in a one-element object array so the whole string[] reaches
        /// tryToConsumePurchase as a single Java argument. Passed directly, array covariance would
        /// bind it as the params array and spread each token into its own argument.
        /// </summary>
        public static void AskToConfirm(string[] tokens)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("tryToConsumePurchase", new object[] { tokens });
                }
            }
        }

        /// <summary>
        /// Forwards the product id, pTarget and pMethod to the activity's tryToStartPurchaseFlow,
        /// which is called with a boolean return type.
        /// </summary>
        public static void AskToBuy(string pProductID, string pTarget, string pMethod, string pUserID, int nPrice, int nConnnectID)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call<bool>("tryToStartPurchaseFlow", pProductID, pTarget, pMethod);
                }
            }
        }
        /// <summary>
        /// Forwards the request code and the same target and method pair to the activity's
        /// RequestProduct.
        /// </summary>
        public static void RequestProduct(string receivedStringCode, string pTarget, string pMethod)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("RequestProduct", receivedStringCode, pTarget, pMethod);
                }
            }
        }
        /// <summary>
        /// Sends the token only when it differs from the first colon-separated field of the stored
        /// one. GetLoginToken(0) gives null when nothing is stored, so any non-null token is then
        /// sent and a null token is skipped.
        /// </summary>
        public static void OverrideLoginToken(string LoginToken)
        {
            if (LoginToken != Native.GetLoginToken(0))
            {
                using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
                {
                    using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                    {
                        ajoCurrentActivity.Call("OverrideLoginToken", LoginToken);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first token field, turning null into string.Empty so callers never see null.
        /// </summary>
        public static string GetLoginToken()
        {
            string LoginToken = GetLoginToken(0);
            return (string.IsNullOrEmpty(LoginToken)) ? string.Empty : LoginToken;
        }
        /// <summary>
        /// Fetches the stored token string and splits it on ':'. For "a:b", index 1 yields "b", and
        /// a string without ':' has only index 0. A null or empty result gives null, and an index
        /// past the last field throws IndexOutOfRangeException.
        /// </summary>
        public static string GetLoginToken(int nTokenIndex)
        {
            string tokens = null;
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    tokens = ajoCurrentActivity.Call<string>("GetLoginToken");
                }
            }
            if ((tokens == null) || tokens.Equals(string.Empty) || tokens.Equals(string.Empty))
                return null;
            var tokenlist = tokens.Split(':');
            return tokenlist[nTokenIndex];
        }

        /// <summary>
        /// Logs the three arguments to the Unity console, then asks the activity to start OAuth and
        /// returns the boolean it reports.
        /// </summary>
        public static bool startOauth(string SendObject, int nLoginType, int nSrcType)
        {
            bool result = false;
            UnityEngine.Debug.Log(SendObject + " - " + nLoginType + " - " + nSrcType);
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    result = ajoCurrentActivity.Call<bool>("startOauth", SendObject, nLoginType, nSrcType);
                }
            }
            return result;
        }

        /// <summary>
        /// Forwards type, time, title and text unchanged. The bridge picks the Java method by name
        /// and by the argument types, so these must match its parameters.
        /// </summary>
        public static void setTestAlermManger(int nType, int nTime1, string pTitle1, string pContext1)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("setTestAlermManger", nType, nTime1, pTitle1, pContext1);
                }
            }
        }

        public static void CancelEnergyNotify( string pTitle1, string pContext1 )
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("CancelEnergyNotify", pTitle1, pContext1);
                }
            }
        }

        /// <summary>
        /// Passes the two title and text pairs, in this order, to CancelEggFactoryNotify.
        /// </summary>
        public static void CancelEggFactoryNotify(string pTitle1, string pContext1, string pTitle2, string pContext2)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("CancelEggFactoryNotify", pTitle1, pContext1, pTitle2, pContext2);
                }
            }
        }

        /// <summary>
        /// Both OpenUrl overloads call the same Java name. Their different argument lists reach
        /// different Java overloads.
        /// </summary>
        public static void OpenUrl(string Url, bool UseJavaScript)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("OpenUrl", Url, UseJavaScript);
                }
            }
        }
        /// <summary>
        /// Puts SendObject between the URL and the JavaScript flag, matching the three-parameter
        /// Java form.
        /// </summary>
        public static void OpenUrl(string Url, string SendObject, bool UseJavaScript)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("OpenUrl", Url, SendObject, UseJavaScript);
                }
            }
        }

        /// <summary>
        /// Forwards the URL, SendObject, id, setid and the flag in this order, and returns the Java
        /// boolean.
        /// </summary>
        public static bool OpenReportUrl(string Url, string SendObject, string id, int setid, bool UseJavaScript)
        {
            bool bResult = false;
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    bResult = ajoCurrentActivity.Call<bool>("OpenReportUrl", Url, SendObject, id, setid, UseJavaScript);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Argument order is Url, SendObject, UseJavaScript, txt, and it must match the Java
        /// ClipBoard parameters.
        /// </summary>
        public static void ClipBoard(string Url, string SendObject, bool UseJavaScript, string txt)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("ClipBoard", Url, SendObject, UseJavaScript, txt);
                }
            }
        }

        /// <summary>
        /// Forwards the four strings unchanged to the activity method of the same name.
        /// </summary>
        public static void MyCardInAppBilling(string product, string userid, string facextra, string acctsrc)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("MyCardInAppBilling", product, userid, facextra, acctsrc);
                }
            }
        }

        public static void Init(bool mycard)
        {
        }

        /// <summary>
        /// Calls SetJP_SDK with one String argument, so the Java method must take a single String.
        /// </summary>
        public static void setJPSDK()
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("SetJP_SDK", string.Empty);
                }
            }
        }
		
		public static void setCNSDK()
        {

        }
		
		public static void showPPCenter()
        {
        }

        /// <summary>
        /// Forwards the price as an int and then the user id as a string.
        /// </summary>
        public static void setLtvManagerPrice(int nPrice, string pUserID)
        {
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    ajoCurrentActivity.Call("setLtvManagerPrice", nPrice, pUserID);
                }
            }
        }

        /// <summary>
        /// Maps index 0, 1 or 2 to one of three fixed store-page URLs. Any other index, negatives
        /// included, falls through to the same URL as index 1.
        /// </summary>
        public static string GetExecutableURL(int nIndex)
        {
            switch (nIndex)
            {
                case 0:
                    return "https://play.google.com/store/apps/details?id=com.example.gameone";
                case 1:
                return "https://play.google.com/store/apps/details?id=com.example.gametwo";
                case 2:
                    return "https://play.google.com/store/apps/details?id=com.example.gamethree";
                default:
                break;
            }

            return "https://play.google.com/store/apps/details?id=com.example.gametwo";
        }

        /// <summary>
        /// Prefixes the activity's version name with "Ver.". If Java returns null, concatenation
        /// treats it as empty and the result is just "Ver.".
        /// </summary>
        public static string GetVersionName()
        {
            string pVersionName = string.Empty;
            using (AndroidJavaClass ajcUnityActivity = Native.GetUnityPlayerActivity())
            {
                using (AndroidJavaObject ajoCurrentActivity = Native.GetCurrentActivity(ajcUnityActivity))
                {
                    pVersionName = ajoCurrentActivity.Call<string>("GetVersionName");
                }
            }
            return "Ver." + pVersionName;
        }
    }
}
