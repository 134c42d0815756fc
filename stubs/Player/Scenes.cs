// Stand-in for the game's Unity scenes: each builds only the objects the scene would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
		{
			{ "login", Login },
			{ "launch", Launch },
			{ "main", MainScene },
			{ "sdktest", () => new GameObject("SDKAndroidTestUI").AddComponent("SDKAndroidTestUI") },
			{ "pcdownload", () => new GameObject("PCPackageDownload").AddComponent(typeof(PCPackageDownload)) },
		};

		/// Builds the scene as the loaded level: its name, and its place in All as the build index.
		public static void Load(string name)
		{
			Application.SetLoadedLevel(All.Keys.ToList().IndexOf(name), name);
			All[name]();
		}

		/// An NGUI 2D root: "UI Root (2D)/UICamera/Panel".
		public static GameObject UIRoot(string name)
		{
			var root = new GameObject(name);
			root.AddComponent(typeof(UIRoot));
			var cam = new GameObject("UICamera");
			cam.transform.parent = root.transform;
			cam.AddComponent(typeof(Camera));
			cam.AddComponent(typeof(UICamera));
			var panel = new GameObject("Panel");
			panel.transform.parent = cam.transform;
			panel.AddComponent(typeof(UIPanel));
			return root;
		}

		/// The SDK's login demo: the UI root, then the object holding Appstart.
		static void Login()
		{
			UIRoot("UI Root (2D)");
			new GameObject("Appstart").AddComponent(typeof(Assets.Scripts.View.Appstart));
		}

		/// The asset server's URL as the code has it.
		static readonly string s_AssetServer = DKGameLaunch.SERVER_URL_BASE;

		/// The launcher: the start loading panel under a UI root, then DKGameLaunch. DKGameLaunch reads its
		/// version file with HttpWebRequest, which WWW's host map doesn't reach: the scene maps its URL.
		static void Launch()
		{
			DKGameLaunch.SERVER_URL_BASE = Settings.MapUrl(s_AssetServer);
			GameObject root = UIRoot("UI Root (2D)");
			var panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Common/StartLoadingPanel"));
			panel.name = "StartLoadingPanel";
			panel.transform.parent = root.transform.Find("UICamera/Panel");
			new GameObject("DKGameLaunch").AddComponent(typeof(DKGameLaunch));
		}

		static void MainScene() { new GameObject("DKGameMainEntry").AddComponent("DKGameMainEntry"); }
	}
}
