// D1-D10: the game launcher and runtime, driven as the Player runs the scenes launch, main and sdktest, against
// the stand-in asset server and CDN started in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ALVITIA;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets its own server on a free port. The global settings a test changes are saved in
/// field initializers and put back in Dispose.
/// </summary>
public class LaunchTests : EngineTest
{
	/// <summary>
	/// The server is started in the constructor with port 0, so the system picks a free port, which
	/// is read back from Port.
	/// </summary>
	readonly StandInServer m_Server = new StandInServer();
	/// <summary>
	/// Field initializers run before the constructor body, so these hold the settings from before
	/// this test changed them.
	/// </summary>
	readonly Dictionary<string, string> m_Hosts = Settings.Hosts;
	readonly NetworkReachability m_Reachability = Settings.Reachability;
	readonly int m_Width = Settings.ScreenWidth;

	public LaunchTests()
	{
		m_Server.Start(0);
		// Both host names point at the same local server. Version checks, bundle downloads and
		// package downloads therefore all reach m_Server and show up in its request log.
		Settings.Hosts = Settings.ParseHosts("assets.example=127.0.0.1:" + m_Server.Port + ",cdn.example=127.0.0.1:" + m_Server.Port);
	}

	/// <summary>
	/// Settings and the launcher language are static and outlive the test, so they are restored
	/// before the base class resets the engine and deletes the persistent folder.
	/// </summary>
	public override void Dispose()
	{
		m_Server.Stop();
		Settings.Hosts = m_Hosts;
		Settings.Reachability = m_Reachability;
		Settings.ScreenWidth = m_Width;
		DKGameLaunch.Language = LanguageType.Simple_Chinese;
		base.Dispose();
	}

	/// <summary>
	/// File names are appended to this folder directly, so every path built here relies on it
	/// ending with a separator.
	/// </summary>
	static string Folder { get { return DKGameLaunch.BUNDLE_REAL_FOLDER(); } }
	/// <summary>
	/// Counts matching log lines under the same lock on Debug.History that Logged takes.
	/// </summary>
	static int Count(string part) { lock (Debug.History) return Debug.History.Count(l => l.Contains(part)); }
	static GameObject Launch() { Player.Scenes.Load("launch"); return GameObject.Find("DKGameLaunch"); }

	[Fact]
	public void D1_ReadsTheStringsTableByLanguage()
	{
		DKGameLaunch.Init();
		Assert.Equal("网络错误", DKGameLaunch.Read("100697"));
		DKGameLaunch.Language = LanguageType.Traditional_Chinese;
		Assert.Equal("網路錯誤", DKGameLaunch.Read("100697"));
		DKGameLaunch.Language = LanguageType.Korean;
		Assert.Equal("네트워크 오류", DKGameLaunch.Read("100697"));
		// An unknown key reads as an empty string and logs the missing key.
		Assert.Equal("", DKGameLaunch.Read("999999"));
		Assert.True(Logged("contend txt does not contains key =999999"));
	}

	[Fact]
	public void D2_WithoutNetworkWaitsWithOneAlertThenGoesOn()
	{
		Settings.Reachability = NetworkReachability.NotReachable;
		GameObject launch = Launch();
		// Seven seconds without network bring exactly one alert, and the launcher does not go on
		// to add its LoadingEventManager.
		Engine.Run(7f);
		Assert.Equal(1, Count("Java activity: NoNetAlert 网络错误"));
		Assert.Null(launch.GetComponent<LoadingEventManager>());

		Settings.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Once the network is back, the launcher goes on by itself within 3 s, without a second
		// alert.
		Engine.Run(3f);
		Assert.NotNull(launch.GetComponent<LoadingEventManager>());
		Assert.True(Logged("load localVersion from"));
		Assert.Equal(1, Count("NoNetAlert"));
	}

	[Fact]
	public void D3_NewVersionDownloadsTheBundlesSameVersionLoadsAtOnce()
	{
		Launch();
		Engine.Step();
		var progress = new List<float>();
		// The listener is registered after the first frame, once the launcher has created the
		// manager, so it catches the download's progress events.
		LoadingEventManager.Instance.AddEventListener("SceneLoadPreProgress", e => progress.Add((float)e.Params[0]));
		Assert.True(Engine.RunUntil(() => File.Exists(Folder + "dkversion.txt"), 30));
		Assert.Equal(m_Server.Games.Version, File.ReadAllText(Folder + "dkversion.txt").Trim());
		foreach (string bundle in GameServers.Bundles) Assert.True(File.Exists(Folder + bundle + ".assetbundle"), bundle);
		Assert.Equal(7, progress.Count);
		// There are seven progress events, the last at 7/15 ≈ 0.4667, which the label shows as
		// 46.67%.
		Assert.Equal(7f / 15f, progress.Last(), 4);
		Assert.Equal("加载中: 46.67%", GameObject.Find("StartLoadingPanel/Loading/LoadingText").GetComponent<UILabel>().text);

		Engine.Reset();
		Launch();
		Engine.Run(0.1f);
		Assert.True(Logged("all dlls are the latest"));
		Assert.True(Logged("WWWAssemblyLoader: load common from file://"));
		// Still seven: the second launch found the saved version and loaded the bundles from disk
		// without asking the server again.
		Assert.Equal(7, m_Server.GetRequests().Count(r => r.EndsWith(".assetbundle")));
	}

	[Fact]
	public void D3_VersionServerErrorAlerts()
	{
		// A failed bundle download: one alert, and the bundle is asked for again 3 s later.
		m_Server.Games.FailBundles = 1;
		Launch();
		Assert.True(Engine.RunUntil(() => Count("Java activity: NoNetAlert 网络错误: 无法获取版本信息") == 1, 30));
		// When the alert appears there is only one common.assetbundle request, because the retry
		// waits.
		Assert.Equal(1, m_Server.GetRequests().Count(r => r.EndsWith("/common.assetbundle")));
		Assert.True(Engine.RunUntil(() => File.Exists(Folder + "dkversion.txt"), 30));
		// Eight requests: the seven bundles plus the one retry.
		Assert.Equal(8, m_Server.GetRequests().Count(r => r.EndsWith(".assetbundle")));
		Assert.Equal(1, Count("NoNetAlert"));

		Engine.Reset();
		m_Server.Stop();
		Launch();
		Engine.Step();
		// With the server stopped, the version check throws on the first frame.
		Assert.True(Logged("CheckDllVersion Exception"));
		Assert.Equal(1, Count("Java activity: NoNetAlert 网络错误: 无法获取版本信息"));
	}

	[Fact]
	public void D4_LoadsTheSevenAssembliesInOrderAndStartsTheGame()
	{
		GameObject launch = Launch();
		// SendMessage reaches the launcher's SDKVersionCheck by name.
		launch.SendMessage("SDKVersionCheck", "2.0.1");
		Assert.True(Engine.RunUntil(() => Logged("GameFlow: SDK version check 2.0.1"), 30));
		string[] loaded;
		lock (Debug.History)
			loaded = Debug.History.Select(l => Regex.Match(l, @"assembly/(\w+)\.assetbundle finished")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(GameServers.Bundles, loaded);
		// GameFlow is looked up by type name because it comes from the loaded assemblies; the
		// launcher keeps the same instance as GameLaunchInst.
		Component flow = launch.GetComponent("GameFlow");
		Assert.Equal("DK.GameFlow", flow.GetType().FullName);
		Assert.Same(flow, DKGameLaunch.GameLaunchInst);
		Assert.True(Logged("GameFlow: StartGame"));
		Assert.NotNull(GameObject.Find("DKGameMainEntry"));
		// The game code loads its first scene behind the loading screen, which then hides.
		Assert.Equal("launch", Application.loadedLevelName);
		Assert.True(Engine.RunUntil(() => Logged("GameFlow: loading over"), 30));
		Assert.False(LoadingCtrl.Instance.IsActive());
		Assert.False(Logged("Exception"));

		// The next start finds a broken bundle: the code caches go, with the alert.
		Engine.Reset();
		// Overwrites one cached code bundle with plain text so that loading it fails.
		File.WriteAllText(Folder + "dkmsg.assetbundle", "broken");
		Launch();
		Assert.True(Engine.RunUntil(() => Logged("ClearCodeCaches"), 30));
		// The whole bundle folder is emptied, and the broken bundle is never handed on as loaded.
		Assert.Empty(Directory.GetFiles(Folder));
		Assert.True(Logged("Java activity: NoNetAlert 资源错误: 游戏代码加载失败"));
		Assert.False(Logged("OnAssemblyLoaded: load file://" + Folder + "dkmsg"));
	}

	[Fact]
	public void D5_LoadingScreenFollowsItsEvents()
	{
		var panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Common/StartLoadingPanel"));
		var events = new GameObject("events").AddComponent<LoadingEventManager>();
		LoadingCtrl ctrl = panel.AddComponent<LoadingCtrl>();
		Engine.Step();
		DKViewModel vm = panel.GetComponent<DKViewModel>();
		UILabel text = vm["LoadingText"].GetComponent<UILabel>();
		int overs = 0;
		Action<LoadingEventArgs> over = e => overs++;

		events.AddEventListener("LoadingOver", over);
		// TriggerEvent returns true for a registered event name even after its listener is
		// removed, and false for a name never registered. The listener ran only for the first
		// trigger.
		Assert.True(events.TriggerEvent("LoadingOver"));
		events.RemoveEventListener("LoadingOver", over);
		Assert.True(events.TriggerEvent("LoadingOver"));
		Assert.False(events.TriggerEvent("NoSuchEvent"));
		Assert.Equal(1, overs);
		events.AddEventListener("LoadingOver", over);
		events.QueueEvent(new LoadingEventArgs("SceneLoadPreProgress") { Params = new object[] { 0.5f } });
		// A queued event waits for the next frame, so the label stays empty until Engine.Step.
		Assert.Equal("", text.text);
		Engine.Step();
		Assert.Equal("加载中: 50.00%", text.text);
		events.TriggerEvent("SceneLoadPreProgress", 1.5f);
		// Values past the end are shown capped at 99.99%.
		Assert.Equal("加载中: 99.99%", text.text);
		events.TriggerEvent("LoadingProgressTips", "解压资源");
		// Tips text replaces the prefix, and the percentage starts again from 0.00%.
		Assert.Equal("解压资源: 0.00%", text.text);

		events.TriggerEvent("StartUpdate");
		events.TriggerEvent("AutoGoProgress", 0.1f);
		Engine.Run(1f);
		// AutoGoProgress creeps toward its target: it is between 0.01 and 0.02 after 1 s and
		// exactly 0.1 after 11 s.
		Assert.InRange(ctrl.LoadingProgressValue, 0.01f, 0.02f);
		Engine.Run(10f);
		Assert.Equal(0.1f, ctrl.LoadingProgressValue);

		events.TriggerEvent("ShowLoadingTips", "如何升级？");
		Assert.Equal("如何升级？", vm["Question"].GetComponent<UILabel>().text);
		UITexture bg = vm["bg"].GetComponent<UITexture>();
		string last = null;
		for (int i = 0; i < 20; i++)
		{
			events.TriggerEvent("ChangeLoadingBg");
			Assert.Contains(bg.mainTexture.name, new[] { "1", "2", "3" });
			// Twenty changes in a row stay among the three backgrounds and never repeat the one
			// before.
			Assert.NotEqual(last, bg.mainTexture.name);
			last = bg.mainTexture.name;
		}

		// The story text is read through StringID.read, so it must point at the strings table
		// before the story background is requested.
		StringID.read = DKGameLaunch.Read; // as the game code sets it
		events.TriggerEvent("ChangeLoadingBg", "story");
		Assert.Equal("blackBK", bg.mainTexture.name);
		Assert.False(vm["LoadingTip"].activeSelf);
		Assert.Equal("传说在遥远的年代，大陆上诸国并立。", vm["StoryLabel"].GetComponent<UILabel>().text);
		events.TriggerEvent("UpdateEnd");
		Engine.Run(2.5f);
		// Two and a half seconds after UpdateEnd, the story moves to its next line while the panel
		// stays up. Within four more seconds the panel hides, turns off its collider and raises
		// LoadingOver again, making two.
		Assert.Equal("一场突如其来的灾难打破了长久的和平。", vm["StoryLabel"].GetComponent<UILabel>().text);
		Assert.True(ctrl.IsActive());
		Engine.Run(4f);
		Assert.False(ctrl.IsActive());
		Assert.False(panel.GetComponent<BoxCollider>().enabled);
		Assert.Equal(2, overs);

		StartLoadingProBar bar = panel.AddComponent<StartLoadingProBar>();
		bar.setProcess(0.25f);
		Assert.Equal("正在加载资源 25.00%", text.text);
		// StartLoadingProBar writes its own prefix and also caps at 99.99%.
		bar.setProcess(3f);
		Assert.Equal("正在加载资源 99.99%", text.text);
	}

	[Fact]
	public void D6_MainEntryBuildsUiRootLoadingPanelAndCamera()
	{
		// Runs the main scene's setup directly rather than loading it by name; one frame then
		// builds the objects.
		Player.Scenes.All["main"]();
		Engine.Step();
		Assert.NotNull(GameObject.Find("/UIRoot2D/UICamera/Panel/StartLoadingPanel"));
		Assert.Equal("GameMainCamera", Camera.main.name);
		Assert.NotNull(Camera.main.GetComponent<DKGameMainCamera>());
		Assert.NotNull(GameObject.Find("/" + DKDefineConstant.GameName));
		// The main loop object is kept across scene loads, as the entry is.
		Assert.True((bool)typeof(GameObject).GetField("m_DontDestroy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(DKGameMainLoop.m_GameMainLoop));

		// A missing prefab gives null and a warning rather than an exception.
		Assert.Null(DKGameMainLoop.LoadAndInstantiateGameObject("Common/NoSuchPrefab"));
		Assert.True(Logged("[Warning]  LoadAndInstantiateGameObject: Cant find Common/NoSuchPrefab in Resources folder."));
	}

	[Fact]
	public void D7_DownloadsExtractsAndTagsFivePackagesRetryingAFailure()
	{
		string data = Path.Combine(Persistent, "Data"), streaming = Path.Combine(data, "StreamingAssets");
		Directory.CreateDirectory(streaming);
		// The unpacker is copied into a fresh data folder under Persistent, so the extracted
		// packages land there and are deleted with it. UNZIP7Z_DLL points at the library next to
		// the test binaries.
		File.Copy(Path.Combine(Settings.DataPath, "StreamingAssets", "Unzip7z.exe"), Path.Combine(streaming, "Unzip7z.exe"));
		Environment.SetEnvironmentVariable("UNZIP7Z_DLL", Path.Combine(AppContext.BaseDirectory, "Unzip7z.dll"));
		string saved = Settings.DataPath;
		// DataPath is global, so it is swapped only inside try and put back in finally, even when
		// an assertion fails.
		Settings.DataPath = data;
		m_Server.Games.FailPackages = 1;
		try
		{
			Player.Scenes.Load("pcdownload");
			// Each package counts as done once its p<i>.tag file appears.
			Assert.True(Engine.RunUntil(() => Enumerable.Range(0, 5).All(i => File.Exists(Path.Combine(streaming, "p" + i + ".tag"))), 60));
			for (int i = 0; i < 5; i++)
				Assert.StartsWith("stand-in game data, package " + i, File.ReadAllText(Path.Combine(streaming, GameServers.PackageFile(i))));
			Assert.Equal(1, Count("下载分包失败"));
			// Six requests: the five packages plus one retry of the package that failed, with one
			// failure message logged.
			Assert.Equal(6, m_Server.GetRequests().Count(r => r.EndsWith(".7z")));
		}
		finally { Settings.DataPath = saved; }
	}

	[Fact]
	public void D8_ParsesTheLoginParametersItIsGiven()
	{
		PCLoginParameters.ParseJson("{\"username\":\"20000002\",\"time\":\"1700000000\",\"flag\":\"f1a9c0de\",\"cm\":\"1\",\"server\":\"S12\",\"platform_id\":\"3\",\"device_type\":\"pc\",\"name\":\"hero\"}");
		Assert.Equal(new[] { "20000002", "1700000000", "f1a9c0de", "S12", "hero", "3" },
			new[] { PCLoginParameters.username, PCLoginParameters.time, PCLoginParameters.flag, PCLoginParameters.server, PCLoginParameters.name, PCLoginParameters.platform_id });
		// The log line masks flag as ***.
		Assert.True(Logged("username:20000002,time:1700000000,flag:***,cm:1,server:S12,name:hero"));

		PCLoginParameters.ParseJson("{not json");
		Assert.True(Logged("[Error] -------------->解析登录json错误"));
		// Bad JSON logs an error and keeps the values from the last good parse.
		Assert.Equal("20000002", PCLoginParameters.username);
	}

	/// <summary>
	/// The bridge calls back by object name and method name, so Done and Out can stay private; the
	/// receiver has no Error method.
	/// </summary>
	public class LoginReceiver : MonoBehaviour
	{
		public readonly List<string> Got = new List<string>();
		void Done(string json) { Got.Add("done " + json); }
		void Out(string json) { Got.Add("out " + json); }
	}

	[Fact]
	public void D9_SdkBridgeCallsBackTheReceiverAndKeepsPrefs()
	{
		LoginReceiver receiver = new GameObject("SdkReceiver").AddComponent<LoginReceiver>();
		SDKAndroid sdk = SDKAndroid.Instance;
		sdk.Login("SdkReceiver", "Done", "Error", "Out");
		Assert.True(sdk.CheckLogin());
		// Login calls Done at once, with a JSON body carrying a numeric uid and a username made of
		// "user" and digits.
		Assert.Matches("^done \\{\"uid\":\"\\d+\",\"username\":\"user\\d+\"", receiver.Got.Single());
		sdk.SwitchAccount("SdkReceiver", "Done", "Error", "Out");
		// Switching account calls Out for the old login, then Done for the new one.
		Assert.Equal(new[] { "done", "out", "done" }, receiver.Got.Select(g => g.Split(' ')[0]));
		sdk.Logout();
		Assert.False(sdk.CheckLogin());

		sdk.Pay("gem", "60 gems", "6.00", "1", 10, "p1", "gem", "S1", "hero", "r1", "5", "cb");
		sdk.PayQuota(10, "quota");
		// Both payments are logged as unpaid.
		Assert.True(Logged("Java activity: pay gem x1 6.00: unpaid"));
		Assert.True(Logged("Java activity: PayQuota 10 quota: unpaid"));

		sdk.SetUserName("hero");
		sdk.SetServerId(12);
		Assert.Equal("hero", sdk.GetUserName());
		Assert.Equal(12, sdk.GetServerId());
		// Player prefs are stored as tab-separated key and value lines in playerprefs.txt under
		// this test's Persistent folder.
		Assert.Contains("username\thero", File.ReadAllLines(Path.Combine(Persistent, "playerprefs.txt")));
		Assert.Equal("wifi", sdk.GetNetMode());
		Assert.Equal("StandIn", PhoneTool.Instance.PhoneModel());
	}

	static void ClickRow(int row)
	{
		// The screen is split into nine button rows of Screen.height / 9 each, using integer
		// division, and the click lands at x 10, 5 pixels below the row's top. With a height of
		// 900, row 6 is clicked at y 605.
		GUI.PendingClick = new Vector2(10, Screen.height / 9 * row + 5);
		Engine.Step();
	}

	[Fact]
	public void D10_TestUiButtonsCallTheSdk()
	{
		Player.Scenes.All["sdktest"]();
		Assert.True(Logged("Java activity: checkUpdate"));
		Engine.Step();
		// Nine buttons, one for each row ClickRow can hit.
		Assert.Equal(9, GUI.Drawn.Count(d => d.StartsWith("Button ")));

		ClickRow(6);
		Assert.True(Logged("Receive message:{\"uid\":"));
		Assert.True(Logged("key:username,value:user"));
		ClickRow(0);
		// Row 0 also gets a message back, making two.
		Assert.Equal(2, Count("Receive message:"));
		ClickRow(2);
		Assert.True(Logged("Java activity: PayQuota 10 定额支付测试: unpaid"));
		ClickRow(8);
		Assert.True(Logged("Java activity: showFloatBar"));

		// With a screen width of 0 the test UI draws nothing and ignores clicks, so the message
		// count stays at two.
		Settings.ScreenWidth = 0;
		ClickRow(0);
		Assert.Empty(GUI.Drawn);
		Assert.Equal(2, Count("Receive message:"));
	}
}
