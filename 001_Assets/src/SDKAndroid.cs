using UnityEngine;
using System;
using LitJson;

/// <summary>
/// Lazily created singleton. The constructor is private, so Instance is the only way to bind the
/// static Java class handle.
/// </summary>
public class PhoneTool{
	static AndroidJavaClass mAndroidClass = null;
	private PhoneTool(){
		mAndroidClass = new AndroidJavaClass("com.phonetools.PhoneTools");
	}
	private static PhoneTool _instance = null;
	public static PhoneTool Instance {
		get {
			if(_instance == null){
				_instance = new PhoneTool();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Returns whatever the Java getPhoneBrand method reports, despite this method's name.
	/// </summary>
	public string PhoneModel(){
		return (string)mAndroidClass.CallStatic<string>("getPhoneBrand"); 
	}
}

/// <summary>
/// Forwards calls to the current Unity activity on Android. Every instance method goes through
/// mAndroidPlugin, which is set only in the constructor.
/// </summary>
public class SDKAndroid{
	static AndroidJavaClass mAndroidClass = null;
	static AndroidJavaObject mAndroidPlugin = null;
	static AndroidJavaClass mUnityFunctionClass = null;
	
	string FnSdkUnityFuncString = "com.ahshs.union.FnSdkUnityFunction";
	
	/// <summary>
	/// The handles are static but are assigned here, so they stay null until Instance is first
	/// read.
	/// </summary>
	private SDKAndroid(){
		mAndroidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		mAndroidPlugin = mAndroidClass.GetStatic<AndroidJavaObject>("currentActivity");
		mUnityFunctionClass = new AndroidJavaClass(FnSdkUnityFuncString);
	}

	
	private static SDKAndroid mInstance = null;
	public static SDKAndroid Instance{
		get{
			if(mInstance == null){
				mInstance = new SDKAndroid();
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// 获取ServerId，从android本地获取
	/// </summary>
	/// <returns>The server identifier.</returns>
	public int GetServerId(){
		// Returns 0 when no server has been saved yet.
		return PlayerPrefs.GetInt("serverId", 0);
	}
	
	/// <summary>
	/// 获取UserName,从ＰｌａｙｅｒＰｒｅｆｓ本地获取
	/// </summary>
	/// <returns>The user name.</returns>
	public string GetUserName(){
		// Returns the PlayerPrefs default when SetUserName has never run.
		return PlayerPrefs.GetString("username"); 
	}
	
	/// <summary>
	/// 设置UserName,到PlayerPrefs本地
	/// </summary>
	/// <param name="userName">User name.</param>
	public void SetUserName(string userName){
		// Save is called right away so the name survives if the process is killed before a normal
		// quit.
		PlayerPrefs.SetString("username",userName); 
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// 设置SreverId，到PlayerPrefs本地
	/// </summary>
	/// <param name="serId">Ser identifier.</param>
	public void SetServerId(int serId){
		PlayerPrefs.SetInt("serverId",serId); 
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// 设置SDK是否开启Debug,Debug模式下Pay支付价格是0.01元
	/// </summary>
	/// <param name="isDebug">If set to <c>true</c> is debug.</param>
	public void SetSDKDebug(bool isDebug){
		// Sets a Java field on the activity rather than calling a method. The field name must
		// match exactly.
		mAndroidPlugin.Set<bool>("mIsDebug",isDebug);
	}
	
	/// <summary>
	/// 调用后，返回当前android包里渠道ID号字符窜
	/// </summary>
	/// <returns>The platform identifier.</returns>
	public string GetPlatformId_Str(){
		// Reads a field named GetPid. This is not a method call.
		string GetPidString = mAndroidPlugin.Get<string>("GetPid");
		return GetPidString; 
	}
	
	/// <summary>
	/// 调用SDK登录
	/// </summary>
	/// <param name="receiver">Receiver.</param>
	/// <param name="CompleteFunc">Complete func.</param>
	/// <param name="ErrorFunc">Error func.</param>
	public void Login(string receiver,string CompleteFunc,string ErrorFunc, string LoginOutSuccess){
		// The receiver object and callback method names are stored before "login" is called, so a
		// result that comes back during login can reach them.
		Debug.Log("Login"); 
		mAndroidPlugin.Call("setAndroidCallbackUnityObjectName",receiver);
		mUnityFunctionClass.SetStatic<string>("LoginComplete",CompleteFunc);
		mUnityFunctionClass.SetStatic<string>("LoginError",ErrorFunc);
		mUnityFunctionClass.SetStatic<string>("LoginOutSuccess",LoginOutSuccess);
		mAndroidPlugin.Call("login");
	}
	
	/// <summary>
	/// 不同设置回到方法名登录
	/// </summary>
	public void Login(){
		// No callback names are set here. The Java side uses the names left by an earlier Login or
		// SwitchAccount call.
		Debug.Log("Login"); 
		mAndroidPlugin.Call("login");
	}

	/// <summary>
	/// 调用SDK切换账户接口
	/// </summary>
	/// <param name="receiver">Receiver.</param>
	/// <param name="CompleteFunc">Complete func.</param>
	/// <param name="ErrorFunc">Error func.</param>
	public void SwitchAccount(string receiver,string CompleteFunc,string ErrorFunc, string LoginOutSuccess){
		Debug.Log("SwitchAccount"); 
		mAndroidPlugin.Call("setAndroidCallbackUnityObjectName",receiver);
		mUnityFunctionClass.SetStatic<string>("LoginComplete",CompleteFunc);
		mUnityFunctionClass.SetStatic<string>("LoginError",ErrorFunc);
		mUnityFunctionClass.SetStatic<string>("LoginOutSuccess",LoginOutSuccess);
		mAndroidPlugin.Call("switchUser");
	}

	public bool CheckLogin(){
		Debug.Log("CheckLogin");
		return mAndroidPlugin.Call<bool>("CheckLogin");
	}
	
	/// <summary>
	/// 调用支付接口发起支付到第三方平台
	/// </summary>
	/// <param name="productName">Product name.</param>
	/// <param name="productDesc">Product desc.</param>
	/// <param name="price">Price.</param>
	/// <param name="productCount">Product count.</param>
	/// <param name="rate">Rate.</param>
	/// <param name="productId">Product identifier.</param>
	/// <param name="coinName">Coin name.</param>
	/// <param name="serverId">Server identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="level">Level.</param>
	/// <param name="callbackInfo">Callback info.</param>
	public void Pay(string productName, string productDesc, string price,
                              string productCount, int rate, string productId,
	 						  string coinName, string serverId, string roleName, 
	                          string roleId, string level, string callbackInfo){
		// Arguments go to the Java method by position. rate is the only int, so changing the order
		// or the types changes which Java signature is matched.
		mAndroidPlugin.Call("pay", productName, productDesc, price,
                              productCount, rate, productId,
	 						  coinName, serverId, roleName, 
	                          roleId, level, callbackInfo);
	}
	
	/// <summary>
	/// 调用定额支付接口
	/// </summary>
	/// <param name="money">Money.</param>
	/// <param name="callbackMsg">Callback message.</param>
	public void PayQuota(int money, string callbackMsg){
		// money is sent as an int.
		mAndroidPlugin.Call("PayQuota",money,callbackMsg);
	}
	
	/// <summary>
	/// 检测更新
	/// </summary>
	public void Update(){
		// This class is not a MonoBehaviour, so Unity never calls Update by itself. It runs only
		// when called explicitly.
		mAndroidPlugin.Call("checkUpdate");
	}

	/// <summary>
	/// 在显示登录界面出漂浮小助手
	/// </summary>
	public void showAssistant(){
		mAndroidPlugin.Call("showFloatBar");
	}
	
	public void hideAssistant(){
		mAndroidPlugin.Call("hideFloatBar");
	}

	/// <summary>
	/// 检测到没有网络后，可以调用设置
	/// </summary>
	public void setNetMode(){
		mAndroidPlugin.Call("toSetNet");
	}
	
	public string GetTotalMem(){
		return mAndroidPlugin.Call<string>("getTotalMemory");
	}
	
	public string GetAvliMem(){
		return mAndroidPlugin.Call<string>("getAviMemory");
	}
	
	public string GetApiMem(){
		// Off Android this returns a fixed placeholder string.
		if(Application.platform == RuntimePlatform.Android)
			return mAndroidPlugin.Call<string>("getApiMemory");
		else 
			return "pc mem";
	}
	
	/// <summary>
	/// 注册网络状态监控
	/// </summary>
	public void RegisterNet(){
		mAndroidPlugin.Call("RegisterReceiver");
	}
	
	/// <summary>
	/// 解除注册网络状态监控
	/// </summary>
	public void UnRegisterNet(){
		mAndroidPlugin.Call("UnRegisterReceiver");
	}
	
	/// <summary>
	/// 无法链接网络弹出提示Android提示框
	/// </summary>
	/// <param name="Title">Title.</param>
	/// <param name="msg">Message.</param>
	public void NoNetAlert(string Title, string msg){
		mAndroidPlugin.Call("NoNetAlert",Title,msg);
	}

	public string GetNetMode(){
		// A new class handle is made on every call. The activity is passed in as the Java-side
		// argument.
		AndroidJavaClass tools = new AndroidJavaClass("com.phonetools.PhoneTools");
		string ret = tools.CallStatic<string>("getNetWorkType",mAndroidPlugin);
		tools.Dispose();
		Debug.Log("GetNetMode: " + ret);
		// The result is lower-cased, so callers should compare against lower-case network names.
		return ret.ToLower();
	}

	/// <summary>
	/// 检测当前平台是否需要提示用户退出游戏
	/// </summary>
	public bool CheckPlatformExitDialog(){
		// True means the platform wants its own exit prompt. Call ShowExitDialog instead of
		// quitting directly.
		return mAndroidPlugin.Call<bool>("CheckPlatformExitDialog");
	}

	/// <summary>
	/// 直接弹出平台退出提示框
	/// </summary>
	public void ShowExitDialog(){
		mAndroidPlugin.Call("showExitDialog");
	}
	
	
	/// <summary>
	/// 释放SDK并退出Unity游戏应用
	/// </summary>
	public void ReleaseSDKAndExitApp(){
		mAndroidPlugin.Call("releaseSDKAndExitApp");
	}

	public void Logout(){
		mAndroidPlugin.Call("logout");
	}
	
	/// <summary>
	/// 登录完成(日志统计专用)
	/// </summary>
	public void LogLoginFinish(){
		Debug.Log("LogLoginFinish");
		mAndroidPlugin.Call("logLoginFinish");
	}
	
	/// <summary>
	/// 选择服务器；玩家从选服界面选择某服务器后，调用此方法(日志统计专用)
	/// </summary>
	public void LogSelectServer(string roleLevel,string userName, string serverId ){
		Debug.Log("LogSelectServer");
		mAndroidPlugin.Call("logSelectServer",roleLevel,userName,serverId);
	}
	
	/// <summary>
	/// 创建角色日志(日志统计专用)
	/// 创建角色后调用CommonPlatform的此方法，统计创建角色日志
	/// </summary>
	public void LogCreateRole(string roleId,string roleName,string serverId,string serverName){
		Debug.Log("LogCreateRole");
		mAndroidPlugin.Call("logCreateRole",roleId,roleName,serverId,serverName);
	}

	/// <summary>
	/// 进入游戏统计日志(日志统计专用)
	/// 如果是创建角色后立即进入游戏，调用此方法的同时，不需要调用createRole
	/// 如果是登录后选角色进入游戏，则不需要调用此方法，服务器到验证sid时自动log
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="serverId">Server identifier.</param>
	/// <param name="serverName">Server name.</param>
	public void LogEnterGame(string roleId,string roleName,string roleLevel,string serverId,string serverName){
		Debug.Log("LogEnterGame");
		// This call takes roleLevel, which LogCreateRole does not.
		mAndroidPlugin.Call("logEnterGame",roleId,roleName,roleLevel,serverId,serverName);
	}

	/// <summary>
	/// 记录角色跨进级别日志(日志统计专用)
	/// 当角色从N级升级到N+1级时，调用的方法，用于统计玩家角色等级分布
	/// </summary>
	/// <param name="roleLevel">Role level.</param>
	/// <param name="serverId">Server identifier.</param>
	public void LogRoleLevel(string roleLevel,string serverId){
		// Meant to be called once for each single-level step, so the level distribution counts
		// every level reached.
		Debug.Log("LogRoleLevel,roleLevel:" + roleLevel + " serverId:" +  serverId);
		mAndroidPlugin.Call("logRoleLevel",roleLevel,serverId);
	}

	public string GetPackageName(){
		string mPackageName = mAndroidPlugin.Call<string>("GetPackageName");
		return mPackageName;
	}
	
	#region XiaoMi Push Mehtod
	/// <summary>
	/// 小米推送服务初始化
	/// </summary>
	/// <param name="appId">App identifier.</param>
	/// <param name="appKey">App key.</param>
	public void StartPushService(string appId, string appKey){
		mAndroidPlugin.Call("XiaoMiPush",appId, appKey);
	}
	
	/// <summary>
	/// 关闭Push推送sdk日志
	/// </summary>
	public void disablePushFileLog(){
		mAndroidPlugin.Call("disablePushFileLog");
	}
	
	/// <summary>
	/// 设置别名, 客户端可以通过别名向服务端发送推送消息
	/// </summary>
	/// <param name="alias">Alias.</param>
	public void setAlias(string alias){
		mAndroidPlugin.Call("setAlias", alias);
	}
	
	/// <summary>
	/// 取消别名。
	/// </summary>
	/// <param name="alias">Alias.</param>
	public void unsetAlias(string alias){
		mAndroidPlugin.Call("unsetAlias", alias);
	}
	
	/// <summary>
	/// 订阅主题后，客户端才可以收到该主题的消息，单地区取消订阅后，本地将收不到相关主题的消息。
	/// </summary>
	/// <param name="topic">Topic.</param>
	public void subscribe(string topic){
		mAndroidPlugin.Call("subscribe", topic);
	}
	
	/// <summary>
	/// 取消订阅主题，服务器那边就不会推送消息到本地。
	/// </summary>
	/// <param name="topic">Topic.</param>
	public void unsubscribe(string topic){
		mAndroidPlugin.Call("unsubscribe", topic);
	}
	
	/// <summary>
	/// 推送通知接收时段
	/// </summary>
	/// <param name="startHour">Start hour.</param>
	/// <param name="startMin">Start minute.</param>
	/// <param name="endHour">End hour.</param>
	/// <param name="endMin">End minute.</param>
	public void setAcceptTime(int startHour, int startMin, int endHour, int endMin){
		// Hours and minutes are passed to the push SDK exactly as given.
		mAndroidPlugin.Call("setAcceptTime", startHour, startMin, endHour, endMin);
	}
	
	/// <summary>
	/// 暂停接受通知
	/// </summary>
	public void pausePush(){
		mAndroidPlugin.Call("pausePush");
	}
	#endregion
	
	#region Xun Fei Voice
	public void InitXunfeiSDK() {
		mAndroidPlugin.Call ("InitXunfeiSDK");
	}

	public void StartRecognition() {
		mAndroidPlugin.Call ("StartRecognition");
	}
	#endregion
	
	public void StopActivity() {
		mAndroidPlugin.Call ("StopActivity");
	}
	
}
