/*
 * Startup component that seeds shared SDK data, builds a persistent GameManager carrying the SDK
 * component, and instantiates six UI view prefabs under one panel, all hidden. It wires the login,
 * QR and register success events to one handler that reveals the operation view. It then starts
 * game-log upload and asks the login view to try automatic login. OnLoad matches LoadJsonConfig's
 * callback and can replace the channel, platform and client values from the config file before
 * building the views.
 */
using UnityEngine;
using LitJson;
using velmetra.vo;
using velmetra.com;
using Assets.Scripts.Const;
using Assets.Scripts.Utils;

namespace Assets.Scripts.View
{
    public class Appstart : MonoBehaviour
    {
		/// <summary>
		/// Each view field is set once in InitView and afterwards only toggled with SetActive.
		/// </summary>
		private GameObject LoginView;//登录视图
		private GameObject BarCodeView;//二维码视图
		private GameObject LoadingView;//加载视图
		private GameObject OperationView;
		private GameObject RegisterView;
		private GameObject TipsView;

        /// <summary>
        /// This is the hierarchy path passed to GameObject.Find; if nothing matches, the .transform
        /// access throws NullReferenceException and no views are built.
        /// </summary>
        public static string viewPanelPath = "UI Root (2D)/UICamera/Panel/";

        void Awake()
        {
            // InitData runs first so PublicDataVo already holds the ids when InitView starts the
            // game-log and auto-login calls.
            InitData();

            InitView();
        }
     
        private void InitView()
        {
        	GameObject manager = new GameObject
        	{
        		name = "GameManager"
        	};

        	// The component is added by its namespace-qualified type name, so renaming or moving
        	// that type means changing this string too.
        	manager.AddDKComponent("velmetra.com.Velmetra");

			// The manager is kept across scene loads so the SDK component outlives this scene.
			DontDestroyOnLoad(manager);
        
            Transform panel = GameObject.Find(viewPanelPath).transform;


            LoginView = Instantiate(Resources.Load("Common/Prefab/LoginView")) as GameObject;
			LoginView.name = "LoginView";
			// After reparenting, position, rotation and scale are reset so the view sits at the
			// panel origin at unit scale, whatever transform the prefab saved.
			LoginView.transform.parent = panel;
			LoginView.transform.localPosition = Vector3.zero;
			LoginView.transform.localRotation = Quaternion.Euler(Vector3.zero);
			LoginView.transform.localScale = Vector3.one;
			LoginView.AddDKComponent("Assets.Scripts.View.LoginView");
            //设置一开始是否显示
			LoginView.SetActive(false);


            BarCodeView = Instantiate(Resources.Load("Common/Prefab/2dBarCodeView")) as GameObject;
			BarCodeView.name = "2dBarCodeView";
			BarCodeView.transform.parent = panel;
			BarCodeView.transform.localPosition = Vector3.zero;
			BarCodeView.transform.localRotation = Quaternion.Euler(Vector3.zero);
			BarCodeView.transform.localScale = Vector3.one;
			BarCodeView.AddDKComponent("Assets.Scripts.View.BarCodeView");
            //设置一开始是否显示
			BarCodeView.SetActive(false);


            LoadingView = Instantiate(Resources.Load("Common/Prefab/LoadingView")) as GameObject;
			LoadingView.name = "LoadingView";
			LoadingView.transform.parent = panel;
			LoadingView.transform.localPosition = Vector3.zero;
			LoadingView.transform.localRotation = Quaternion.Euler(Vector3.zero);
			LoadingView.transform.localScale = Vector3.one;
			// LoadingView has no namespace, so its bare type name is used here, unlike the other
			// views.
			LoadingView.AddDKComponent("LoadingView");
            //设置一开始是否显示
			LoadingView.SetActive(false);


            OperationView = Instantiate(Resources.Load("Common/Prefab/OperationView")) as GameObject;
			OperationView.name = "OperationView";
			OperationView.transform.parent = panel;
			OperationView.transform.localPosition = Vector3.zero;
			OperationView.transform.localRotation = Quaternion.Euler(Vector3.zero);
			OperationView.transform.localScale = Vector3.one;
			OperationView.AddDKComponent("Assets.Scripts.View.OperationView");
            //设置一开始是否显示
			OperationView.SetActive(false);


            RegisterView = Instantiate(Resources.Load("Common/Prefab/RegisterView")) as GameObject;
			RegisterView.name = "RegisterView";
			RegisterView.transform.parent = panel;
			RegisterView.transform.localPosition = Vector3.zero;
			RegisterView.transform.localRotation = Quaternion.Euler(Vector3.zero);
			RegisterView.transform.localScale = Vector3.one;
			RegisterView.AddDKComponent("Assets.Scripts.View.RegisterView");
            //设置一开始是否显示
			RegisterView.SetActive(false);


            TipsView = Instantiate(Resources.Load("Common/Prefab/TipsView")) as GameObject;
			TipsView.name = "TipsView";
			TipsView.transform.parent = panel;
			TipsView.transform.localPosition = Vector3.zero;
			TipsView.transform.localRotation = Quaternion.Euler(Vector3.zero);
			TipsView.transform.localScale = Vector3.one;
			TipsView.AddDKComponent("Assets.Scripts.View.TipsView");
            //设置一开始是否显示
			TipsView.SetActive(false);


            //登录、扫码或注册成功后显示操作界面
            LoginView.GetComponent<Assets.Scripts.View.LoginView>().OnLoginSuccess += LoginSuccessCallback;
            // GetComponent returns null if the named component was not added above, and the +=
            // would then throw.
            BarCodeView.GetComponent<Assets.Scripts.View.BarCodeView>().OnLoginSuccess += LoginSuccessCallback;
            RegisterView.GetComponent<Assets.Scripts.View.RegisterView>().OnRegisterSuccess += LoginSuccessCallback;

            //开启游戏日志上传
            Velmetra.Instance.OpenGameLog(OpenGameCompleteCallback);

            //自动登录，未开启时显示登录界面
            LoginView.GetComponent<Assets.Scripts.View.LoginView>().ShowPanelAuto();
        }

        /// <summary>
        /// 登录成功返回接口，显示操作界面
        /// </summary>
        /// <param name="text"></param>
        private void LoginSuccessCallback(string text)
        {
            Debug.Log("登录成功..." + text);
            // This only shows OperationView; hiding the view that reported success is left to that
            // view, as BarCodeView does for itself.
            OperationView.SetActive(true);
        }

        /// <summary>
        /// 打开游戏日志返回接口
        /// </summary>
        /// <param name="text"></param>
        private void OpenGameCompleteCallback(string text)
        {
            Debug.Log("打开游戏日志返回..." + text);
        }

        private void InitData()
        {
            PublicDataVo.Instance.gameId = ConfigConst.GameId;
            PublicDataVo.Instance.serverId = ConfigConst.ServerId;
            PublicDataVo.Instance.uid = ConfigConst.Uid;
            PublicDataVo.Instance.areaId = ConfigConst.AreaId;
            PublicDataVo.Instance.nickname = ConfigConst.NickName;
            PublicDataVo.Instance.roleLevel = ConfigConst.RoleLevel;
            PublicDataVo.Instance.roleName = ConfigConst.RoleName;
            PublicDataVo.Instance.channelSy = ConfigConst.ChannelId;
            PublicDataVo.Instance.platformId = ConfigConst.PlatformId;
            PublicDataVo.Instance.client_id = ConfigConst.ClientId;
            // Joins the role level and the current Unix seconds with an underscore; for example
            // level "1" and 12345 give "1_12345".
            PublicDataVo.Instance.onlineData = string.Format("{0}_{1}", ConfigConst.RoleLevel, TimeStampUtils.GetTimeStamp());
            PublicDataVo.Instance.packageType = ConfigConst.PackageTypeValue;
        }

        /// <summary>
        /// 加载配置文件回调
        /// </summary>
        private void OnLoad(string resources, GameObject go)
        {
            // Only the exact empty string is treated as failure; any other text is parsed as JSON,
            // and the three keys named in Config are read from it.
            if (resources != string.Empty)
            {
                JsonData returnData = JsonMapper.ToObject(resources);
                PublicDataVo.Instance.channelSy = returnData[Config.ChannelSyKey].ToString();
                PublicDataVo.Instance.platformId = returnData[Config.PlatformIdKey].ToString();
                PublicDataVo.Instance.client_id = returnData[Config.ClientIdKey].ToString();
                InitView();
            }
            else
            {
                Debug.Log("读取配置assetbudle失败！");
            }
            // go is the loader's host object, handed over by LoadJsonConfig on success; it is
            // destroyed on both branches.
            Destroy(go);
        }
    }
}
