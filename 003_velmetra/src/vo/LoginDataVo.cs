using System;

namespace velmetra.vo
{
    /// <summary>
    /// Request parameters of one sign-in call (login, register, captcha, QR code, polling, clear,
    /// automatic login, top-up). Velmetra reads a name and a value for each parameter; the views
    /// only set the values. Names are fixed, values start as empty strings, except CaptchaId,
    /// which stays null until the service has asked for a captcha.
    /// </summary>
    public class LoginDataVo
    {
        #region 动作参数
        // Velmetra writes each action pair as "{XxxValue}={XxxFieldName}", so the Value member
        // holds the query key and the FieldName member holds the action, giving "act=login".
        private const String _actionKey = "act";

        public String LoginValue
        {
            get { return _actionKey; }
        }
        public String LoginFieldName
        {
            get { return "login"; }
        }

        public String RegisterValue
        {
            get { return _actionKey; }
        }
        public String RegisterFieldName
        {
            get { return "register"; }
        }

        public String QrCreateValue
        {
            get { return _actionKey; }
        }
        public String QrCreateFieldName
        {
            get { return "qrcreate"; }
        }

        public String QrPollingValue
        {
            get { return _actionKey; }
        }
        public String QrPollingFiledName
        {
            get { return "qrpolling"; }
        }

        public String QrClearValue
        {
            get { return _actionKey; }
        }
        public String QrClearFiledName
        {
            get { return "qrclear"; }
        }
        #endregion

        #region 帐号密码
        public String UserNameFieldName
        {
            get { return "username"; }
        }
        public String UserNameValue
        {
            get { return _userNameValue; }
            set { _userNameValue = value; }
        }

        public String PasswordFieldName
        {
            get { return "password"; }
        }
        public String PasswordValue
        {
            get { return _passwordValue; }
            set { _passwordValue = value; }
        }
        #endregion

        #region 验证码
        /// <summary>
        /// Null until the service has answered NeedVerifyCodeNum. Velmetra sends captchaId and
        /// captcha only when this is not null.
        /// </summary>
        public String CaptchaId
        {
            get { return _captchaId; }
            set { _captchaId = value; }
        }
        /// <summary>
        /// The code typed by the player, sent as ConfigConst.CaptchaFieldName.
        /// </summary>
        public String VerifyCode
        {
            get { return _verifyCode; }
            set { _verifyCode = value; }
        }
        /// <summary>
        /// The image address from the service's reply. It already holds a query string, since
        /// UpdateVerifyCode appends "&amp;comeFrom=4" to it.
        /// </summary>
        public String CaptchaUrl
        {
            get { return _captchaUrl; }
            set { _captchaUrl = value; }
        }
        #endregion

        #region 静默登录
        /// <summary>
        /// 静默登录返回格式
        /// </summary>
        public String ReturnType
        {
            get { return "json"; }
        }
        #endregion

        #region 二维码
        public String QrCreateTimeFieldName
        {
            get { return "time"; }
        }
        public String QrCreateTimeValue
        {
            get { return _qrCreateTimeValue; }
            set { _qrCreateTimeValue = value; }
        }

        public String QrCreateAcceptFieldName
        {
            get { return "accept"; }
        }
        /// <summary>
        /// "image" answers the PNG that QrCreate shows; QrCreateText sends the same request, so
        /// its caller sets "text" here to get the code's text instead.
        /// </summary>
        public String QrCreateAccpetValue
        {
            get { return _qrCreateAccpetValue; }
            set { _qrCreateAccpetValue = value; }
        }

        public String QauthFiledName
        {
            get { return "Qauth"; }
        }
        /// <summary>
        /// The "Qauth=..." match taken from the QR image's Set-Cookie header, name included.
        /// QrPolling appends it to the query as it is.
        /// </summary>
        public String QauthValue
        {
            get { return _qauthValue; }
            set { _qauthValue = value; }
        }
        #endregion

        #region 充值
        public String OauthTokenFiledName
        {
            get { return "access_token"; }
        }
        public String OauthTokenValue
        {
            get { return _oauthTokenValue; }
            set { _oauthTokenValue = value; }
        }

        public String GameIdFieldName
        {
            get { return "game_id"; }
        }
        public String GameIdValue
        {
            get { return _gameIdValue; }
            set { _gameIdValue = value; }
        }

        /// <summary>
        /// Not "serverId": Deposit already sends the public serverId under that name.
        /// </summary>
        public String ServerIdFieldName
        {
            get { return "server_id"; }
        }
        public String ServerIdValue
        {
            get { return _serverIdValue; }
            set { _serverIdValue = value; }
        }

        public String GoldNumFieldName
        {
            get { return "gold_num"; }
        }
        public String GoldNumValue
        {
            get { return _goldNumValue; }
            set { _goldNumValue = value; }
        }

        public String CallbackInfoFieldName
        {
            get { return "callback_info"; }
        }
        public String CallbackInfoValue
        {
            get { return _callbackInfoValue; }
            set { _callbackInfoValue = value; }
        }
        #endregion

        private String _userNameValue = "";
        private String _passwordValue = "";
        private String _captchaId = null;
        private String _verifyCode = "";
        private String _captchaUrl = "";
        private String _qrCreateTimeValue = "";
        private String _qrCreateAccpetValue = "image";
        private String _qauthValue = "";
        private String _oauthTokenValue = "";
        private String _gameIdValue = "";
        private String _serverIdValue = "";
        private String _goldNumValue = "";
        private String _callbackInfoValue = "";
    }
}
