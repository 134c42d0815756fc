/*
 * Unity component that talks to a remote account and logging service over HTTP GET. It builds
 * query-string URLs for login, registration, auto-login, captcha and QR-code login, deposit and
 * several event logs, and hands each URL to a coroutine that calls back with the response text, a
 * texture, or a texture plus a cookie value. Awake stores the component as a static singleton,
 * fills the shared PublicDataVo with device and config values, and starts a repeating online-log
 * timer, so the public calls depend on Awake having run first. Most URLs read their common
 * parameters from PublicDataVo, and the log calls also write game, server and role values back
 * into it before hashing and serializing it. Online-log entries the server does not confirm are
 * kept in PlayerPrefs and resent with the next tick.
 */
using System;
using System.Collections;
using System.Text;
using velmetra.Constant;
using velmetra.Utils;
using velmetra.vo;
using LitJson;
using UnityEngine;
using System.Text.RegularExpressions;
using Assets.Scripts.Utils;

namespace velmetra.com
{
    /// <summary>
    /// Meant to exist once per scene: Awake overwrites the static instance without any check, so
    /// when more than one is present, Instance returns whichever woke last.
    /// </summary>
    public class Velmetra : MonoBehaviour
    {
        /// <summary>
        /// Receives the response body from Get, or null when the request reports an error, so every
        /// handler must accept null.
        /// </summary>
        public delegate void CompletedCallback(string str);

        /// <summary>
        /// Receives the captcha image from UpdateGet. It is invoked only on success with a non-null
        /// texture, so on failure the handler is never called at all.
        /// </summary>
        public delegate void UpdateCompletedCallback(Texture texture);

        /// <summary>
        /// Receives the QR image and the Qauth cookie pair from BarCodeGet. Both are null when the
        /// request fails, and the second is null when no Qauth cookie matches.
        /// </summary>
        public delegate void BarCodeCompletedCallback(Texture texture, string quath);

        /// <summary>
        /// Seconds between online-log reports, which is five minutes; the first report is sent
        /// immediately when the timer starts rather than after the first interval.
        /// </summary>
        const float OnlineLogPollingTime = 300f;
        /// <summary>
        /// Set in Awake, so Instance returns null until a component has woken.
        /// </summary>
        private static Velmetra _instance;
        private float _lastTime = 0f;
        /// <summary>
        /// Holds the accumulated online-log string of the request in flight, so the completion
        /// callback can persist exactly what was sent when the server does not confirm it.
        /// </summary>
        private string _onlineLogString;
        /// <summary>
        /// Only gates the Debug.Log output of request URLs; outside code can set it but not read
        /// it.
        /// </summary>
        private bool _isDebug;

        public static Velmetra Instance
        {
            get { return _instance; }
        }

        public bool IsDebug
        {
            set { _isDebug = value; }
        }

        /// <summary>
        /// The singleton is stored first, then PublicDataVo is populated, and only then does the
        /// online timer start. The order matters because the first online report fires at once and
        /// serializes PublicDataVo.
        /// </summary>
        void Awake()
        {
            _instance = this;

            initDeviceData();

            CreateOnlineLog();
        }

        /// <summary>
        /// Fills the shared PublicDataVo with device facts from WinEnvironment and fixed
        /// ConfigConst values. The time value is captured here once, and every log request later
        /// reuses it as its timestamp parameter, so it stays the startup time rather than the send
        /// time.
        /// </summary>
        void initDeviceData()
        {
            PublicDataVo.Instance.time = TimeStampUtils.GetTimeStamp();
            PublicDataVo.Instance.device_id = WinEnvironment.GetDeviceID();
            PublicDataVo.Instance.os = WinEnvironment.GetOsName();
            PublicDataVo.Instance.osVersion = WinEnvironment.GetOsVersion();
            PublicDataVo.Instance.device = WinEnvironment.GetDeviceName();
            PublicDataVo.Instance.screen = WinEnvironment.GetSreenSize();
            PublicDataVo.Instance.ip = WinEnvironment.GetIP();
            PublicDataVo.Instance.mac = WinEnvironment.GetMacAddress();
            // did takes the same GetDeviceID value as device_id above, and both are sent as
            // separate query parameters.
            PublicDataVo.Instance.did = WinEnvironment.GetDeviceID();
            PublicDataVo.Instance.sdkVersion = ConfigConst.SdkVersion;
            PublicDataVo.Instance.deviceType = ConfigConst.DeviceType;
            PublicDataVo.Instance.display = ConfigConst.DisplayValue;
            PublicDataVo.Instance.mno = ConfigConst.Mno;
            PublicDataVo.Instance.nm = ConfigConst.Nm;
            PublicDataVo.Instance.onlineState = ConfigConst.OnlineState;
            PublicDataVo.Instance.eventId = ConfigConst.EventId;
        }

        void CreateOnlineLog()
        {
            _lastTime = Time.time;
            // Calls RecordOnlineLog at time 0 and then every OnlineLogPollingTime seconds. The
            // method is passed by name as a string, so renaming it would stop the timer without a
            // compile error.
            InvokeRepeating("RecordOnlineLog", 0f, OnlineLogPollingTime);
        }

        void RecordOnlineLog()
        {
            // PlayerPrefs returns an empty string when the key is absent, which the length check
            // treats as having no pending entries.
            string _string = PlayerPrefs.GetString("onlineLogStr");
            if (_string.Length == 0)
            {
                // Each entry is the current role level and a timestamp joined by '_'. Example:
                // level "3" at stamp 100 gives "3_100".
                _onlineLogString = PublicDataVo.Instance.roleLevel + "_" + TimeStampUtils.GetTimeStamp();
            }
            else
            {
                // Pending entries are joined with '*'. Example: a stored "3_100" and a new entry
                // "4_400" become "3_100*4_400", so the server receives every unconfirmed entry in
                // one request.
                _onlineLogString = _string + "*" + PublicDataVo.Instance.roleLevel + "_" + TimeStampUtils.GetTimeStamp();
            }
            // Stored on the shared instance before OnlineLog is called, since that request builds
            // its flag and data parameters from SetPublicDataVo() rather than from this field.
            PublicDataVo.Instance.onlineData = _onlineLogString;
            OnlineLog(OnlineLogCompleteCallback);
        }

        void OnlineLogCompleteCallback(string text)
        {
            Debug.Log("在线日志返回..." + text);
            // Only the exact reply "1" counts as success. Any other text, and the null that Get
            // passes on a network error, keeps the accumulated string for the next tick.
            if (text == "1")
            {
                // Clearing the key makes the next tick start a fresh string with a single entry.
                PlayerPrefs.DeleteKey("onlineLogStr");
            }
            else
            {
                // Stores the whole accumulated string, not just the newest entry, so the backlog
                // grows by one entry per unconfirmed tick until a request is confirmed.
                PlayerPrefs.SetString("onlineLogStr",_onlineLogString);
            }
        }

        /// <summary>
        /// 玩家登录
        /// </summary>
        /// <param name="loginDataVo"></param> 
        /// <param name="callBack"></param>
        public void Login(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // The URL is built by repeated String.Format calls: the first parameter opens the
            // query with '?', and every later one appends '&name=value'. Values read from
            // PublicDataVo and ConfigConst go in unescaped, so they are expected to be URL-safe
            // already.
            string url = ConfigConst.FormalUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.LoginValue, loginDataVo.LoginFieldName);
            // The password is escaped once and kept in a local so the debug line below can find
            // that exact escaped text in the URL and mask it. Example: "a b&c" becomes
            // "a%20b%26c", which keeps the '&' from starting a new parameter.
            string password = EscapeQueryValue(loginDataVo.PasswordValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.UserNameFieldName, EscapeQueryValue(loginDataVo.UserNameValue));
            url = String.Format("{0}&{1}={2}", url, loginDataVo.PasswordFieldName, password);
            // Captcha parameters are added only when a captcha id is present. A null VerifyCode
            // escapes to null, which String.Format writes as an empty value.
            if (loginDataVo.CaptchaId != null)
            {
                Debug.Log("excute");
                url = String.Format("{0}&{1}={2}", url, ConfigConst.CaptchaIdFieldName, EscapeQueryValue(loginDataVo.CaptchaId));
                url = String.Format("{0}&{1}={2}", url, ConfigConst.CaptchaFieldName, EscapeQueryValue(loginDataVo.VerifyCode));
            }
            // Every URL this class builds ends with the platform parameter.
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("LoginUrl = " + url.Replace(loginDataVo.PasswordFieldName + "=" + password, loginDataVo.PasswordFieldName + "=***"));
            // The request runs as a coroutine, so Login returns at once and the result arrives
            // later through callBack, on the main thread.
            StartCoroutine(Get(url, callBack));
        }

        /// <summary>
        /// Percent-escapes a query value with Uri.EscapeDataString and passes null through
        /// unchanged, so callers can feed optional fields without checking for null first.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value == null ? null : Uri.EscapeDataString(value);
        }
        /// <summary>
        /// 玩家注册
        /// </summary>
        /// <param name="loginDataVo"></param> 
        /// <param name="callBack"></param>
        public void Register(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // Builds the same URL as Login, parameter for parameter, except that the RegisterValue
            // and RegisterFieldName pair takes the place of the login pair. A change to the shared
            // parameters has to be repeated here, in Login, in AutoLogin and in Deposit.
            string url = ConfigConst.FormalUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.RegisterValue, loginDataVo.RegisterFieldName);
            string password = EscapeQueryValue(loginDataVo.PasswordValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.UserNameFieldName, EscapeQueryValue(loginDataVo.UserNameValue));
            url = String.Format("{0}&{1}={2}", url, loginDataVo.PasswordFieldName, password);
            if (loginDataVo.CaptchaId != null)
            {
                url = String.Format("{0}&{1}={2}", url, ConfigConst.CaptchaIdFieldName, EscapeQueryValue(loginDataVo.CaptchaId));
                url = String.Format("{0}&{1}={2}", url, ConfigConst.CaptchaFieldName, EscapeQueryValue(loginDataVo.VerifyCode));
            }
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("RegisterUrl = " + url.Replace(loginDataVo.PasswordFieldName + "=" + password, loginDataVo.PasswordFieldName + "=***"));
            StartCoroutine(Get(url, callBack));
        }

        /// <summary>
        /// 玩家自动登录
        /// </summary>
        /// <param name="autoString"></param>
        /// <param name="callBack"></param>
        public void AutoLogin(string autoString, CompletedCallback callBack)
        {
            // A fresh LoginDataVo is created only to read its default ReturnType.
            string url = ConfigConst.AutoUrl;
            LoginDataVo loginDataVo = new LoginDataVo();
            // With a null autoString no parameters are added and the request goes to the bare
            // AutoUrl; the callback still fires with whatever that returns.
            if (autoString != null)
            {
                url = String.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
                // autoString is inserted as given, without escaping, so it must already be
                // URL-safe.
                url = String.Format("{0}&{1}={2}", url, ConfigConst.AutoStrFieldName, autoString);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.ReturnTypeFieldName, loginDataVo.ReturnType);
                url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            }
            if (_isDebug)
                Debug.Log("AutoLoginUrl = " + url);
		    StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 更新验证码
        /// </summary>
        /// <param name="callBack"></param>
        public void UpdateVerifyCode(LoginDataVo loginDataVo, UpdateCompletedCallback callBack)
        {
            // The captcha URL is used as given, and the platform parameter is appended with '&',
            // so CaptchaUrl must already contain a '?' query.
            string url = loginDataVo.CaptchaUrl;
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("UpdateVerifyCodeUrl = " + url);
		    // UpdateGet calls back only with a texture. When the request fails, the callback is
		    // not invoked, so a caller waiting on it gets no signal.
		    StartCoroutine(UpdateGet(url, callBack));
        }
        /// <summary>
        /// 获得二维码
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrCreate(LoginDataVo loginDataVo, BarCodeCompletedCallback callBack)
        {
            // Requests the QR image through BarCodeGet, which also extracts the Qauth cookie from
            // the response headers. QrCreateText sends the identical URL but returns the response
            // body as text.
            string url = ConfigConst.FormalUrl;
            url = String.Format("{0}?{1}={2}", url, loginDataVo.QrCreateValue, loginDataVo.QrCreateFieldName);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.QrCreateTimeFieldName, loginDataVo.QrCreateTimeValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.QrCreateAcceptFieldName, loginDataVo.QrCreateAccpetValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("QrCreateImgUrl = " + url);
            StartCoroutine(BarCodeGet(url, callBack));
        }
        /// <summary>
        /// 二维码接口
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrCreateText(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // Same URL as QrCreate; only the coroutine differs, so the two must be kept in step
            // when parameters change.
            string url = ConfigConst.FormalUrl;
            url = String.Format("{0}?{1}={2}", url, loginDataVo.QrCreateValue, loginDataVo.QrCreateFieldName);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.QrCreateTimeFieldName, loginDataVo.QrCreateTimeValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.QrCreateAcceptFieldName, loginDataVo.QrCreateAccpetValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("QrCreateTextUrl = " + url);
            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 二维码轮询
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrPolling(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            string url = ConfigConst.FormalUrl;
            url = String.Format("{0}?{1}={2}", url, loginDataVo.QrPollingValue, loginDataVo.QrPollingFiledName);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            // QauthValue is appended with no '=', so it must already be a complete name=value
            // pair, like the "Qauth=..." string that BarCodeGet hands to its callback.
            url = String.Format("{0}&{1}", url, loginDataVo.QauthValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("QrPollingUrl = " + url);
            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 二维码切换
        /// </summary>
        /// <param name="callBack"></param>
        public void QrClear(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            string url = ConfigConst.FormalUrl;
            url = String.Format("{0}?{1}={2}", url, loginDataVo.QrClearValue, loginDataVo.QrClearFiledName);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.QauthFiledName, loginDataVo.QauthValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("QrClearUrl = " + url);
            StartCoroutine(Get(url, callBack));
        }

        /// <summary>
        /// 玩家充值
        /// </summary>
        /// <param name="callBack"></param>
        public void Deposit(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // Carries the common device parameters plus the token, game, server, gold amount and
            // callback-info values from loginDataVo, none of which are escaped.
            string url = ConfigConst.DepositUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.OauthTokenFiledName, loginDataVo.OauthTokenValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.GameIdFieldName, loginDataVo.GameIdValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.ServerIdFieldName, loginDataVo.ServerIdValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.GoldNumFieldName, loginDataVo.GoldNumValue);
            url = String.Format("{0}&{1}={2}", url, loginDataVo.CallbackInfoFieldName, loginDataVo.CallbackInfoValue);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            // The finished URL is opened through Application.OpenURL and then also requested with
            // Get below. It is therefore used twice, and callBack receives the reply to the
            // second, in-code request.
            Application.OpenURL(url);
            if (_isDebug)
                Debug.Log("DepositUrl = " + url);
            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 用户登录日志
        /// </summary>
        /// <param name="callBack"></param>
        public void UserLoginLog(CompletedCallback callBack)
        {
            // Every log request follows the same shape: the startup timestamp, a flag holding the
            // MD5 digest of SetPublicDataVo(), that same object serialized to JSON and escaped as
            // the data parameter, then the platform id. SetPublicDataVo() is called twice, once
            // for the digest and once for the JSON.
            string url = ConfigConst.UserLoginLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            // JsonMapper.ToJson yields a JSON string. The cast wraps it in JsonData, and ToString
            // gives that text back for escaping.
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("登录日志Url = " + url);

            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 玩家打开游戏日志
        /// </summary>
        /// <param name="callBack"></param>
        public void OpenGameLog(CompletedCallback callBack)
        {
            // Differs from UserLoginLog only in the target URL and its debug label.
            string url = ConfigConst.OpenGameLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("打开游戏日志Url = " + url);

            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 玩家拉起登录界面日志
        /// </summary>
        /// <param name="callBack"></param>
        public void OpenLoginViewLog(CompletedCallback callBack)
        {
            // Differs from UserLoginLog only in the target URL and its debug label.
            string url = ConfigConst.OpenLoginViewLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("打开登录界面日志Url = " + url);

            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 玩家选服日志
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="callBack"></param>
        public void UserServerLoginLog(string gameId, string serverId, CompletedCallback callBack)
        {
            string url = ConfigConst.UserServerLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            
            // gameId and serverId are written into the shared PublicDataVo before the flag is
            // computed, so the digest and the JSON both come from the instance that already
            // carries them. Later requests such as Login and Register then send this serverId too.
            PublicDataVo.Instance.gameId = gameId;
            PublicDataVo.Instance.serverId = serverId;
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));

            // They are also sent as plain parameters, unescaped, alongside the JSON copy.
            url = String.Format("{0}&{1}={2}", url, ConfigConst.GameIDFieldName, gameId);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, serverId);
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("选服日志Url = " + url);

            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 玩家创角日志
        /// </summary>
        /// <param name="roleName"></param>
        /// <param name="callBack"></param>
        public void UserCreateRoleLog(string roleLevel, string roleName, CompletedCallback callBack)
        {
            string url = ConfigConst.UserCreateRoleLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            // roleName and roleLevel are stored before the digest for the same reason as in
            // UserServerLoginLog. The stored roleLevel also becomes the prefix of the next
            // online-log entry.
            PublicDataVo.Instance.roleName = roleName;
            PublicDataVo.Instance.roleLevel = roleLevel;
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            // The role name is escaped because it is free text, while roleLevel below is sent as
            // given.
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RoleNameFieldName, EscapeQueryValue(roleName));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RoleLevelFieldName, roleLevel);
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("创角日志Url = " + url);

            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 角色等级日志
        /// </summary>
        /// <param name="roleLevel"></param>
        /// <param name="callBack"></param>
        public void RoleLevelLog(string roleLevel, CompletedCallback callBack)
        {
            string url = ConfigConst.RoleLevelLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            // Updating roleLevel here also changes the prefix of the next entry that
            // RecordOnlineLog builds.
            PublicDataVo.Instance.roleLevel = roleLevel;
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.RoleLevelFieldName, roleLevel);
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("角色等级日志Url = " + url);

            StartCoroutine(Get(url, callBack));
        }
        /// <summary>
        /// 游戏在线日志
        /// </summary>
        /// <param name="callback"></param>
        private void OnlineLog( CompletedCallback callback)
        {
            // Private, and driven only by RecordOnlineLog through the repeating timer. The
            // online-state parameter is always the literal "1", whatever PublicDataVo.onlineState
            // holds.
            string url = ConfigConst.OnlineLogUrl;
            url = String.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = String.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.OnlineStateFieldName, "1");
            JsonData publicData = (JsonData)JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = String.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(publicData.ToString()));
            url = String.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
                Debug.Log("在线日志Url = " + url);

            StartCoroutine(Get(url, callback));
        }

        /// <summary>
        /// 通用Get
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        IEnumerator Get(string url, CompletedCallback callBack)
        {
            // Shared by every text request. yield return www suspends the coroutine until the
            // download finishes; then a non-null error becomes callBack(null), and otherwise the
            // body text is passed on.
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
                callBack(null);
            }
            else
            {
                callBack(www.text);
            }
            www.Dispose();
        }
        /// <summary>
        /// 更新验证码GET
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        IEnumerator UpdateGet(string url, UpdateCompletedCallback callBack)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
            }
            else
            {
                // A successful response that yields no texture is dropped silently, just like an
                // error.
                if (www.texture != null)
                {
                    callBack(www.texture);
                }
            }
            www.Dispose();
        }

        /// <summary>
        /// Like UpdateGet, but it also pulls the Qauth cookie out of the response headers and
        /// passes it along with the image. Unlike UpdateGet, it reports a failed request as
        /// callBack(null, null).
        /// </summary>
        IEnumerator BarCodeGet(string url, BarCodeCompletedCallback callBack)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("error is :" + www.error);
                callBack(null, null);
            }
            else
            {
                // The SET-COOKIE header of the response carries the Qauth value that QR polling
                // sends back later.
                string cookies = www.responseHeaders["SET-COOKIE"];
                string quath = null;
                // The lazy match stops at the first ';' after "Qauth=", ignoring case. Example: a
                // header "Qauth=abc123; path=/" matches "Qauth=abc123;", and the trailing ';' is
                // trimmed below, leaving "Qauth=abc123" with its name still attached. A Qauth
                // value not followed by ';' does not match, and quath stays null.
                Regex reg = new Regex(@"Qauth=(.*?);", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match _match = reg.Match(cookies);
                if (_match.Success)
                {
                    quath = _match.ToString();
                    quath = quath.Substring(0, quath.Length - 1);
                }
                Debug.Log(cookies);
                // As in UpdateGet, a missing texture means no callback, even when a Qauth value
                // was found.
                if (www.texture != null)
                    callBack(www.texture, quath);
            }
            www.Dispose();
        }
    }
}
