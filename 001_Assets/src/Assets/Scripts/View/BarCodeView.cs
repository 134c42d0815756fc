/*
 * Drives QR-code login. CreateBarCode requests an image and a session id; the image callback shows
 * the image and starts polling every 3 seconds. Polling stops after 180 seconds or once a success
 * reply arrives, then clears the server session and shows a refresh button. A success reply hides
 * the view, stores the access token and autoStr, and raises OnLoginSuccess with a small JSON
 * summary. Back cancels polling and returns to the login view; refresh starts over.
 */
using UnityEngine;
using LitJson;
using velmetra.vo;
using velmetra.com;
using Assets.Scripts.Const;
using Assets.Scripts.Utils;
using Assets.Scripts.Data;

namespace Assets.Scripts.View
{
	public class BarCodeView : MonoBehaviour
	{

		/// <summary>
		/// Set by the last BarCodeView to run Awake.
		/// </summary>
		private static BarCodeView _instance;

		private GameObject _barCodeView;//二维码界面

		private UITexture _barCodeImage;//二维码图片

		private UIButton _backIconButton;//退出图标按钮

		private UIButton _refreshTipsButton;//刷新按钮

        /// <summary>
        /// Time.time when the current image arrived; polling stops 180 seconds later.
        /// </summary>
        private float _lastTime;//上一次开始时间

        /// <summary>
        /// Set on a success reply and reset for each new image; PollingVerify reads it to decide
        /// when to stop.
        /// </summary>
        private bool _isGetPollingResult;//是否得到登录结果

        private string _qauth;//二维码标识


        public event LoginSuccess OnLoginSuccess;

        public static BarCodeView Instance
        {
            get { return _instance; }
        }

		public GameObject BarCodeViewGameObject {
			get {
				return _barCodeView;
			}
			set {
				_barCodeView = value;
			}
		}

        // Use this for initialization
        private void Awake()
        {
            _isGetPollingResult = false;
            _instance = this;
            //初始化
            Init();
            Debug.Log("QRcode Awake");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            InitView();
            InitClick();
        }

        /// <summary>
        /// 初始化视图
        /// </summary>
        private void InitView()
        {
            _barCodeView = this.gameObject;
            // FindChild looks only at direct children; a missing child gives null, and the
            // following .gameObject access throws.
            _barCodeImage = this.transform.FindChild("image").gameObject.GetComponent<UITexture>();
            _backIconButton = this.transform.FindChild("BackButton").gameObject.GetComponent<UIButton>();

            //显示完成
            _refreshTipsButton = this.transform.FindChild("imgMask").gameObject.GetComponent<UIButton>();
            // Hidden at start; it is shown only when an image request fails or polling ends.
            _refreshTipsButton.gameObject.SetActive(false);

        }



        /// <summary>
        /// initialize clicks 
        /// </summary>
        private void InitClick()
        {
            UIEventListener.Get(_backIconButton.gameObject).onClick = OnBackIconButtonClick;//绑定返回按钮
            UIEventListener.Get(_refreshTipsButton.gameObject).onClick = OnRefreshButtonClick;//绑定刷新按钮
            
        }

        /// <summary>
        /// 创建二维码
        /// </summary>
        public void CreateBarCode()
        {
            LoginDataVo loginDataVo = new LoginDataVo();
			loginDataVo.QrCreateTimeValue = TimeStampUtils.GetTimeStamp();
			//加载loading视图
			LoadingView.Instanse.open();

            Velmetra.Instance.QrCreate(loginDataVo, ImgCompleteCallback);
        }

        public void SessionClear()
        {
            LoginDataVo loginDataVo = new LoginDataVo();
            loginDataVo.QauthValue = _qauth;

            Velmetra.Instance.QrClear(loginDataVo, ClearCompleteCallback);
        }

        /// <summary>
        /// 轮询
        /// </summary>
        private void PollingVerify()
        {
            LoginDataVo loginDataVo = new LoginDataVo();
            loginDataVo.QauthValue = _qauth;

            Velmetra.Instance.QrPolling(loginDataVo, PollingCompleteCallback);



            // The check runs after the request is sent, so the tick that notices success or
            // timeout still issues one more poll; for example, with the image arriving at time 10,
            // the tick near 190 is the last.
            if (Time.time - _lastTime >= 180 || _isGetPollingResult)
            {
                //任意输入调用此方法，隐藏显示完成UI
                this.CancelInvoke("PollingVerify");
                //这里对服务器进行清除操作
                SessionClear();

                _refreshTipsButton.gameObject.SetActive(true);

            }



        }


        /// <summary>
        /// 创建二维码完成
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="qauth"></param>
		private void ImgCompleteCallback(Texture texture, string qauth)
        {

			// A null texture means creation failed; polling is not started, and the refresh button
			// lets the user retry.
			if (texture != null) {
				LoadingView.Instanse.close();
				_barCodeImage.mainTexture = texture;
				
				_qauth = qauth;
				_lastTime = Time.time;
				// Reset so that a success from an earlier session does not stop the new polling at
				// once.
				_isGetPollingResult = false;
				//执行轮询
				InvokeRepeating("PollingVerify", 0, 3f);
				
			} else {
				//创建失败，关闭loading并显示刷新按钮以便重试
				LoadingView.Instanse.close();
				_refreshTipsButton.gameObject.SetActive(true);
			}

        }


        /// <summary>
        /// 轮询验证完成
        /// </summary>
        /// <param name="text"></param>
        private void PollingCompleteCallback(string text)
        {
            //请求失败时为null，等下次轮询
            if (text == null)
            {
                return;
            }
            // Any non-null text must be JSON with a code field; codes other than CorrectCode are
            // only logged, and polling continues.
            JsonData jsonData = JsonMapper.ToObject(text);
            string code = jsonData["code"].ToString();

            // CorrectCode 300 becomes "300" and is compared with the text of the code field.
            if (code.Equals(ConfigConst.CorrectCode.ToString()))
            {
                _isGetPollingResult = true;  //是否得到轮询结果
                //关闭窗口
                this.gameObject.SetActive(false);

                //完成登录，将token保存
                UserData.accessToken = jsonData["access_token"].ToString();

                string autoStr = jsonData["autoStr"].ToString();
                //保存autoStr
                PlayerPrefs.SetString("autoStr", autoStr);


                //此时还未进行游戏登录
                if (OnLoginSuccess != null)
                {

                    //并且返回相应的JSON参数
                    string username = jsonData["username"].ToString();
                    string suid = jsonData["suid"].ToString();

                    JsonData param = new JsonData();
                    param["login"] = "Succ";
                    param["username"] = username;
                    param["suid"] = suid;

                    // Listeners get JSON such as {"login":"Succ","username":...,"suid":...};
                    // Appstart only logs it and shows the operation view.
                    OnLoginSuccess(param.ToJson());
                }




            }

            Debug.Log("pollingfinish..." + code);

        }


        /// <summary>
        /// 清除返回获取，什么都不处理
        /// </summary>
        /// <param name="text"></param>
        private void ClearCompleteCallback(string text)
        {
            Debug.Log("Session Clear..." + text);
        }

        /// <summary>
        /// 关闭二维码图片
        /// </summary>
        /// <param name="go"></param>
        private void OnBackIconButtonClick(GameObject go)
        {
            // Polling is cancelled before the view is hidden, so no further requests are sent for
            // this image.
            this.CancelInvoke("PollingVerify");

            _barCodeView.SetActive(false);
            LoginView.Instance.ShowPanel(true);
        }

        /// <summary>
        /// 点击刷新后重新加载二维码图片并置消失
        /// </summary>
		/// <param name="go"></param>
        private void OnRefreshButtonClick(GameObject go)
        {
            // Starts a new session; the previous _qauth is replaced once the new image arrives.
            CreateBarCode();
            _refreshTipsButton.gameObject.SetActive(false);
        }

    }
}
