/*
 * Drives a registration panel. Awake stores the instance, caches child widgets by path, wires
 * click and change handlers, and starts with the captcha row hidden. The register button sends the
 * name, password, captcha ID and typed code to Velmetra.Instance.Register. LoginCompleteCallback
 * then branches on the reply's "code": success hides the panel, stores the token and autoStr, and
 * raises OnRegisterSuccess; the need-captcha code expands the frame, keeps the captcha URL and ID,
 * and shows the image; any other code opens TipsView. The captcha fields persist between replies,
 * so later refreshes and registers reuse the last values the server sent.
 */
using UnityEngine;
using velmetra.com;
using velmetra.vo;
using System.Collections;
using System.IO;
using LitJson;

using Assets.Scripts.Const;
using Assets.Scripts.Utils;
using Assets.Scripts.Data;

namespace Assets.Scripts.View 
{
	public class RegisterView : MonoBehaviour 
	{
		private const string DefaultNameLabel = "用户名（3-20个字符）";
		private const string DefaultPasswordLabel = "密码（6-20个字符）";
		/// <summary>
		/// Set in Awake, so Instance returns null until this component has awoken, and the last
		/// instance to awake replaces any earlier one.
		/// </summary>
		private static RegisterView _instance;

		private GameObject _rigisterView;
		private GameObject _verifyInputObject;
		private GameObject _outerFrameObject;
		
		private UILabel _nameInputLabel;
		private UILabel _passwordInputLabel;
		private UILabel _verifyCodeInputLabel;
		
		private UIButton _backIconButton;
		private UIButton _clearNameIconButton;
		private UIButton _clearPasswrodIconButton;
		private UIButton _registeredButton;
		private UIButton _refreshCaptchaButton;
		private UIToggle _showPasswordIconToggle;
		
		private UIInput _nameInput;
		private UIInput _passwordInput;

		private Texture _placeHolder;
		private UITexture _verifyCode;
		private UISprite _outerFramSprite;
		
		/// <summary>
		/// Cache folder under persistentDataPath, ending in a slash; each cached captcha file
		/// inside it is named by its URL's hash code.
		/// </summary>
		private string _path;

		/// <summary>
		/// These three stay null until a NeedVerifyCodeNum reply fills them, so a register before
		/// that sends a null captcha ID.
		/// </summary>
		private string _captchaId;
		private string _captcha;
		private string _captchaUrl;
		
		/// <summary>
		/// Raised only from SaveInfo after a success reply, with a JSON string holding login,
		/// username and suid.
		/// </summary>
		public event LoginSuccess OnRegisterSuccess;
		//Accessors-----------------
		public GameObject RigisterViewGameObject { get { return _rigisterView; } set { _rigisterView = value; } }
		//--------------------------
		
		private void Awake()
		{
			_instance = this;
			// Must run in Awake before any click, since every handler uses fields that InitView
			// fills.
			Init();
		}
		
		public static RegisterView Instance
		{
			get { return _instance; }
		}
		private void Init()
		{
			// InitView has to come first: InitClick and InitEvent dereference the widgets it
			// finds, and a missing child path throws there on the .gameObject access.
			InitView();
			InitClick();
			InitEvent();
		}

		private void InitView()
		{
			_rigisterView = gameObject;
			_verifyInputObject = transform.FindChild ("InputArea/verifyCodeInput").gameObject;
			_outerFrameObject = transform.FindChild ("frame/outerframe").gameObject;

			_nameInputLabel = transform.FindChild ("InputArea/nameInput/label").gameObject.GetComponent<UILabel> ();
			_passwordInputLabel = transform.FindChild ("InputArea/passwordInput/label").gameObject.GetComponent<UILabel> ();
			_verifyCodeInputLabel = transform.FindChild ("InputArea/verifyCodeInput/label").gameObject.GetComponent<UILabel> ();

			_clearNameIconButton = transform.FindChild ("InputArea/clearNameIcon").gameObject.GetComponent<UIButton> ();
			_clearPasswrodIconButton = transform.FindChild ("InputArea/clearPasswrodIcon").gameObject.GetComponent<UIButton> ();
			_showPasswordIconToggle = transform.FindChild ("InputArea/showPasswordIcon").gameObject.GetComponent<UIToggle> ();
			 _backIconButton = transform.FindChild ("backButton").gameObject.GetComponent<UIButton> (); 
			_registeredButton = transform.FindChild ("RegisterButton").gameObject.GetComponent<UIButton> ();
			_refreshCaptchaButton = transform.FindChild ("InputArea/verifyCodeInput/verifyCode").gameObject.GetComponent<UIButton> ();
			
			_nameInput = transform.FindChild ("InputArea/nameInput").gameObject.GetComponent<UIInput>();
			_passwordInput = transform.FindChild ("InputArea/passwordInput").gameObject.GetComponent<UIInput>();
			_verifyCode = transform.FindChild ("InputArea/verifyCodeInput/verifyCode").gameObject.GetComponent<UITexture>();
			// Keeps the verify widget's starting texture so SetAsyncImage can show it again while
			// a captcha loads.
			_placeHolder = _verifyCode.mainTexture;
			
			_outerFramSprite = _outerFrameObject.GetComponent<UISprite>();
			//创建图片缓存目录
			if(!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
			}
			// _path is set after the directory check, so the coroutines that write to it can
			// assume the folder exists.
			_path = Application.persistentDataPath + "/ImageCache/";
			
			_clearNameIconButton.gameObject.SetActive(false);
			_clearPasswrodIconButton.gameObject.SetActive(false);
			
			//输入框等是否显示验证码
			_clearNameIconButton.gameObject.SetActive(false);
			_clearPasswrodIconButton.gameObject.SetActive(false);
			// Starts in the collapsed layout; only a NeedVerifyCodeNum reply switches to the
			// expanded one.
			SetVerifyInputDefaultShow();
		}

		private void InitClick()
		{
			UIEventListener.Get(_clearNameIconButton.gameObject).onClick = OnClearNameIconClick;
			UIEventListener.Get(_clearPasswrodIconButton.gameObject).onClick = OnClearPassworkIconClick;
			UIEventListener.Get(_registeredButton.gameObject).onClick = OnRegisterButtonClick;
			UIEventListener.Get(_backIconButton.gameObject).onClick = OnBackIconButtonClick;
			UIEventListener.Get(_refreshCaptchaButton.gameObject).onClick = OnRefreshCaptchaButtonClick;
		}

		private void InitEvent()
		{
			_nameInput.onChange.Add (new EventDelegate (OnNameInputChange));
			_passwordInput.onChange.Add (new EventDelegate (OnPasswordChange));
			_showPasswordIconToggle.onChange.Add (new EventDelegate (OnShowPasswordChagne));
		}
		
		/// <summary>
		/// Collapsed layout: the verify row is hidden, and the frame is 600 by 156 and shifted up
		/// 37 units, against 226 high at the origin when expanded, a 70-unit difference.
		/// </summary>
		private void SetVerifyInputDefaultShow()
		{
			_verifyInputObject.SetActive (false);
			_outerFrameObject.transform.localPosition = new Vector3 (0f,37f,0f);
			_outerFramSprite.width = 600;
			_outerFramSprite.height = 156;
		}
		
		private void SetVerifyInputHasShow()
		{
			_verifyInputObject.SetActive (true);
			_outerFrameObject.transform.localPosition = new Vector3 (0f,0f,0f);
			_outerFramSprite.height = 226;
			_outerFramSprite.width = 600;
		}
		//-----------------------------------------------
		public void OnRefreshCaptchaButtonClick(GameObject go)
		{
			LoginDataVo userLoginVo = new LoginDataVo ()
			{
				CaptchaUrl = _captchaUrl
			};
			// Uses the URL saved from the last captcha reply; the texture that comes back is
			// applied by UpdateCompletedCallback.
			Velmetra.Instance.UpdateVerifyCode (userLoginVo, UpdateCompletedCallback);
		}
		
		private void OnRegisterButtonClick(GameObject go)
		{
			// Name, password and captcha are read from the inputs' values rather than their labels,
			// since a label may show the gray hint or masked characters. The captcha ID is the one
			// from the last NeedVerifyCodeNum reply.
			LoginDataVo userLoginVo = new LoginDataVo ()
			{
				UserNameValue = _nameInput.value,
				PasswordValue = _passwordInput.value,
				CaptchaId = _captchaId,
				VerifyCode = _verifyInputObject.GetComponent<UIInput> ().value
			};
			// The reply string comes back through LoginCompleteCallback, which decides between
			// success, captcha and error.
			Velmetra.Instance.Register (userLoginVo, LoginCompleteCallback);
		}

		private void OnClearNameIconClick(GameObject go)
		{
			// Restores the constant hint text and gray color and hides the clear icon, so the
			// field looks as it did after InitView.
			_nameInputLabel.text = DefaultNameLabel;
			_nameInputLabel.color = ColorConst.FontGray;
			_nameInput.value = string.Empty;
			_clearNameIconButton.gameObject.SetActive (false);
		}	

		private void OnClearPassworkIconClick(GameObject go)
		{
			_passwordInputLabel.text = DefaultPasswordLabel;
			_passwordInputLabel.color = ColorConst.FontGray;
			_passwordInput.value = string.Empty;
			_clearPasswrodIconButton.gameObject.SetActive (false);
		}
		
		private void SaveInfo(JsonData jd)
		{
			// Assumes result holds access_token, autoStr, username and suid as keys.
			JsonData result = jd ["result"];
			
			UserData.accessToken = result["access_token"].ToString();
			string autoStr = result["autoStr"].ToString();
			
			// autoStr is persisted under the key "autoStr", so it outlives this session, unlike
			// the token kept in UserData.
			PlayerPrefs.SetString("autoStr",autoStr);
			//通知注册成功
			if(OnRegisterSuccess != null)
			{
				// username and suid are only read when a listener exists, so with no subscriber
				// their absence from the reply goes unnoticed.
				string userName =result["username"].ToString();
				
				string suid = result["suid"].ToString();
				
				//封装返回值
				JsonData returnData = new JsonData();
				
				returnData["login"] = "Succ";
				
				returnData["username"] = userName;
				
				returnData["suid"] = suid;
				
				OnRegisterSuccess(returnData.ToJson());
			}
		}
		
		private  void LoginCompleteCallback(string text)
		{
			// A null reply only logs; the panel and captcha state stay as they were.
			if(text != null)
			{
				JsonData retStr = JsonMapper.ToObject (text);

				// Appending an empty string turns the code node into text for int.Parse; a code of
				// 0, for example, becomes "0" and then 0, while non-numeric text throws.
				int returnCode = int.Parse (retStr ["code"] + string.Empty);

				// Any code besides success and need-captcha shows its error text and requests a
				// fresh captcha image from the saved URL.
				if(returnCode != ConfigConst.CorrectCode && returnCode != ConfigConst.NeedVerifyCodeNum)
				{
					TipsView.Instance.SetTipsLabel (ErrorUtils.ShowErrorString(returnCode));
					TipsView.Instance.TipsViewGameObject.SetActive (true);
					OnRefreshCaptchaButtonClick(gameObject);
				}
				
				if(returnCode == ConfigConst.CorrectCode)
				{ 
					//设置输入框隐藏
					gameObject.SetActive(false);
					Debug.Log("注册成功....");
					
					SaveInfo(retStr);
				}

				// Both the cached or downloaded image and a refresh request are started, and
				// whichever sets _verifyCode.mainTexture last stays on screen.
				if(returnCode == ConfigConst.NeedVerifyCodeNum)
				{
					TipsView.Instance.SetTipsLabel (ErrorUtils.ShowErrorString(returnCode));
					TipsView.Instance.TipsViewGameObject.SetActive (true);

					SetVerifyInputHasShow();
					
					JsonData result = retStr ["result"];
					
					string captchaUrl = result["captchaUrl"].ToString();
					
					_captchaUrl = captchaUrl;
					
					_captchaId = result["captchaId"].ToString();
					
					SetAsyncImage(captchaUrl,_verifyCode);
					//发送下验证码
					OnRefreshCaptchaButtonClick(gameObject);
				}
			}
			else
			{
				Debug.Log("注册失败...返回值为空");
			}
		}
		//刷新验证码回调
		private void UpdateCompletedCallback(Texture img)
		{	
			// Replaces whatever image SetAsyncImage put on the verify widget.
			_verifyCode.mainTexture = img;
		}
		
		//以下验证码异步下载调用
		private void SetAsyncImage(string url, UITexture texture)
		{
			// Shows the placeholder first, then picks the cache or the network by whether a file
			// named by the URL's hash code exists; a hash of 42 looks for _path + "42".
			texture.mainTexture = _placeHolder;
			if (!File.Exists (_path + url.GetHashCode ())) 
			{
				StartCoroutine (DownloadImage (url, texture));
			} 
			else 
			{
				StartCoroutine (LoadLocalImage (url, texture));
			}
		}
		
		private IEnumerator DownloadImage(string url, UITexture texture)
		{
			WWW www = new WWW (url);
			yield return www;
			// A failed download caches nothing and leaves the placeholder.
			if (www.error != null)
			{
				www.Dispose ();
				yield break;
			}
			Texture2D image = www.texture;
			byte[] pngData = image.EncodeToPNG ();
			File.WriteAllBytes (_path + url.GetHashCode (), pngData);
			texture.mainTexture = image;
			www.Dispose ();
		}
		
		private IEnumerator LoadLocalImage(string url, UITexture texture)
		{
			string filepath = "file:///" + _path + url.GetHashCode ();
			WWW www = new WWW (filepath);
			yield return www;
			texture.mainTexture = www.texture;
			www.Dispose ();
		}	
		
		//UI上的监听事件
		private void OnNameInputChange()
		{
			// Any change to the field shows its clear icon; only the clear handler hides it again.
			_clearNameIconButton.gameObject.SetActive (true);
		}
		
		private void OnPasswordChange()
		{
			_clearPasswrodIconButton.gameObject.SetActive (true);

		}
		
		private void OnShowPasswordChagne()
		{
			// Toggle on shows the password as plain text, off masks it again; UpdateLabel redraws
			// the text already entered under the new type.
			if(_showPasswordIconToggle.value)
			{
				_passwordInput.inputType = UIInput.InputType.Standard;
			}
			else
			{
				_passwordInput.inputType = UIInput.InputType.Password;
			}
			
			_passwordInput.UpdateLabel();
		}
		
		//返回该界面
		private void OnBackIconButtonClick(GameObject go)
		{
			// Hides this panel and asks LoginView to show its panel again, so the two views swap
			// places.
			_rigisterView.SetActive (false);
			LoginView.Instance.ShowPanel (true);
		}
	}
}
