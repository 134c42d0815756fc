// L1-L11: the login SDK demo (scene "login": Appstart and its views) against the service stand-in,
// driven as the Player drives it: click = SendMessage("OnClick"), type = UIInput.value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Assets.Scripts.Data;
using Assets.Scripts.View;
using LitJson;
using Servers;
using UnityEngine;
using velmetra.com;
using velmetra.Utils;
using velmetra.vo;
using Xunit;

/// <summary>
/// Each test starts its own HTTP service on a free port and points the SDK's three host names at it
/// through Settings.Hosts. Dispose stops the service and puts the earlier host map back.
/// </summary>
public class LoginTests : EngineTest
{
	const string Panel = "UI Root (2D)/UICamera/Panel";
	/// <summary>
	/// The login view has two containers, one without and one with the captcha row. Each has its
	/// own account and password inputs, so input paths must name the container.
	/// </summary>
	const string Plain = "LoginView/noneVerifyContainer/";
	const string Verify = "LoginView/verifyContainer/";
	readonly StandInServer _server = new StandInServer();
	/// <summary>
	/// Field initialisers run before the constructor body, so this keeps the host map from before
	/// it is replaced below.
	/// </summary>
	readonly Dictionary<string, string> _hosts = Settings.Hosts;

	public LoginTests()
	{
		// Port 0 lets the system choose a free port. The port read back here then builds the host
		// entries.
		_server.Start(0);
		string at = "=127.0.0.1:" + _server.Port;
		Settings.Hosts = Settings.ParseHosts("api.gamesdk.example" + at + ",api-test.gamesdk.example" + at + ",pcdcs.gamesdk.example" + at);
	}

	public override void Dispose()
	{
		base.Dispose();
		_server.Stop();
		Settings.Hosts = _hosts;
	}

	/// The Player's scene "login", then one frame.
	static void LoadScene()
	{
		Player.Scenes.All["login"]();
		Engine.Step();
	}

	static void Restart()
	{
		// Engine.Reset followed by the scene again. PlayerPrefs and files under Persistent survive
		// this, which L3 relies on for the cached captcha and L4 for the saved autoStr.
		Engine.Reset();
		LoadScene();
	}

	/// <summary>
	/// transform.Find also reaches inactive children, so View and Shown work on hidden views.
	/// Click, by contrast, uses GameObject.Find, which only finds active objects, so clicking a
	/// hidden button fails its assertion.
	/// </summary>
	static GameObject View(string path) { return GameObject.Find(Panel).transform.Find(path).gameObject; }
	static bool Shown(string path) { return View(path).activeInHierarchy; }
	static T Get<T>(string path) where T : Component { return View(path).GetComponent<T>(); }
	/// <summary>
	/// Waits on the engine, with 10 as the RunUntil limit, and fails the test if the condition
	/// never holds.
	/// </summary>
	static void Until(Func<bool> condition) { Assert.True(Engine.RunUntil(condition, 10f)); }

	static void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no active object at " + path);
		// DontRequireReceiver keeps an object with no OnClick handler from raising an error.
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Setting UIInput.value stands for the player typing into the field.
	/// </summary>
	static void Type(string path, string text) { GameObject.Find(path).GetComponent<UIInput>().value = text; }

	/// <summary>
	/// Null while TipsView is hidden, so Until(() =&gt; Tips != null) waits for the pop-up.
	/// </summary>
	static string Tips { get { return Shown("TipsView") ? Get<UILabel>("TipsView/tipsLabel").text : null; } }

	/// An account made on the service directly; the JSON of its sign-in.
	JsonData Account(string name, string password)
	{
		// Registers the account with a GET on the service's /u/ path with act=register. It returns
		// the "result" object, whose autoStr and suid later checks compare against.
		using (var http = new HttpClient())
			return JsonMapper.ToObject(http.GetStringAsync("http://127.0.0.1:" + _server.Port + "/u/?act=register&username=" + name
				+ "&password=" + password + "&device_id=setup").Result)["result"];
	}

	/// <summary>
	/// Matches request strings recorded by the service by substring, across every request made so
	/// far in the test.
	/// </summary>
	List<string> Requests(string part) { return _server.GetRequests().Where(r => r.Contains(part)).ToList(); }
	List<StatisticsLog> Logs(string path) { return _server.Service.GetStatisticsLogs().Where(l => l.Path == path).ToList(); }

	/// A port on 127.0.0.1 that nothing listens on: a request there fails.
	static int ClosedPort()
	{
		// Binding to port 0 gets a free port, and stopping the listener at once leaves nothing
		// listening on it.
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	void LogIn(string name, string password)
	{
		Type(Plain + "accountInput", name);
		Type(Plain + "passwordInput", password);
		Click("LoginView/loginButton");
		Until(() => Shown("OperationView"));
	}

	[Fact]
	public void L1_StartUpShowsTheLoginScreenAndSendsTheOpenGameLog()
	{
		// L1: the scene opens on the plain login container with every other view hidden. The
		// public data carries the device ID, screen size and game ID.
		LoadScene();

		Assert.True(Shown("LoginView/noneVerifyContainer"));
		Assert.False(Shown("LoginView/verifyContainer"));
		foreach (string view in new[] { "2dBarCodeView", "LoadingView", "RegisterView", "TipsView", "OperationView" })
			Assert.False(Shown(view), view);
		Assert.NotNull(GameObject.Find("GameManager").GetComponent<Velmetra>());
		Assert.Equal(WinEnvironment.GetDeviceID(), PublicDataVo.Instance.device_id);
		Assert.Equal("1280x720", PublicDataVo.Instance.screen);
		Assert.Equal("YOUR_GAME_ID", PublicDataVo.Instance.gameId);

		// The open-game log is sent on start-up. Its reply line ends in 1, and the service
		// receives exactly one entry whose flag matches and whose data has this device's ID.
		Until(() => Logged("打开游戏日志返回...1"));
		StatisticsLog open = Logs("/activity_open.php").Single();
		Assert.True(open.FlagMatches);
		Assert.Equal(WinEnvironment.GetDeviceID(), (string)JsonMapper.ToObject(open.Data)["device_id"]);
	}

	[Fact]
	public void L2_LoginSavesTokenAndAutoStrAndAWrongPasswordShowsTheErrorText()
	{
		JsonData alice = Account("alice", "secret1");
		LoadScene();

		Type(Plain + "accountInput", "alice");
		// A wrong password shows the same text that ErrorUtils gives for code 3015, and the login
		// view stays up.
		Type(Plain + "passwordInput", "wrong12");
		Click("LoginView/loginButton");
		Until(() => Tips != null);
		Assert.Equal("帐号名或密码错误", Tips);
		Assert.True(Shown("LoginView"));

		// With the right password, the operation view replaces the login view. The service's
		// autoStr is stored in PlayerPrefs, and the access token is 32 lowercase hex digits.
		Type(Plain + "passwordInput", "secret1");
		Click("LoginView/loginButton");
		Until(() => Shown("OperationView"));
		Assert.False(Shown("LoginView"));
		Assert.Equal((string)alice["autoStr"], PlayerPrefs.GetString("autoStr"));
		Assert.Matches("^[0-9a-f]{32}$", UserData.accessToken);
		Assert.True(Logged("登录成功...{\"login\":\"Succ\",\"username\":\"alice\",\"suid\":\"" + (string)alice["suid"] + "\"}"));
	}

	[Fact]
	public void L3_CaptchaAfterRepeatedFailuresIsCachedRefreshedAndChecked()
	{
		Account("bob", "secret1");
		LoadScene();
		Type(Plain + "accountInput", "bob");
		Type(Plain + "passwordInput", "wrong12");
		// Fails CaptchaAfterFailures times, closing the tip each time. The next click is answered
		// with a captcha demand.
		for (int i = 0; i < _server.Service.CaptchaAfterFailures; i++)
		{
			Click("LoginView/loginButton");
			Until(() => Tips != null);
			Click("TipsView/closeButton");
		}
		Click("LoginView/loginButton");
		UITexture image = null;
		// image is assigned inside the condition, so the test keeps the captcha UITexture it
		// waited on. The verify container takes over, carrying the typed name and password across.
		Until(() => Shown("LoginView/verifyContainer") && (image = Get<UITexture>("LoginView/verifyContainer/verifyCodeInput/verifyCode")).mainTexture != null);
		Assert.False(Shown("LoginView/noneVerifyContainer"));
		Assert.Equal("bob", Get<UIInput>("LoginView/verifyContainer/accountInput").value);
		Assert.Equal("wrong12", Get<UIInput>("LoginView/verifyContainer/passwordInput").value);
		Assert.Equal(120, image.mainTexture.width);
		// The captcha image is saved as exactly one file in ImageCache, holding the same bytes as
		// the shown texture encoded as PNG.
		string cached = Directory.GetFiles(Path.Combine(Persistent, "ImageCache")).Single();
		Assert.Equal(File.ReadAllBytes(cached), ((Texture2D)image.mainTexture).EncodeToPNG());

		Texture first = image.mainTexture;
		// Clicking the image fetches a new one. That refresh is the only captcha request with
		// comeFrom=4.
		Click(Verify + "verifyCodeInput/verifyCode");
		Until(() => image.mainTexture != first);
		Assert.Single(Requests("comeFrom=4"), r => r.Contains("act=captcha"));

		Type(Verify + "passwordInput", "secret1");
		// A wrong code with the right password gets the captcha-error tip.
		Type(Verify + "verifyCodeInput", "x");
		Click("LoginView/loginButton");
		Until(() => Tips != null);
		Assert.Equal("验证码错误，请重新输入", Tips);

		// The next start is asked for the same captcha: it comes from the cache, not the service.
		Restart();
		Type(Plain + "accountInput", "bob");
		Type(Plain + "passwordInput", "secret1");
		Click("LoginView/loginButton");
		Until(() => Shown("LoginView/verifyContainer") && Get<UITexture>("LoginView/verifyContainer/verifyCodeInput/verifyCode").mainTexture != null);
		Assert.Equal(120, Get<UITexture>("LoginView/verifyContainer/verifyCodeInput/verifyCode").mainTexture.width);
		// Across the whole test, only one captcha request lacks comeFrom: the first one. After the
		// restart the image comes from ImageCache.
		Assert.Single(Requests("act=captcha"), r => !r.Contains("comeFrom"));

		// GetCaptchaCode gives the service's current code for bob's account, so this login goes
		// through.
		Type(Verify + "verifyCodeInput", _server.Service.GetCaptchaCode(account: "bob"));
		Click("LoginView/loginButton");
		Until(() => Shown("OperationView"));
	}

	[Fact]
	public void L4_TheNextStartLogsInWithTheSavedAutoStr()
	{
		JsonData carl = Account("carl", "secret1");
		LoadScene();
		// Ticking auto-login shows its checked child at once and stores isAutoLogin = 1.
		Click("LoginView/autoLoginButton");
		Assert.True(Shown("LoginView/autoLoginButton/checked"));
		Assert.Equal(1, PlayerPrefs.GetInt("isAutoLogin"));
		LogIn("carl", "secret1");
		string firstToken = UserData.accessToken;

		Restart();
		// Right after the restart the login view is already hidden, because auto-login starts
		// without it.
		Assert.False(Shown("LoginView"));
		Until(() => Shown("OperationView"));
		Assert.False(Shown("LoginView"));
		// The request carries the saved autoStr, and the service issues a new token.
		Assert.Contains("autoStr=" + (string)carl["autoStr"] + "&returnType=json", Requests("/service/user/auto_login/").Single());
		Assert.NotEqual(firstToken, UserData.accessToken);

		// A saved autoStr the service no longer knows: the login screen shows.
		PlayerPrefs.SetString("autoStr", "expired");
		// With an autoStr the service rejects, the login view comes back and the operation view
		// stays hidden.
		Restart();
		Until(() => Shown("LoginView"));
		Assert.False(Shown("OperationView"));
	}

	[Fact]
	public void L5_ShowPasswordAndClearButtons()
	{
		LoadScene();
		UILabel label = Get<UILabel>("LoginView/noneVerifyContainer/passwordInput/label");
		Assert.False(Shown("LoginView/noneVerifyContainer/clearPasswordIcon"));
		Type(Plain + "passwordInput", "secret1");
		// The label shows one asterisk per character, so "secret1" shows seven. The clear icon
		// appears only once the field has text.
		Assert.Equal("*******", label.text);
		Assert.True(Shown("LoginView/noneVerifyContainer/clearPasswordIcon"));

		// The show icon switches the label between plain text and asterisks, and swaps its sprite
		// between the show and hide names.
		Click(Plain + "showPasswordIcon");
		Assert.Equal("secret1", label.text);
		Assert.Equal("base_login_btn_psw_show", Get<UISprite>("LoginView/noneVerifyContainer/showPasswordIcon").spriteName);
		Click(Plain + "showPasswordIcon");
		Assert.Equal("*******", label.text);
		Assert.Equal("base_login_btn_psw_hide", Get<UISprite>("LoginView/noneVerifyContainer/showPasswordIcon").spriteName);

		// Clearing empties the field and hides its clear icon again. The same holds for the
		// account field.
		Click(Plain + "clearPasswordIcon");
		Assert.Equal("", Get<UIInput>("LoginView/noneVerifyContainer/passwordInput").value);
		Assert.False(Shown("LoginView/noneVerifyContainer/clearPasswordIcon"));
		Type(Plain + "accountInput", "dora");
		Click(Plain + "clearAccountIcon");
		Assert.Equal("", Get<UIInput>("LoginView/noneVerifyContainer/accountInput").value);
		Assert.False(Shown("LoginView/noneVerifyContainer/clearAccountIcon"));
	}

	[Fact]
	public void L6_RegisterWithATakenNameThenTheCaptchaRow()
	{
		Account("taken1", "secret1");
		// With the limit at 2, the empty-name failure and the taken-name failure together make the
		// third register click ask for a captcha.
		_server.Service.CaptchaAfterFailures = 2;
		LoadScene();
		Click("LoginView/registerButton");
		Assert.True(Shown("RegisterView"));
		Assert.False(Shown("LoginView"));
		Assert.False(Shown("RegisterView/InputArea/verifyCodeInput"));

		Engine.Step();
		Click("RegisterView/backButton");
		Assert.False(Shown("RegisterView"));
		Assert.True(Shown("LoginView"));
		Click("LoginView/registerButton");
		Type("RegisterView/InputArea/passwordInput", "secret1");
		Click("RegisterView/RegisterButton");   // no name: sent empty, not as the label's hint
		Until(() => Tips != null);
		Assert.Equal("缺少请求参数", Tips);
		Click("TipsView/closeButton");
		Type("RegisterView/InputArea/nameInput", "taken1");
		Type("RegisterView/InputArea/passwordInput", "secret1");
		Assert.Equal("*******", Get<UILabel>("RegisterView/InputArea/passwordInput/label").text);
		Click("RegisterView/InputArea/showPasswordIcon");
		Assert.Equal("secret1", Get<UILabel>("RegisterView/InputArea/passwordInput/label").text);
		Click("RegisterView/RegisterButton");
		Until(() => Tips != null);
		Assert.Equal("帐号名已占用，请输入新的帐号名", Tips);
		// The confirm button closes the tip just as the close button does (see L10).
		Click("TipsView/comfirmButton");

		Click("RegisterView/RegisterButton");
		Until(() => Tips != null && Get<UITexture>("RegisterView/InputArea/verifyCodeInput/verifyCode").mainTexture != null);
		Assert.Equal("请输入验证码", Tips);
		Assert.True(Shown("RegisterView/InputArea/verifyCodeInput"));
		// Showing the captcha row makes the outer frame 226 high.
		Assert.Equal(226, Get<UISprite>("RegisterView/frame/outerframe").height);
		Click("TipsView/closeButton");

		Type("RegisterView/InputArea/nameInput", "erin1");
		// The register captcha is looked up by device ID rather than by account.
		Type("RegisterView/InputArea/verifyCodeInput", _server.Service.GetCaptchaCode(device: PublicDataVo.Instance.device_id));
		Click("RegisterView/RegisterButton");
		Until(() => Shown("OperationView"));
		Assert.False(Shown("RegisterView"));
		Assert.True(Logged("登录成功...{\"login\":\"Succ\",\"username\":\"erin1\""));
		// Registering logs the new account in and saves an autoStr for the next start.
		Assert.NotEqual("", PlayerPrefs.GetString("autoStr"));
	}

	/// The Qauth of the next QR poll.
	string NextPolledQauth()
	{
		// Counts the polls so far, waits for one more, and reads the hex Qauth from that new
		// request.
		int before = Requests("act=qrpolling").Count;
		Until(() => Requests("act=qrpolling").Count > before);
		return Regex.Match(Requests("act=qrpolling")[before], "Qauth=([0-9a-f]+)").Groups[1].Value;
	}

	[Fact]
	public void L7_QrLoginSucceedsOnceConfirmedAndTimesOutAfter180Seconds()
	{
		LoadScene();
		Click(Plain + "qrLoginButton");
		Assert.True(Shown("2dBarCodeView"));
		// The loading spinner shows until the QR image arrives, then hides.
		Assert.True(Shown("LoadingView"));
		Until(() => Get<UITexture>("2dBarCodeView/image").mainTexture != null);
		Assert.False(Shown("LoadingView"));
		string qauth = NextPolledQauth();
		Engine.Run(6.1f);
		// Polling goes on with the same Qauth, and by now three requests have carried it.
		Until(() => Requests("Qauth=" + qauth).Count == 3);
		// ConfirmQr succeeds while the code is live, and the next poll completes the login.
		Assert.True(_server.Service.ConfirmQr(qauth, "frank"));
		Until(() => Shown("OperationView"));
		Assert.False(Shown("2dBarCodeView"));
		Assert.True(Logged("登录成功...{\"login\":\"Succ\",\"username\":\"frank\""));

		Restart();
		Click(Plain + "qrLoginButton");
		Until(() => Get<UITexture>("2dBarCodeView/image").mainTexture != null);
		qauth = NextPolledQauth();
		// After more than the 180-second limit, the view sends qrclear. The QauthValue already
		// holds "Qauth=", and the clear URL adds its own, hence "Qauth=Qauth=" (as L11 also
		// shows).
		Engine.Run(181f);
		Until(() => Requests("act=qrclear&Qauth=Qauth=" + qauth).Count == 1);
		// The expired code shows the refresh mask, and the service no longer accepts a confirm for
		// it.
		Assert.True(Shown("2dBarCodeView/imgMask"));
		Assert.False(_server.Service.ConfirmQr(qauth, "frank"));

		Click("2dBarCodeView/imgMask");
		Assert.False(Shown("2dBarCodeView/imgMask"));
		// The third qrcreate comes from this refresh, after one for each of the two QR sessions
		// before it.
		Until(() => Requests("act=qrcreate").Count == 3);
		NextPolledQauth();
		Click("2dBarCodeView/BackButton");
		Assert.False(Shown("2dBarCodeView"));
		Assert.True(Shown("LoginView"));

		// The service can't be reached: the spinner goes and the refresh mask offers another try.
		Settings.Hosts = Settings.ParseHosts("api.gamesdk.example=127.0.0.1:" + ClosedPort());
		Click(Plain + "qrLoginButton");
		Until(() => Shown("2dBarCodeView/imgMask"));
		Assert.False(Shown("LoadingView"));
	}

	[Fact]
	public void L8_PayOpensTheUnpaidOrderAndTheSixLogButtonsSendTheirLogs()
	{
		Account("gina", "secret1");
		LoadScene();
		LogIn("gina", "secret1");
		Engine.Step();

		Click("OperationView/Grid/payButton");
		// Pay opens the order page in the browser through Application.OpenURL, with the current
		// token, game, server and gold amount in the query.
		Assert.Contains("https://api.gamesdk.example/page/pay/order/?", Application.OpenedUrls.Single());
		Assert.Contains("&access_token=" + UserData.accessToken + "&game_id=YOUR_GAME_ID&server_id=1102&gold_num=100&", Application.OpenedUrls[0]);
		Until(() => Logged("deposit success..."));
		// The deposit reply is logged, with the order's status unpaid.
		Assert.True(Logged("\"status\":\"unpaid\""));

		var buttons = new Dictionary<string, string>
		{
			{ "userLoginLogButton", "/user_login.php" }, { "openGameLogButton", "/activity_open.php" },
			{ "openLoginViewLogButton", "/activity_before_login.php" }, { "userServerLoginLogButton", "/user_server_login.php" },
			{ "userCreateRoleLogButton", "/user_create_role.php" }, { "roleLevelLogButton", "/role_level.php" },
		};
		foreach (var button in buttons)
		{
			// Each button must add exactly one entry for its own path, answered "1". The count is
			// taken before the click.
			int before = Logs(button.Value).Count;
			Click("OperationView/Grid/" + button.Key);
			Until(() => Logs(button.Value).Count == before + 1);
			Assert.Equal("1", Logs(button.Value).Last().Answer);
		}
		// Waits for the role-level reply line, then checks the reply lines of the other four logs.
		Until(() => Logged("角色等级日志返回...1"));
		foreach (string line in new[] { "游戏登录日志返回...1", "打开登录界面日志返回...1", "选服日志返回...1", "创角日志返回...1" })
			Assert.True(Logged(line), line);
	}

	[Fact]
	public void L9_TheOnlineLogIsKeptAndResentUntilTheServiceAnswers1()
	{
		// The service answers 0 to the first online log. The entry is then kept in PlayerPrefs
		// under onlineLogStr as "1_" followed by digits.
		_server.Service.RejectNextLogs(1, "/user_online.php");
		LoadScene();
		Until(() => Logged("在线日志返回...0"));
		string first = PlayerPrefs.GetString("onlineLogStr");
		Assert.Matches("^1_[0-9]+$", first);

		// At the next send, the kept entry goes first, joined by "*" to a new "1_" entry. The
		// answer is 1, and the key is removed.
		Engine.Run(300f);
		Until(() => Logged("在线日志返回...1"));
		List<StatisticsLog> logs = Logs("/user_online.php");
		Assert.Equal(new[] { "0", "1" }, logs.Select(l => l.Answer));
		Assert.StartsWith(first + "*1_", (string)JsonMapper.ToObject(logs[1].Data)["onlineData"]);
		Assert.False(PlayerPrefs.HasKey("onlineLogStr"));

		// The service can't be reached: the entry is kept as well.
		Settings.Hosts = Settings.ParseHosts("pcdcs.gamesdk.example=127.0.0.1:" + ClosedPort());
		Engine.Run(300f);
		Until(() => PlayerPrefs.HasKey("onlineLogStr"));
	}

	[Fact]
	public void L10_TipsCloseAndConfirmClearAndHideThePopUp()
	{
		LoadScene();
		// The account does not exist, so every click gets a tip. Each button is tried once.
		Type(Plain + "accountInput", "nobody");
		Type(Plain + "passwordInput", "wrong12");
		foreach (string button in new[] { "TipsView/closeButton", "TipsView/comfirmButton" })
		{
			Click("LoginView/loginButton");
			Until(() => Tips != null);
			Click(button);
			Assert.False(Shown("TipsView"));
			// Closing also empties the tip label, so the next tip never shows stale text.
			Assert.Equal("", Get<UILabel>("TipsView/tipsLabel").text);
		}
	}

	[Fact]
	public void L11_TheSdkCallsUrlsAndTheMaskedPassword()
	{
		// The SDK component is used directly, with no scene. IsDebug is on, and each call's URL is
		// then checked in the log.
		Velmetra sdk = new GameObject("GameManager").AddComponent<Velmetra>();
		sdk.IsDebug = true;
		string text = null;
		Velmetra.CompletedCallback answer = t => { };

		sdk.Login(new LoginDataVo { UserNameValue = "hal", PasswordValue = "p@ss word" }, answer);
		sdk.Register(new LoginDataVo { UserNameValue = "hal", PasswordValue = "p@ss word" }, answer);
		sdk.AutoLogin("abc", answer);
		sdk.QrCreate(new LoginDataVo { QrCreateTimeValue = "1700000000" }, (t, q) => { });
		sdk.QrPolling(new LoginDataVo { QauthValue = "Qauth=q1" }, answer);
		sdk.QrClear(new LoginDataVo { QauthValue = "Qauth=q1" }, answer);
		sdk.Deposit(new LoginDataVo { OauthTokenValue = "t1", GameIdValue = "g", ServerIdValue = "s", GoldNumValue = "100" }, answer);
		// The password appears in the log neither raw nor URL-encoded; it is written as ***.
		Assert.False(Logged("p@ss") || Logged("p%40ss"));
		Assert.True(Logged("&act=login&username=hal&password=***&comeFrom=4"));
		Assert.True(Logged("&act=register&username=hal&password=***&comeFrom=4"));
		Assert.True(Logged("AutoLoginUrl = https://api.gamesdk.example/service/user/auto_login/?client_id="));
		Assert.True(Logged("&autoStr=abc&returnType=json&comeFrom=4"));
		Assert.True(Logged("QrCreateImgUrl = https://api.gamesdk.example/u/?act=qrcreate&time=1700000000&accept=image&comeFrom=4"));
		Assert.True(Logged("QrPollingUrl = https://api.gamesdk.example/u/?act=qrpolling&client_id="));
		// The polling URL uses the QauthValue as it stands after "&", while the clear URL below
		// puts "Qauth=" in front of it.
		Assert.True(Logged("&Qauth=q1&response_type=token&redirect_uri="));
		Assert.True(Logged("QrClearUrl = https://api.gamesdk.example/u/?act=qrclear&Qauth=Qauth=q1&comeFrom=4"));
		Assert.True(Logged("&access_token=t1&game_id=g&server_id=s&gold_num=100&callback_info=&comeFrom=4"));

		// The text variant sends accept=text. Its callback gets JSON whose result.content holds
		// the confirm path with the qauth.
		sdk.QrCreateText(new LoginDataVo { QrCreateTimeValue = "1", QrCreateAccpetValue = "text" }, t => text = t);
		Assert.True(Logged("QrCreateTextUrl = https://api.gamesdk.example/u/?act=qrcreate&time=1&accept=text&comeFrom=4"));
		Until(() => text != null && text.Contains("qauth"));
		Assert.Contains("/standin/qr/confirm?qauth=", (string)JsonMapper.ToObject(text)["result"]["content"]);

		sdk.UserCreateRoleLog("7", "Hero", answer);
		Assert.True(Logged("创角日志Url = http://pcdcs.gamesdk.example/user_create_role.php?time="));
		Until(() => Logs("/user_create_role.php").Count == 1);
		StatisticsLog log = Logs("/user_create_role.php")[0];
		JsonData data = JsonMapper.ToObject(log.Data);
		Assert.Equal("7", (string)data["roleLevel"]);
		Assert.Equal("Hero", (string)data["roleName"]);
		// The service receives the role level and name. The log's flag is the MD5 digest of the
		// public data built by SetPublicDataVo.
		Assert.Equal(Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()), log.Flag);
		Assert.Equal("1", log.Answer);
	}
}
