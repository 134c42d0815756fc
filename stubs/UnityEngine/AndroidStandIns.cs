// Stand-in for the Java classes the Android SDK bridge (SDKAndroid, PhoneTool) calls: the Unity player and its
// activity, the SDK's callback-name holder FnSdkUnityFunction, and PhoneTools. Login answers at once through
// SendMessage on the receiver object; pay answers unpaid; the other calls are logged.
namespace UnityEngine
{
	[JavaClass("com.unity3d.player.UnityPlayer")]
	public class JavaUnityPlayer
	{
		public static JavaUnityPlayerActivity currentActivity = new JavaUnityPlayerActivity();
	}

	/// The callback method names the activity sends to the receiver object, set by the game before login.
	[JavaClass("com.ahshs.union.FnSdkUnityFunction")]
	public class JavaFnSdkUnityFunction
	{
		public static string LoginComplete, LoginError, LoginOutSuccess;
	}

	[JavaClass("com.phonetools.PhoneTools")]
	public class JavaPhoneTools
	{
		public static string getPhoneBrand() { return "StandIn"; }
		public static string getNetWorkType(object activity) { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ? "MOBILE" : "WIFI"; }
	}

	[JavaClass("com.unity3d.player.UnityPlayerActivity")]
	public class JavaUnityPlayerActivity
	{
		public bool mIsDebug;
		public string GetPid = "0";
		string m_Receiver;
		bool m_LoggedIn;
		int m_Logins;

		static void Log(string call) { Debug.Log("Java activity: " + call); }
		/// UnitySendMessage: the method on the receiver object, with the message.
		void Send(string method, string message)
		{
			GameObject go = string.IsNullOrEmpty(m_Receiver) ? null : GameObject.Find(m_Receiver);
			if (go == null || string.IsNullOrEmpty(method)) { Log("no receiver for callback " + method + " on " + m_Receiver); return; }
			// Delivers the callback at once, inside the Java call that sends it, while Android's
			// UnityPlayer.UnitySendMessage queues the message to run later on Unity's main thread.
			go.SendMessage(method, message);
		}

		public void setAndroidCallbackUnityObjectName(string name) { m_Receiver = name; }
		public void login()
		{
			m_Logins++;
			m_LoggedIn = true;
			Log("login user" + m_Logins);
			Send(JavaFnSdkUnityFunction.LoginComplete, "{\"uid\":\"" + (10000 + m_Logins) + "\",\"username\":\"user" + m_Logins + "\",\"token\":\"standin-token-" + m_Logins + "\"}");
		}
		public void switchUser() { Log("switchUser"); logout(); login(); }
		public void logout() { m_LoggedIn = false; Log("logout"); Send(JavaFnSdkUnityFunction.LoginOutSuccess, "{}"); }
		public bool CheckLogin() { return m_LoggedIn; }
		public void pay(string productName, string productDesc, string price, string productCount, int rate, string productId,
			string coinName, string serverId, string roleName, string roleId, string level, string callbackInfo)
		{ Log("pay " + productName + " x" + productCount + " " + price + ": unpaid (the stand-in takes no payment)"); }
		public void PayQuota(int money, string callbackMsg) { Log("PayQuota " + money + " " + callbackMsg + ": unpaid (the stand-in takes no payment)"); }
		public void NoNetAlert(string title, string msg) { Log("NoNetAlert " + title + ": " + msg); }
		public void checkUpdate() { Log("checkUpdate: up to date"); }
		public void showFloatBar() { Log("showFloatBar"); }
		public void hideFloatBar() { Log("hideFloatBar"); }
		public void toSetNet() { Log("toSetNet"); }
		/// This machine's memory, what the game uses of it, and what is left beside the game.
		public string getTotalMemory() { return (System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20) + "MB"; }
		public string getAviMemory() { return ((System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - System.Environment.WorkingSet) >> 20) + "MB"; }
		public string getApiMemory() { return (System.Environment.WorkingSet >> 20) + "MB"; }
		public void RegisterReceiver() { Log("RegisterReceiver"); }
		public void UnRegisterReceiver() { Log("UnRegisterReceiver"); }
		public bool CheckPlatformExitDialog() { return false; }
		public void showExitDialog() { Log("showExitDialog"); }
		public void releaseSDKAndExitApp() { Log("releaseSDKAndExitApp"); }
		public void logLoginFinish() { Log("logLoginFinish"); }
		public void logSelectServer(string roleLevel, string userName, string serverId) { Log("logSelectServer " + roleLevel + " " + userName + " " + serverId); }
		public void logCreateRole(string roleId, string roleName, string serverId, string serverName) { Log("logCreateRole " + roleId + " " + roleName + " " + serverId + " " + serverName); }
		public void logEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName) { Log("logEnterGame " + roleId + " " + roleName + " " + roleLevel + " " + serverId + " " + serverName); }
		public void logRoleLevel(string roleLevel, string serverId) { Log("logRoleLevel " + roleLevel + " " + serverId); }
		public string GetPackageName() { return "com.example.game"; }
		public void XiaoMiPush(string appId, string appKey) { Log("XiaoMiPush " + appId); }
		public void disablePushFileLog() { Log("disablePushFileLog"); }
		public void setAlias(string alias) { Log("setAlias " + alias); }
		public void unsetAlias(string alias) { Log("unsetAlias " + alias); }
		public void subscribe(string topic) { Log("subscribe " + topic); }
		public void unsubscribe(string topic) { Log("unsubscribe " + topic); }
		public void setAcceptTime(int startHour, int startMin, int endHour, int endMin) { Log("setAcceptTime " + startHour + ":" + startMin + "-" + endHour + ":" + endMin); }
		public void pausePush() { Log("pausePush"); }
		public void InitXunfeiSDK() { Log("InitXunfeiSDK"); }
		public void StartRecognition() { Log("StartRecognition"); }
		public void StopActivity() { Log("StopActivity"); }
	}
}
