// Stand-in of the downloaded game code (the dkmain bundle DKGameLaunch loads): DK.GameFlow, which DKGameLaunch adds
// and starts, and the two components the runtime adds by name (GameMainLoop, CameraManager).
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
