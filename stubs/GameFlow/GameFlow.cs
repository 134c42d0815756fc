// Stand-in of the downloaded game code (the dkmain bundle DKGameLaunch loads): DK.GameFlow, which DKGameLaunch adds
// and starts, and the two components the runtime adds by name (GameMainLoop, CameraManager).
using System.Collections;
using UnityEngine;

namespace DK
{
	public class GameFlow : MonoBehaviour, DKGameInterface
	{
		void Awake()
		{
			DKGameLaunch.GameLaunchInst = this;
			StringID.read = DKGameLaunch.Read;
		}

		public void StartGame()
		{
			Debug.Log("GameFlow: StartGame, starting DKGameMainEntry");
			new GameObject("DKGameMainEntry").AddComponent("DKGameMainEntry");
			StartCoroutine(LoadFirstScene());
		}

		/// The first scene's loading as the loading screen hears it: a picture, a tip, progress with the story
		/// once on the way, then the end, after which the screen sends LoadingOver and hides.
		IEnumerator LoadFirstScene()
		{
			yield return null;
			ALVITIA.LoadingEventManager events = ALVITIA.LoadingEventManager.Instance;
			events.AddEventListener("LoadingOver", e => Debug.Log("GameFlow: loading over, the first scene shows"));
			events.TriggerEvent("SceneLoading");
			events.TriggerEvent("ChangeLoadingBg");
			events.TriggerEvent("ShowLoadingTips", "如何升级？完成主线任务可以获得大量经验。");
			events.TriggerEvent("LoadingProgressTips", DKGameLaunch.Read("100001"));
			for (int i = 1; i <= 10; i++)
			{
				if (i == 5) events.TriggerEvent("ChangeLoadingBg", "story");
				events.TriggerEvent("SceneLoadPreProgress", i / 10f);
				yield return new WaitForSeconds(0.2f);
			}
			events.TriggerEvent("SceneLoadEnd");
		}

		public T ResourceLoad<T>(string folderName, string assetName, string bundleName) where T : Object
		{
			return Resources.Load<T>(folderName + "/" + assetName);
		}

		void GameFlowSDKVersionCheck(string msg)
		{
			Debug.Log("GameFlow: SDK version check " + msg + ": up to date");
		}
	}

	public class GameMainLoop : MonoBehaviour
	{
		void Awake() { Debug.Log("GameMainLoop: the game's main loop runs on " + name); }
	}

	public class CameraManager : MonoBehaviour
	{
		void Awake() { Debug.Log("CameraManager: manages " + name); }
	}
}
