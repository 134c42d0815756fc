/*
 * Holds the endpoint addresses, request parameter keys, fixed parameter values and numeric codes
 * that requests are built from. They are private constants exposed through static read-only
 * properties. Every member is static, so callers read values straight from the class with no
 * instance and no required order of calls. Apart from EventId, each property returns a constant or
 * a literal. EventId reads a static field that this class sets to "0" and never writes.
 */
using UnityEngine;

namespace velmetra.Constant
{
	//配置常量类
	public class ConfigConst
	{
		#region 请求地址
		/// <summary>
		/// Base address for the production API; _testUrl below is its counterpart, and both are
		/// exposed so callers pick which one to build requests on.
		/// </summary>
		private const string _formalUrl="https://api.gamesdk.example/u/";//正式
		private const string _testUrl="https://api-test.gamesdk.example/u/";
		#endregion

		#region 静默登录请求地址
		/// <summary>
		/// Exposed through AutoUrl; unlike _formalUrl it is a full service path rather than a base
		/// address.
		/// </summary>
		private const string _autoUrl="https://api.gamesdk.example/service/user/auto_login/";
		#endregion

		#region 充值地址
		/// <summary>
		/// Exposed through DepositUrl; it ends in a slash, so anything appended to it follows the
		/// path directly.
		/// </summary>
		private const string _depositUrl="https://api.gamesdk.example/page/pay/order/";
		#endregion

		#region 数据统计日志地址
		/// <summary>
		/// Each statistics address in this region has a matching static property, from
		/// UserLoginLogUrl through OnlineLogUrl, that returns it unchanged.
		/// </summary>
		private const string _userLoginLogUrl="http://pcdcs.gamesdk.example/user_login.php";//用户登录统计接口
		private const string _openGameLogUrl="http://pcdcs.gamesdk.example/activity_open.php";//活跃度统计接口
		private const string _openLoginViewLogUrl="http://pcdcs.gamesdk.example/activity_before_login.php";//每次打开登录页面的统计
		private const string _userServerLogUrl="http://pcdcs.gamesdk.example/user_server_login.php";//用户进入服务器统计接口
		private const string _userCreateRoleLogUrl="http://pcdcs.gamesdk.example/user_create_role.php";//用户创建角色情况统计接口
		private const string _roleLevelLogUrl="http://pcdcs.gamesdk.example/role_level.php";//玩家等级统计接口
		private const string _onlineLogUrl="http://pcdcs.gamesdk.example/user_online.php";//用户在线情况统计接口
		#endregion

		#region 字段常量值
		/// <summary>
		/// Read through DeviceType; because it is a constant, every caller reports the same
		/// platform type.
		/// </summary>
		private const string _deviceType="PC";//对应platformType,固定值
		private const string _displayValue="PC";//接口中display 对应的state=pc时，display=PC
		private const string _mno="";
		private const string _nm="";
		private const string _onlineState="1";
		private const string _sdkVersion="2.1.1";
		private const string _appVersion="";
		#endregion

		#region 请求字段名
		/// <summary>
		/// Each constant from here on is the literal key a request uses for one value, and each has
		/// a matching public property that returns it.
		/// </summary>
		private const string _clientIdFieldName="client_id";
		private const string _deviceIdFieldName="device_id";
		private const string _channelIdFieldName="channel_id";
		private const string _responseTypeFieldName="response_type";
		private const string _redirectUriFieldName="redirect_uri";
		private const string _displayFieldName="display";

		private const string _didFieldName="did";
		private const string _appVersionFieldName="appVersion";
		private const string _sdkVersionFieldName="sdkVersion";
		private const string _deviceFieldName="device";
		private const string _osVersionFieldName="osVersion";
		private const string _nmFieldName="nm";
		private const string _mnoFieldName="mno";
		private const string _serverIdFieldName="serverId";
		private const string _areaIdFieldName="areaId";
		private const string _screenFieldName="screen";
		private const string _osFieldName="os";
		/// <summary>
		/// The only key constant without a leading underscore; MacFieldName returns it.
		/// </summary>
		private const string macFieldName="mac";
		private const string _packageTypeFieldName="packageType";
		private const string _autoStrFieldName="autoStr";
		private const string _returnTypeFieldName="returnType";

		private const string _captchaIdFieldName="captchaId";
		private const string _captchaFieldName="captcha";

		
		/// <summary>
		/// TimeStampFieldName returns this, so the property name and the key sent on the wire
		/// differ.
		/// </summary>
		private const string _timeStampFieldName="time";
		private const string _flagFieldName="flag";
		private const string _dataFieldName="data";
		/// <summary>
		/// The wire key is comeFrom, not platform; PlatFormFieldName returns it.
		/// </summary>
		private const string _platformFieldName="comeFrom";

		#region 统计相关
		/// <summary>
		/// RoleLevelFieldName reads this constant, so renaming it means updating that getter too.
		/// </summary>
		private const string _roleLvelFieldName="roleLevel";
		private const string _roleNameFieldName="roleName";
		private const string _gameIdFieldName="gameId";
		private const string _onlineStateFieldName="onlineState";
		#endregion
		#endregion

		#region 请求参数中的返回值
		/// <summary>
		/// Values sent for keys, not keys themselves: ResponseTypeValue returns this one and
		/// RedirectUriValue the next.
		/// </summary>
		private const string _responseTypeValue="token";
		private const string _redirectUriValue="http://api.sy.gameportal.example";//_packageType=hengban时的固定值
		#endregion

		#region 错误码
		/// <summary>
		/// These codes are plain ints read through properties of the same name, so callers compare
		/// them as numbers, not strings.
		/// </summary>
		private const int _reNeedVerifyCodeNum=3000;
		private const int _needVerifyCodeNum=3001;
		/// <summary>
		/// Sits in the error-code region but is a separate value, exposed as PlatformPCId.
		/// </summary>
		private const int _platformPCId=4;
		#endregion

		//密钥
		private const string _keyString="YOUR_KEY_STRING";

		/// <summary>
		/// Each property from here returns its backing value with no caching or checks; because the
		/// values are const, editing one reaches every caller on the next build of this assembly.
		/// </summary>
		public static string FormalUrl{
			get{return _formalUrl;}
		}

		public static string TestUrl{
			get{return _testUrl;}
		}

		public static string DepositUrl{
			get{return _depositUrl;}
		}

		public static string ClientIdFieldName
		{
			get{return _clientIdFieldName;}
		}

		public static string DeviceIdFieldName
		{
			get{return _deviceIdFieldName;}
		}

		public static string ChannelIdFieldName
		{
			get{return _channelIdFieldName;}
		}

		public static string ResponseTypeFieldName
		{
			get{return _responseTypeFieldName;}
		}

		public static string RedirectUriFieldName
		{
			get{return _redirectUriFieldName;}
		}

		public static string DisplayFieldName
		{
			get{return _displayFieldName;}
		}

		/// <summary>
		/// The key is the short form did, while DeviceIdFieldName above returns a different key,
		/// device_id.
		/// </summary>
		public static string DidFieldName
		{
			get{return _didFieldName;}
		}

		public static string PackageTypeFieldName
		{
			get{return _packageTypeFieldName;}
		}

		public static string AutoStrFieldName
		{
			get{return _autoStrFieldName;}
		}

		public static string ReturnTypeFieldName
		{
			get{return _returnTypeFieldName;}
		}

		public static string AppVersionFieldName
		{
			get{return _appVersionFieldName;}
		}

		public static string SdkVersionFieldName
		{
			get{return _sdkVersionFieldName;}
		}

		public static string OsVersionFieldName
		{
			get{return _osVersionFieldName;}
		}

		public static string NmFieldName
		{
			get{return _nmFieldName;}
		}

		public static string MnoFieldName
		{
			get{return _mnoFieldName;}
		}

		public static string ServerIdFieldName
		{
			get{return _serverIdFieldName;}
		}

		public static string AreaIdFieldName
		{
			get{return _areaIdFieldName;}
		}

		public static string ScreenFieldName
		{
			get{return _screenFieldName;}
		}

		public static string OsFieldName
		{
			get{return _osFieldName;}
		}

		public static string MacFieldName
		{
			get{return macFieldName;}
		}

		public static string AutoUrl
		{
			get{return _autoUrl;}
		}

		public static string CaptchaIdFieldName
		{
			get{return _captchaIdFieldName;}
		}

		public static string CaptchaFieldName
		{
			get{return _captchaFieldName;}
		}

		public static string RoleLevelFieldName
		{
			get{return _roleLvelFieldName;}
		}

		public static string RoleNameFieldName
		{
			get{return _roleNameFieldName;}
		}

		public static string GameIDFieldName
		{
			get{return _gameIdFieldName;}
		}

		public static string OnlineStateFieldName
		{
			get{return _onlineStateFieldName;}
		}

		/// <summary>
		/// Paired with NeedVerifyCodeNum below; the two differ by one, 3000 here and 3001 there, so
		/// a caller that handles both must check each value.
		/// </summary>
		public static int ReNeedVerifyCodeNum
		{
			get{return _reNeedVerifyCodeNum;}
		}

		public static int NeedVerifyCodeNum
		{
			get{return _needVerifyCodeNum;}
		}

		public static int PlatformPCId
		{
			get{return _platformPCId;}
		}

		public static string ResponseTypeValue
		{
			get{return _responseTypeValue;}
		}

		public static string RedirectUriValue
		{
			get{return _redirectUriValue;}
		}

		public static string TimeStampFieldName
		{
			get{return _timeStampFieldName;}
		}

		public static string FlagFieldName
		{
			get{return _flagFieldName;}
		}

		public static string DataFieldName
		{
			get{return _dataFieldName;}
		}

		public static string PlatFormFieldName
		{
			get{return _platformFieldName;}
		}

		public static string UserLoginLogUrl
		{
			get {return _userLoginLogUrl;}
		}

		public static string OpenGameLogUrl
		{
			get {return _openGameLogUrl;}
		}

		public static string OpenLoginViewLogUrl
		{
			get {return _openLoginViewLogUrl;}
		}

		public static string UserServerLogUrl
		{
			get {return _userServerLogUrl;}
		}

		public static string UserCreateRoleLogUrl
		{
			get {return _userCreateRoleLogUrl;}
		}

		public static string RoleLevelLogUrl
		{
			get {return _roleLevelLogUrl;}
		}

		public static string OnlineLogUrl
		{
			get {return _onlineLogUrl;}
		}

		/// <summary>
		/// The one non-const member. It has no setter and nothing in this class writes it, so
		/// EventId returns "0".
		/// </summary>
		private static string _eventId = "0";
		public static string EventId
		{
			get {return _eventId;}
		}

		public static string KeyString
		{
			get{return _keyString;}
		}
		#region 参数的常量值
		/// <summary>
		/// Values sent in requests rather than keys; DeviceFieldName sits in this region too
		/// although it returns a key.
		/// </summary>
		public static string DeviceType
		{
			get{return _deviceType;}
		}

		public static string DisplayValue
		{
			get{return _displayValue;}
		}

		public static string DeviceFieldName
		{
			get{return _deviceFieldName;}
		}

		public static string Mno
		{
			get{return "";}
		}

		public static string Nm
		{
			get{return "";}
		}

		/// <summary>
		/// Returns the fixed SDK version constant; the key it is sent under comes from
		/// SdkVersionFieldName.
		/// </summary>
		public static string SdkVersion
		{
			get{return _sdkVersion;}
		}

		public static string AppVersion
		{
			get{return "";}
		}

		public static string OnlineState
		{
			get{return "1";}
		}
		#endregion
	}
}
