/*
 * Shows a panel of buttons that each trigger one call on Velmetra.Instance, either a deposit or
 * one of several log reports, and log the raw reply text. The panel deactivates itself in Awake,
 * so Unity delays Start, along with the widget lookups and click wiring, until the panel is first
 * shown. Game, server and role values come from ConfigConst. The deposit also sends
 * UserData.accessToken, which LoginView's LoginSucessImpl fills after a successful login.
 */
using Assets.Scripts.Const;
using Assets.Scripts.Data;
using Assets.Scripts.Utils;
using LitJson;
using velmetra.com;
using velmetra.vo;
using UnityEngine;

namespace Assets.Scripts.View
{
    class OperationView : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake before the panel hides itself, so other code can find and show the inactive
        /// panel through it.
        /// </summary>
        public static OperationView Instance;

        private UIButton _payButton;
        private UIButton _userServerLoginLogButton;
        private UIButton _userCreateRoleLogButton;
        private UIButton _roleLevelLogButton;
        private UIButton _userLoginLogButton;
        private UIButton _openGameLogButton;
        private UIButton _openLoginViewLogButton;
        private string _accessToken;

        private void Awake()
        {
            Instance = this;
            // Deactivating here postpones Start, so InitView and InitClick run only when the panel
            // is first activated.
            Instance.gameObject.SetActive(false);
        }

        private void Start()
        {
            InitView();
            InitClick();
        }

        private void InitView()
        {
            // Every button is looked up under the Grid child. A missing path makes FindChild
            // return null and GetComponent throw.
            _payButton = transform.FindChild("Grid/payButton").GetComponent<UIButton>();
            _userServerLoginLogButton = transform.FindChild("Grid/userServerLoginLogButton").GetComponent<UIButton>();
            _userCreateRoleLogButton = transform.FindChild("Grid/userCreateRoleLogButton").GetComponent<UIButton>();
            _roleLevelLogButton = transform.FindChild("Grid/roleLevelLogButton").GetComponent<UIButton>();
            _userLoginLogButton = transform.FindChild("Grid/userLoginLogButton").GetComponent<UIButton>();
            _openGameLogButton = transform.FindChild("Grid/openGameLogButton").GetComponent<UIButton>();
            _openLoginViewLogButton = transform.FindChild("Grid/openLoginViewLogButton").GetComponent<UIButton>();
        }

        private void InitClick()
        {
            // Assigning with = replaces any click handler already on each listener.
            UIEventListener.Get(_payButton.gameObject).onClick = OnPayButtonClick;
            UIEventListener.Get(_userServerLoginLogButton.gameObject).onClick = OnUserServerLoginLogButtonClick;
            UIEventListener.Get(_userCreateRoleLogButton.gameObject).onClick = OnUserCreateRoleLogButtonClick;
            UIEventListener.Get(_roleLevelLogButton.gameObject).onClick = OnRoleLevelLogButtonClick;
            UIEventListener.Get(_userLoginLogButton.gameObject).onClick = OnUserLoginLogButtonClick;
            UIEventListener.Get(_openGameLogButton.gameObject).onClick = OnOpenGameLogButtonClick;
            UIEventListener.Get(_openLoginViewLogButton.gameObject).onClick = OnOpenLoginViewLogButtonClick;
        }

        /// <summary>
        /// Sends the token stored by the last successful login together with ConfigConst's game and
        /// server ids. The amount is the fixed string "100", and the callback info is empty.
        /// </summary>
        private void OnPayButtonClick(GameObject go)
        {
            //调用玩家充值接口
            LoginDataVo data = new LoginDataVo();
            data.OauthTokenValue = UserData.accessToken;
            data.GameIdValue = ConfigConst.GameId;
            data.ServerIdValue = ConfigConst.ServerId;
            data.GoldNumValue = "100";
            data.CallbackInfoValue = string.Empty;
            Velmetra.Instance.Deposit(data, DepositCallback);        
        }

        private void OnUserServerLoginLogButtonClick(GameObject go)
        {
            // The server login report sends the configured game and server ids, not values chosen
            // on screen.
            Velmetra.Instance.UserServerLoginLog(ConfigConst.GameId, ConfigConst.ServerId, UserServerLoginCompleteCallback);
        }

        private void OnUserCreateRoleLogButtonClick(GameObject go)
        {
            // The role level and name sent here are ConfigConst values, not data from a created
            // character.
            Velmetra.Instance.UserCreateRoleLog(ConfigConst.RoleLevel, ConfigConst.RoleName, UserCreateRoleCompleteCallback);
        }

        private void OnRoleLevelLogButtonClick(GameObject go)
        {
            Velmetra.Instance.RoleLevelLog(ConfigConst.RoleLevel, RoleLevelCompleteCallback);
        }

        private void OnUserLoginLogButtonClick(GameObject go)
        {
            Velmetra.Instance.UserLoginLog(UserGameLoginLogCompleteCallback);
        }

        private void OnOpenGameLogButtonClick(GameObject go)
        {
            Velmetra.Instance.OpenGameLog(OpenGameCompleteCallback);
        }

        private void OnOpenLoginViewLogButtonClick(GameObject go)
        {
            Velmetra.Instance.OpenLoginViewLog(OpenLoginViewCompleteCallback);
        }

        /// <summary>
        /// This callback and each report callback below only log the raw reply text; none of them
        /// parses it or checks a code.
        /// </summary>
        private void DepositCallback(string text)
        {
            Debug.Log("deposit success..." + text);
        }

        private void PayCallback(string text)
        {
            Debug.Log("充值返回..." + text);
        }

        private void UserGameLoginLogCompleteCallback(string text)
        {
            Debug.Log("游戏登录日志返回..." + text);
        }

        private void OpenGameCompleteCallback(string text)
        {
            Debug.Log("打开游戏日志返回..." + text);
        }

        private void OpenLoginViewCompleteCallback(string text)
        {
            Debug.Log("打开登录界面日志返回..." + text);
        }

        private void UserServerLoginCompleteCallback(string text)
        {
            Debug.Log("选服日志返回..." + text);
        }

        private void UserCreateRoleCompleteCallback(string text)
        {
            Debug.Log("创角日志返回..." + text);
        }

        private void RoleLevelCompleteCallback(string text)
        {
            Debug.Log("角色等级日志返回..." + text);
        }
        //自动登录回调
        private void AutoCallback(string text)
        {
            Debug.Log("自动登录成功..." + text);
        }

        private void QQLoginCallback(string text)
        {
            Debug.Log("qq登录成功，返回..." + text);
        }

    }
}
