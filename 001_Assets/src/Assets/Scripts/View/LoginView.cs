/*
 * Drives a login panel with two matching sets of account and password fields, one with a captcha
 * field and one without, chosen by _isShowVerify. Awake finds every widget by child path, and
 * Start's Init then sets visibility and wires clicks and change handlers, so widget lookups always
 * come first. A login click sends the visible fields to Velmetra.Instance.Login, and
 * LoginCompleteCallback parses the JSON reply to finish the login, switch to the captcha layout
 * and load its image, or show an error tip. Manual and automatic logins both end in
 * LoginSucessImpl, which stores the access token and autoStr and raises OnLoginSuccess.
 */
using Assets.Scripts.Const;
using Assets.Scripts.Data;
using Assets.Scripts.Utils;
using LitJson;
using velmetra.com;
using velmetra.vo;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.View
{
    public class LoginView : MonoBehaviour
    {
        /// <summary>
        /// Raised once per successful login with a small JSON string holding login, username and
        /// suid. When no handler is attached, LoginSucessImpl shows the panel again instead.
        /// </summary>
        public event LoginSuccess OnLoginSuccess;
        /// <summary>
        /// Static handle set in Awake; if more than one LoginView wakes, the last one replaces it.
        /// </summary>
        public static LoginView Instance;

        /// <summary>
        /// The captcha layout. It and _noneVerifyContainer are always set to opposite active states
        /// from the one flag, in InitView and in LoginCompleteCallback.
        /// </summary>
        private GameObject _verifyContainer;
        private GameObject _noneVerifyContainer;

        private UIInput _accountInputWithVerify;
        private UIInput _passwordInputWithVerify;
        /// <summary>
        /// Read on every login, even while the captcha layout is hidden, so its value is sent
        /// whatever layout is showing.
        /// </summary>
        private UIInput _verifyCodeInputWithVerify;

        private UIInput _accountInputWithoutVerify;
        private UIInput _passwordInputWithoutVerify;

        private UIButton _autoLoginButton;
        private UIButton _loginButton;
        private UIButton _qqLoginButton;
        private UIButton _qrLoginButtonWithVerify;
        private UIButton _qrLoginButtonWithoutVerify;
        private UIButton _clearAccountButtonWithVerify;
        private UIButton _clearAccountButtonWithoutVerify;
        private UIButton _clearPasswordButtonWithVerify;
        private UIButton _clearPasswordButtonWithoutVerify;

        private UILabel _registerButton;

        private UITexture _verifyTexture;
        /// <summary>
        /// The texture the captcha widget had when found in InitCtrl. It is shown again each time a
        /// new captcha image starts loading.
        /// </summary>
        private Texture _placeHolder;
        private UISprite _autoLoginChecked;
        private UISprite _showPasswordIconWithVerify;
        private UISprite _showPasswordIconWithoutVerify;

        /// <summary>
        /// Starts false, so the panel opens without a captcha. Only a reply carrying
        /// ConfigConst.NeedVerifyCodeNum sets it, and nothing in this class sets it back.
        /// </summary>
        private bool _isShowVerify = false;
        /// <summary>
        /// Captcha id from the last reply that asked for one, sent with the next login; null until
        /// such a reply arrives.
        /// </summary>
        private string _captchaId;
        private string _captcha;
        /// <summary>
        /// Address of the current captcha image. SetAsyncImage loads it, and OnVerifyTextureClick
        /// hands it to UpdateVerifyCode for a refresh.
        /// </summary>
        private string _captchaUrl;
        /// <summary>
        /// Cache folder for downloaded captcha images. It ends with a slash so a file name can be
        /// appended directly.
        /// </summary>
        private string _path;
        //自动登录
        private bool _isAutoLogin;

        private int tm = 0;

        /// <summary>
        /// Unity calls Start after every Awake, so all widget references from InitCtrl are in place
        /// before Init uses them.
        /// </summary>
        public void Start()
        {
            Init();
        }

        /// <summary>
        /// Widget lookups happen in Awake, before any Start. That lets ShowPanel or ShowPanelAuto
        /// be called from another object's Start and still find the input fields set.
        /// </summary>
        public void Awake()
        {
            InitCtrl();
            Instance = this;
        }

        private void Init()
        {
            InitView();
            InitClick();
            InitEvent();
            // Turns the Velmetra debug flag off each time the panel starts, after the view and
            // handlers are set up.
            Velmetra.Instance.IsDebug = false;
        }

        /// <summary>
        /// 开启或关闭登录界面
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowPanel(bool isShow)
        {
            if (isShow == true)
            {
                // Prefills only the plain layout's account field with the saved "username"
                // preference, or with empty text when none is saved.
                _accountInputWithoutVerify.value = PlayerPrefs.GetString("username", string.Empty);

            }
            gameObject.SetActive(isShow);
        }

        /// <summary>
        /// 自动登录，未开启时显示登录界面
        /// </summary>
        public void ShowPanelAuto()
        {
            // Auto login needs both a saved autoStr and the checkbox preference. The panel stays
            // hidden while the request is in flight. AutoCallback shows it again when the auto login
            // fails, and LoginSucessImpl only if nobody handles OnLoginSuccess.
            string str = PlayerPrefs.GetString("autoStr");
            // GetInt returns 0 for a missing key, so auto login needs the checkbox to have been
            // ticked at least once, even when an autoStr is stored.
            if (!string.IsNullOrEmpty(str) && PlayerPrefs.GetInt("isAutoLogin") != 0)
            {
                gameObject.SetActive(false);
                Velmetra.Instance.AutoLogin(str, AutoCallback);
            }
            else
            {
                gameObject.SetActive(true);

            }
        }

        /// <summary>
        /// Resolves every widget by its path under this transform. A renamed or moved child makes
        /// FindChild return null, and the following GetComponent call then throws.
        /// </summary>
        private void InitCtrl()
        {
            _verifyContainer = transform.FindChild("verifyContainer").gameObject;
            _noneVerifyContainer = transform.FindChild("noneVerifyContainer").gameObject;

            _accountInputWithVerify = transform.FindChild("verifyContainer/accountInput").GetComponent<UIInput>();
            _passwordInputWithVerify = transform.FindChild("verifyContainer/passwordInput").GetComponent<UIInput>();
            _verifyCodeInputWithVerify = transform.FindChild("verifyContainer/verifyCodeInput").GetComponent<UIInput>();

            _accountInputWithoutVerify = transform.FindChild("noneVerifyContainer/accountInput").GetComponent<UIInput>();
            _passwordInputWithoutVerify = transform.FindChild("noneVerifyContainer/passwordInput").GetComponent<UIInput>();

            _autoLoginButton = transform.FindChild("autoLoginButton").GetComponent<UIButton>();
            _loginButton = transform.FindChild("loginButton").GetComponent<UIButton>();
            _qrLoginButtonWithVerify = transform.FindChild("verifyContainer/qrLoginButton").GetComponent<UIButton>();
            _qrLoginButtonWithoutVerify = transform.FindChild("noneVerifyContainer/qrLoginButton").GetComponent<UIButton>();
            _clearAccountButtonWithVerify = transform.FindChild("verifyContainer/clearAccountIcon").GetComponent<UIButton>();
            _clearAccountButtonWithoutVerify = transform.FindChild("noneVerifyContainer/clearAccountIcon").GetComponent<UIButton>();
            _clearPasswordButtonWithVerify = transform.FindChild("verifyContainer/clearPasswordIcon").GetComponent<UIButton>();
            _clearPasswordButtonWithoutVerify = transform.FindChild("noneVerifyContainer/clearPasswordIcon").GetComponent<UIButton>();

            _registerButton = transform.FindChild("registerButton").GetComponent<UILabel>();
            _verifyTexture = transform.FindChild("verifyContainer/verifyCodeInput/verifyCode").GetComponent<UITexture>();
            // Captures the captcha widget's starting image before anything replaces it, so this
            // must run before any SetAsyncImage.
            _placeHolder = _verifyTexture.mainTexture;
            _autoLoginChecked = transform.FindChild("autoLoginButton/checked").GetComponent<UISprite>();
            _showPasswordIconWithVerify = transform.FindChild("verifyContainer/showPasswordIcon").GetComponent<UISprite>();
            _showPasswordIconWithoutVerify = transform.FindChild("noneVerifyContainer/showPasswordIcon").GetComponent<UISprite>();
        }

        private void InitView()
        {
            // Clear buttons start hidden and appear only after the matching field raises onChange.
            _clearAccountButtonWithVerify.gameObject.SetActive(false);
            _clearAccountButtonWithoutVerify.gameObject.SetActive(false);

            _clearPasswordButtonWithVerify.gameObject.SetActive(false);
            _clearPasswordButtonWithoutVerify.gameObject.SetActive(false);

            _autoLoginChecked.gameObject.SetActive(false);

            // Both layouts follow the one flag, so exactly one of them is active.
            _verifyContainer.SetActive(_isShowVerify);
            _noneVerifyContainer.SetActive(!_isShowVerify);

            // Icons follow each password field's configured input type, so the eye icon matches
            // whether the text starts masked.
            SetShowPasswordIcon(_passwordInputWithVerify.inputType, _showPasswordIconWithVerify);
            SetShowPasswordIcon(_passwordInputWithoutVerify.inputType, _showPasswordIconWithoutVerify);

            // The checkmark mirrors the saved preference: 0 or a missing key leaves it unchecked,
            // and any other value checks it.
            _autoLoginChecked.gameObject.SetActive((PlayerPrefs.GetInt("isAutoLogin") == 0) ? false : true);

            // Creates the image cache folder under persistentDataPath the first time it is
            // missing.
            if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
            }
            _path = Application.persistentDataPath + "/ImageCache/";
            // Hides the other panels reached through their static instances, so only this one
            // shows at start.
            LoadingView.Instanse.gameObject.SetActive(false);
            RegisterView.Instance.gameObject.SetActive(false);
            TipsView.Instance.gameObject.SetActive(false);
            BarCodeView.Instance.gameObject.SetActive(false);
        }

        /// <summary>
        /// Password mode gets the "hide" sprite, and any other input type gets the "show" sprite.
        /// </summary>
        private void SetShowPasswordIcon(UIInput.InputType type, UISprite sprite)
        {
            if (type == UIInput.InputType.Password)
                sprite.spriteName = "base_login_btn_psw_hide";
            else
                sprite.spriteName = "base_login_btn_psw_show";
        }

        private void InitClick()
        {

            // Each onClick is assigned with =, which replaces any handler already on that listener
            // rather than adding one.
            UIEventListener.Get(_autoLoginButton.gameObject).onClick = OnAutoLoginButtonClick;
            UIEventListener.Get(_loginButton.gameObject).onClick = OnLoginButtonClick;
            UIEventListener.Get(_verifyTexture.gameObject).onClick = OnVerifyTextureClick;
            UIEventListener.Get(_showPasswordIconWithVerify.gameObject).onClick = OnShowPwDButtonWithVerifyClick;
            UIEventListener.Get(_showPasswordIconWithoutVerify.gameObject).onClick = OnShowPWDButtonWithoutVerifyClick;
            UIEventListener.Get(_registerButton.gameObject).onClick = OnRegisterButtonClick;

            // Both QR buttons share one handler, since it does not depend on which layout is
            // showing.
            UIEventListener.Get(_qrLoginButtonWithoutVerify.gameObject).onClick = OnQrLoginButtonClick;
            UIEventListener.Get(_qrLoginButtonWithVerify.gameObject).onClick = OnQrLoginButtonClick;

            UIEventListener.Get(_clearAccountButtonWithVerify.gameObject).onClick = OnClearAccountButtonWithVerifyClick;
            UIEventListener.Get(_clearAccountButtonWithoutVerify.gameObject).onClick = OnClearAccountButtonWithoutVerifyClick;

            UIEventListener.Get(_clearPasswordButtonWithVerify.gameObject).onClick = OnClearPasswordButtonWithVerifyClick;
            UIEventListener.Get(_clearPasswordButtonWithoutVerify.gameObject).onClick = OnClearPasswordButtonWithoutVerifyClick;
        }

        private void InitEvent()
        {
            // Change handlers only ever show clear buttons. Hiding them is left to the clear
            // buttons' own click handlers.
            _accountInputWithVerify.onChange.Add(new EventDelegate(OnAccountInputChangeWithVerify));
            _accountInputWithoutVerify.onChange.Add(new EventDelegate(OnAccountInputChangeWithoutVerify));
            _passwordInputWithVerify.onChange.Add(new EventDelegate(OnPasswordInputChangeWithVerify));
            _passwordInputWithoutVerify.onChange.Add(new EventDelegate(OnPasswordInputChangeWithoutVerify));
        }

        private void OnAccountInputChangeWithVerify()
        {
            _clearAccountButtonWithVerify.gameObject.SetActive(true);
        }

        private void OnAccountInputChangeWithoutVerify()
        {
            _clearAccountButtonWithoutVerify.gameObject.SetActive(true);
        }

        private void OnPasswordInputChangeWithVerify()
        {
            _clearPasswordButtonWithVerify.gameObject.SetActive(true);
        }

        private void OnPasswordInputChangeWithoutVerify()
        {
            _clearPasswordButtonWithoutVerify.gameObject.SetActive(true);
        }
        /// <summary>
        /// 自动登录
        /// </summary>
        /// <param name="go"></param>
        private void OnAutoLoginButtonClick(GameObject go)
        {
            // The click flips the checkmark and then saves 1 or 0 to match its new state.
            // ShowPanelAuto and InitView read that value back.
            _autoLoginChecked.gameObject.SetActive(!_autoLoginChecked.gameObject.activeInHierarchy);
            if (_autoLoginChecked.gameObject.activeInHierarchy)
            {
                PlayerPrefs.SetInt("isAutoLogin", 1);
            }
            else
            {
                PlayerPrefs.SetInt("isAutoLogin", 0);
            }
        }

        /// <summary>
        /// Account and password come from whichever layout is showing. The captcha id and code are
        /// attached every time, and _captchaId is still null until a reply has asked for a captcha.
        /// </summary>
        private void OnLoginButtonClick(GameObject go)
        {
            LoginDataVo data = new LoginDataVo();
            data.UserNameValue = _isShowVerify ? _accountInputWithVerify.value : _accountInputWithoutVerify.value;
            data.PasswordValue = _isShowVerify ? _passwordInputWithVerify.value : _passwordInputWithoutVerify.value;
            data.CaptchaId = _captchaId;
            data.VerifyCode = _verifyCodeInputWithVerify.value;
            Velmetra.Instance.Login(data, LoginCompleteCallback);
        }

        /// <summary>
        /// Expects JSON with a "code" and a "result" object. The code is turned to a string and
        /// parsed, so a numeric 5 and a string "5" both become the int 5.
        /// </summary>
        private void LoginCompleteCallback(string text)
        {
            // A null reply is only logged, and the panel stays as it was.
            if (text != null)
            {
                JsonData json;
                json = JsonMapper.ToObject(text);
                JsonData result = json["result"];

                int code = int.Parse(json["code"] + string.Empty);
                if (code == ConfigConst.CorrectCode)
                {
                    Debug.Log("登录成功....");
                    LoginSucessImpl(result);

                }
                else if (code == ConfigConst.NeedVerifyCodeNum)
                {
                    // The switch to the captcha layout happens once, and the typed account and
                    // password are copied across so they need not be retyped. Later captcha
                    // replies only replace the image and id.
                    if (!_isShowVerify)
                    {
                        _isShowVerify = true;

                        _verifyContainer.SetActive(_isShowVerify);
                        _noneVerifyContainer.SetActive(!_isShowVerify);

                        _accountInputWithVerify.value = _accountInputWithoutVerify.value;
                        _passwordInputWithVerify.value = _passwordInputWithoutVerify.value;
                    }
                    // Every captcha reply replaces both the image address and the id sent with the
                    // next login.
                    _captchaUrl = result["captchaUrl"].ToString();
                    _captchaId = result["captchaId"].ToString();

                    Debug.Log("before" + _captchaId);

                    SetAsyncImage(_captchaUrl, _verifyTexture);

                }
                else
                {
                    Debug.Log("报错..." + code);
                    // For any other code, the captcha is refreshed through OnVerifyTextureClick,
                    // and the text ErrorUtils maps from the code is shown in the tips view.
                    OnVerifyTextureClick(this.gameObject);
                    string str = ErrorUtils.ShowErrorString(code);
                    TipsView.Instance.SetTipsLabel(str);
                    TipsView.Instance.TipsViewGameObject.SetActive(true);
                }
            }
            else
            {
                Debug.Log("返回值为空，登录失败");
            }
        }

        private void OnQrLoginButtonClick(GameObject go)
        {
            // The barcode is built before its view is shown, and this panel hides itself in the
            // same step.
            BarCodeView.Instance.CreateBarCode();
            BarCodeView.Instance.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }

        private void OnQQLoginButtonClick(GameObject go)
        {
        }

        private void QQLoginCallback(string text)
        {
            JsonData json;
            json = JsonMapper.ToObject(text);
            LoginSucessImpl(json);
        }

        /// <summary>
        /// Requests a fresh image at the current captcha address, and UpdateCompletedCallback puts
        /// the result on the widget. This path does not touch the disk cache used by SetAsyncImage.
        /// </summary>
        private void OnVerifyTextureClick(GameObject go)
        {
            LoginDataVo data = new LoginDataVo();
            data.CaptchaUrl = _captchaUrl;
            Velmetra.Instance.UpdateVerifyCode(data, UpdateCompletedCallback);

        }

        private void UpdateCompletedCallback(Texture img)
        {
            _verifyTexture.mainTexture = img;
        }

        /// <summary>
        /// Switches between Password and Standard. UpdateLabel redraws the existing text in the new
        /// mode before the icon is updated to match.
        /// </summary>
        private void OnShowPwDButtonWithVerifyClick(GameObject go)
        {
            if (_passwordInputWithVerify.inputType == UIInput.InputType.Password)
            {
                _passwordInputWithVerify.inputType = UIInput.InputType.Standard;
            }
            else
            {
                _passwordInputWithVerify.inputType = UIInput.InputType.Password;
            }
            _passwordInputWithVerify.UpdateLabel();
            SetShowPasswordIcon(_passwordInputWithVerify.inputType, _showPasswordIconWithVerify);
        }

        private void OnShowPWDButtonWithoutVerifyClick(GameObject go)
        {
            if (_passwordInputWithoutVerify.inputType == UIInput.InputType.Password)
            {
                _passwordInputWithoutVerify.inputType = UIInput.InputType.Standard;
            }
            else
            {
                _passwordInputWithoutVerify.inputType = UIInput.InputType.Password;
            }
            _passwordInputWithoutVerify.UpdateLabel();

            SetShowPasswordIcon(_passwordInputWithoutVerify.inputType, _showPasswordIconWithoutVerify);
        }

        /// <summary>
        /// Hands over to the register view; this panel is hidden, not destroyed.
        /// </summary>
        private void OnRegisterButtonClick(GameObject go)
        {
            RegisterView.Instance.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each clear handler empties only its own layout's field and hides its own button.
        /// </summary>
        private void OnClearAccountButtonWithVerifyClick(GameObject go)
        {
            _accountInputWithVerify.value = string.Empty;
            _clearAccountButtonWithVerify.gameObject.SetActive(false);
        }

        private void OnClearAccountButtonWithoutVerifyClick(GameObject go)
        {
            _accountInputWithoutVerify.value = string.Empty;
            _clearAccountButtonWithoutVerify.gameObject.SetActive(false);
        }

        private void OnClearPasswordButtonWithVerifyClick(GameObject go)
        {
            _passwordInputWithVerify.value = string.Empty;
            _clearPasswordButtonWithVerify.gameObject.SetActive(false);
        }

        private void OnClearPasswordButtonWithoutVerifyClick(GameObject go)
        {
            _passwordInputWithoutVerify.value = string.Empty;
            _clearPasswordButtonWithoutVerify.gameObject.SetActive(false);
        }
        //自动登录回调
        private void AutoCallback(string text)
        {
            Debug.Log("自动登录...");
            JsonData json;
            json = text != null ? JsonMapper.ToObject(text) : null;
            // An expired autoStr or a failed request shows the panel, so the player signs in by hand.
            if (json == null || int.Parse(json["code"] + string.Empty) != ConfigConst.CorrectCode)
            {
                gameObject.SetActive(true);
                return;
            }
            LoginSucessImpl(json);
        }

        /// <summary>
        /// Hides the panel, stores the token in UserData, and overwrites the saved autoStr so the
        /// next ShowPanelAuto uses the newest one. The reply must contain access_token, autoStr,
        /// username and suid. Handlers receive a string such as
        /// {"login":"Succ","username":"a","suid":"1"}.
        /// </summary>
        private void LoginSucessImpl(JsonData json)
        {
            gameObject.SetActive(false);
            UserData.accessToken = json["access_token"].ToString();

            //获取自动登录的字符串并保存
            string autoStr = json["autoStr"].ToString();
            PlayerPrefs.SetString("autoStr", autoStr);
            string userName = json["username"].ToString();
            string suid = json["suid"].ToString();
            if (OnLoginSuccess != null)
            {
                JsonData loginType = new JsonData();
                loginType["login"] = "Succ";
                loginType["username"] = userName;
                loginType["suid"] = suid;
                OnLoginSuccess(loginType.ToJson());
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        //加载验证码
        void SetAsyncImage(string url, UITexture texture)
        {

            // The placeholder goes up first, so the previous captcha is never left visible while
            // the new one loads.
            texture.mainTexture = _placeHolder;
            // The cache file name is the URL string's hash code with no extension. A URL already
            // written under that name loads from disk instead of the network.
            if (!File.Exists((_path + url.GetHashCode())))
            {

                StartCoroutine(DownloadImage(url, texture));
            }
            else
            {
                StartCoroutine(LoadLocalImage(url, texture));
            }

        }

        /// <summary>
        /// Yields until the request finishes. On success the image is encoded as PNG, written under
        /// the hashed name for SetAsyncImage to find later, and then shown.
        /// </summary>
        IEnumerator DownloadImage(string url, UITexture texture)
        {

            WWW www = new WWW(url);
            yield return www;
            // A failed download caches nothing and leaves the placeholder.
            if (www.error != null)
            {
                www.Dispose();
                yield break;
            }

            Texture2D image = www.texture;
            byte[] pngData = image.EncodeToPNG();
            File.WriteAllBytes((_path + url.GetHashCode()), pngData);
            texture.mainTexture = image;
            www.Dispose();
        }
        IEnumerator LoadLocalImage(string url, UITexture texture)
        {
            string filepath = "file:///" + _path + url.GetHashCode();
            WWW www = new WWW(filepath);
            yield return www;

            texture.mainTexture = www.texture;
            www.Dispose();
        }
    }
}
