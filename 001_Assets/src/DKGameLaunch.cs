/*
 * Boots the game by checking network reachability, loading a localized string table, and comparing
 * a cached version line with one fetched over HTTP. On a mismatch it downloads seven code bundles
 * to persistent storage. Otherwise it loads the cached ones directly. Start runs Init, waits on
 * CheckNet, then calls CheckDllVersion. After a download, updateBundlesLists sets
 * isUpdateComplete, and Update turns that into a loadAssetBundles coroutine. That coroutine adds
 * one WWWAssemblyLoader at a time and waits until OnAssemblyLoaded sets _AssLoadEnd. A load
 * failure deletes the cached version file and bundles through ClearCodeCaches, so the next launch
 * downloads them again.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Reflection;

using LitJson;
using ALVITIA;


/// <summary>
/// 整颗游戏树 启动/加载
/// </summary>
public class DKGameLaunch : MonoBehaviour
{
	#region define static var
	public static bool WaitforSdkUpdate = true;

	//read dll version from the network
	public static string SERVER_URL_BASE = "http://assets.example/v20160122/assembly/";

	/// <summary>
	/// Name of the one-line version file, appended both to SERVER_URL_BASE for the remote copy and
	/// to BUNDLE_REAL_FOLDER for the cached copy.
	/// </summary>
	public static string DLL_VERSION_FILE = "dkversion.txt";

	/// <summary>
	/// Set by loadAssetBundles just before the last loader is added; OnAssemblyLoaded compares each
	/// loaded URL with it to recognize the final assembly.
	/// </summary>
	public string MainAssmUrl;
	public static Assembly MainScriptAssm;
	/// <summary>
	/// Checked right after the DK.GameFlow component is added; if it is still null then, the cached
	/// code is cleared instead of starting the game.
	/// </summary>
	public static DKGameInterface GameLaunchInst;
	#endregion

	/// <summary>
	/// Handshake for the sequential loader: loadAssetBundles sets it false before each loader and
	/// polls it every frame, and OnAssemblyLoaded sets it true.
	/// </summary>
	private bool _AssLoadEnd = true;

	private string localVersion = string.Empty;
	private string webVersion = string.Empty;
	private bool isUpdateComplete =false;
	/// <summary>
	/// Bundle names to process: true means download from the server, false means delete the cached
	/// file. This class only adds true entries.
	/// </summary>
	private Dictionary<string, bool> _updateList = new Dictionary<string, bool>();
	/// <summary>
	/// Names finished by UpdateData or UpdateBundlesFromServer; updateBundlesLists waits until this
	/// count reaches the _updateList count.
	/// </summary>
	private List<string> _hadUpdateList = new List<string>();
	/// <summary>
	/// Gates writing webVersion to the cached version file once every bundle is done.
	/// </summary>
	bool canWriteVersion = true;
	/// <summary>
	/// Makes CheckNet show the no-network alert once per call rather than on every 3-second poll.
	/// </summary>
	private bool _wait;

	/// <summary>
	/// Localized text tables keyed by the same id, filled by Init and read through Read according
	/// to Language.
	/// </summary>
	public static Dictionary<string, string> SimpDic;
	public static Dictionary<string, string> TraditionalDic;
	public static Dictionary<string, string> KoreanDic;
	public static LanguageType Language;


	#region function
	/// <summary>
	/// Order matters: Init must fill the string tables before CheckDllVersion, whose alerts call
	/// Read, and CheckNet must finish before the network request is made.
	/// </summary>
	private IEnumerator Start()
	{
		Init ();
		yield return StartCoroutine (CheckNet ());

		//挂载LoadingEventManager类(全局事件管理器)
		gameObject.AddDKComponent("ALVITIA.LoadingEventManager");
		//挂载进度条脚本 
		if (GameObject.Find ("StartLoadingPanel") != null) {			
			GameObject.Find ("StartLoadingPanel").AddComponent<LoadingCtrl>();			
		}

		//update codes version list and codes
		localVersion = ReadTxtFile(BUNDLE_REAL_FOLDER() + DLL_VERSION_FILE);
		Debug.Log(" ----------> load localVersion from " +  BUNDLE_REAL_FOLDER() + DLL_VERSION_FILE + ", and local dll version is " + localVersion);
		CheckDllVersion();

		yield return null;
	}

	/// <summary>
	/// Rebuilds the three tables from the Resources text asset Common/Content, a JSON array whose
	/// entries carry id, sc, tc and korean fields. Any exception, such as a duplicate id making Add
	/// throw or a missing field, is logged and ends the loop, keeping the entries read so far.
	/// </summary>
	public static void Init()
	{
		SimpDic = new Dictionary<string, string>();
		TraditionalDic = new Dictionary<string, string>();
		KoreanDic = new Dictionary<string, string>();

		try
		{
			TextAsset contentTxt = Resources.Load<TextAsset>("Common/Content");
			JsonData jd = JsonMapper.ToObject(contentTxt.text);
			for(int i = 0;i < jd.Count;i++)
			{
				JsonData m = jd[i];
				string id1   =  m["id"].ToString();
				string simp =  m["sc"].ToString();
				string tradi =  m["tc"].ToString();                             
				string korean = m["korean"].ToString();

				SimpDic.Add(id1, simp);
				TraditionalDic.Add(id1, tradi);
				KoreanDic.Add(id1, korean);
			}
		}catch(Exception e){
			Debug.LogError(e.Message);
		}
	}

	/// <summary>
	/// Picks the table by Language and falls back to simplified Chinese for other values. Init adds
	/// every id to all three tables together, so testing SimpDic alone is enough. Unknown ids are
	/// logged and return an empty string.
	/// </summary>
	public static string Read(string Id)
	{
		if(SimpDic.ContainsKey(Id))
		{
			switch(Language)
			{
			case LanguageType.Simple_Chinese:
				return SimpDic[Id];                         
			case LanguageType.Traditional_Chinese:
				return TraditionalDic[Id];
			case LanguageType.Korean:
				return KoreanDic[Id];
			default:
				return SimpDic[Id];
			}                                               
		}                                                                                                               
		else
		{
			Debug.Log("contend txt does not contains key =" + Id);                                                                                     
		}
		return string.Empty;
	}


	/// <summary>
	/// Polls reachability every 3 seconds while offline, alerting only once. It ends as soon as
	/// either LAN or carrier network is reachable, since both reachable branches just break.
	/// </summary>
	private IEnumerator CheckNet()
	{
		_wait = false;
		while(true)
		{
			//没有网络
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				// 弹出无网络对话框
				if(!_wait)
				{
					SDKAndroid.Instance.NoNetAlert("网络错误", "网络连接失败，请确认网络连接！");
					_wait = true;
				}
				yield return new WaitForSeconds(3f);
			}
			else //wifi
			{
				if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
				{
					break;
				}
				else //gprs
				{
					break;
				}
			}
		}
	}


	/// <summary>
	/// Bridges updateBundlesLists to the loader: the flag is cleared right after starting the
	/// coroutine, so each completion starts loading only once.
	/// </summary>
	void Update()
	{
		if(isUpdateComplete)
		{
			StartCoroutine(loadAssetBundles());
			isUpdateComplete = false;
		}
	}
		
	#region Dynamic update code files. asserbundles. 动态更新代码
	/// <summary>
	/// Fetches the remote version synchronously and compares its first line with localVersion. On a
	/// mismatch it queues all seven bundles for download. On a match it loads the cached assemblies
	/// directly and reports progress near 0.3. hasAlertnet limits the alert to one per call across
	/// the status check and both catch blocks.
	/// </summary>
	public void CheckDllVersion()
	{
		//是否已提示"是否要用联网模式加载游戏, 否则游戏无法继续运行。"
		//是否其中一个如fileutils抛异常后被设置为联网模式加载，就不重复提示
		bool hasAlertnet = false;
		try
		{
			//read from the network to get the web dll version
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SERVER_URL_BASE + DLL_VERSION_FILE);
			WebResponse response = request.GetResponse();
			Stream receviceStream = response.GetResponseStream();
			// A non-OK status still falls through to reading the body, so this alert does not stop
			// the comparison below.
			if(!hasAlertnet && ((HttpWebResponse)response).StatusCode != HttpStatusCode.OK)
			{
				SDKAndroid.Instance.NoNetAlert(Read("100697") , Read("100698"));
				hasAlertnet = true;

			}
			using(StreamReader reader = new StreamReader(receviceStream, Encoding.UTF8))
			{
				webVersion = reader.ReadLine();
				Debug.Log(" ----------> CheckDllVersion: read dll version from " + SERVER_URL_BASE + DLL_VERSION_FILE + 
				          ", and web dll version is " + webVersion + ", and local version is " + localVersion);
				// Example: with no cached version file, localVersion is empty, so any non-empty
				// web version takes the full download path.
				if(!(localVersion.Equals(webVersion)))
				{
					Debug.Log(" ----------> CheckDllVersion: Updating five dlls now......");

					// Every entry is true, so UpdateData downloads each bundle rather than
					// deleting it.
					_updateList.Add("common", true);
					_updateList.Add("dkmsg", true);
					_updateList.Add("dkStaticData", true);
					_updateList.Add("ProtobufSerializer", true);
					_updateList.Add("ProtoSerializerStaticData", true);
					_updateList.Add("service", true);
					_updateList.Add("dkmain", true);

					StartCoroutine(updateBundlesLists());
				}
				else    //now to load the existing dlls
				{
					Debug.Log(" ----------> CheckDllVersion: all dlls are the latest! dont need update");
					StartCoroutine(loadAssetBundles());
					//dll更新完毕 代码资源加载后 开始场景加载
					LoadingEventArgs args = new LoadingEventArgs("SceneLoadPreProgress");
					args.Params = new object[] {UnityEngine.Random.RandomRange(0.3f,0.31f)};
					LoadingEventManager.Instance.TriggerEvent(args);
				}
			}
			receviceStream.Close();
			response.Close();

		}catch(WebException webEx)
		{
			Debug.LogError(" ----------> CheckDllVersion Exception: " + webEx.ToString() + ", and request url is " + SERVER_URL_BASE + DLL_VERSION_FILE);
			//A Web exception has occurred。
			WebExceptionStatus status = webEx.Status;
			//获取HTTP 响应代码
			HttpWebResponse httpResponse = (HttpWebResponse)webEx.Response;
			if(status == WebExceptionStatus.ProtocolError)
			{
				//ProtocolError错误表示服务器返回错误
				//获取HTTP 响应代码                 
				Debug.LogError(" ----------> CheckDllVersion: The server returned protocol error and StatusCode is " + httpResponse.StatusCode);
			}else if(status == WebExceptionStatus.NameResolutionFailure){
				//NameResolutionFailure错误表示reposer.url地址不可访问
				Debug.LogError(" ----------> CheckDllVersion: The server returned error, and can't resolute the server name.");
			}else{
				Debug.LogError(" ----------> CheckDllVersion: The server returned error, and StatusCode is " + (httpResponse != null ? httpResponse.StatusCode.ToString() : status.ToString()));
			}
			if(httpResponse != null)
			{
				httpResponse.Close();
			}

			if(!hasAlertnet)
			{
				SDKAndroid.Instance.NoNetAlert(Read("100697") , Read("100698"));
				hasAlertnet = true;
			}

		}catch(Exception e)
		{
			if(!hasAlertnet)
			{
				Debug.LogError(" ----------> CheckDllVersion Exception: " + e.ToString() + ", and request url is " + SERVER_URL_BASE + DLL_VERSION_FILE);

				SDKAndroid.Instance.NoNetAlert(Read("100697") , Read("100698"));
				hasAlertnet = true;
			}
		}
	}

	/// <summary>
	/// Returns only the first line of the file, or an empty string when the folder or file is
	/// absent.
	/// </summary>
	private string ReadTxtFile(string FileName)
	{
		string str = string.Empty;
		if(Directory.Exists(BUNDLE_REAL_FOLDER()) && File.Exists(FileName))
		{
			StreamReader sr = new StreamReader(FileName, Encoding.UTF8);
			str = sr.ReadLine();
			sr.Close();
			sr.Dispose();
		}

		return str;
	}

	/// <summary>
	/// Overwrites the file (append is false), creating the bundle folder first if needed. The
	/// default txt writes just a line terminator.
	/// </summary>
	private void WriteFile(string FileName, string txt = "")
	{
		if(!Directory.Exists(BUNDLE_REAL_FOLDER())){
			Directory.CreateDirectory(BUNDLE_REAL_FOLDER());
			Debug.Log(" CreateDirectory for " + BUNDLE_REAL_FOLDER() + " to save the version file.");
		}

		StreamWriter sw = new StreamWriter(FileName,false);
		sw.WriteLine(txt);
		sw.Close();
	}

	/// <summary>
	/// Runs UpdateData, then polls every 0.05 s until every queued name appears in _hadUpdateList.
	/// A failed download restarts as a separate coroutine that UpdateData does not wait for. The
	/// version file is written only at the end, so an interrupted update keeps the old version and
	/// is redone on the next launch.
	/// </summary>
	private IEnumerator updateBundlesLists()
	{
		yield return StartCoroutine(UpdateData());

		while((_updateList.Keys.Count != 0) && (_hadUpdateList.Count < (_updateList.Keys.Count)))
		{
			yield return new WaitForSeconds(0.05f);
		}
		isUpdateComplete = true;
		if(canWriteVersion)
		{
			WriteFile(BUNDLE_REAL_FOLDER() + DLL_VERSION_FILE, webVersion);
		}

	}
	/// <summary>
	/// totalPro counts finished downloads and loadNum is updateProgress's divisor. isCleared makes
	/// ClearCodeCaches delete only once, and isBundleAlerted limits download-error alerts to one.
	/// </summary>
	float totalPro = 0;
	bool isCleared = false;
	bool isBundleAlerted = false;
	float loadNum = 5f;
	/// <summary>
	/// Walks _updateList awaiting each download; false entries instead delete the cached bundle and
	/// are marked done at once. An empty list ends immediately.
	/// </summary>
	public IEnumerator UpdateData()
	{
		if(_updateList.Count == 0)
		{
			yield break;
		}
		foreach(KeyValuePair<string, bool> kvp in _updateList)
		{
			//update the bundles from the server
			if(kvp.Value)
			{
				yield return StartCoroutine(UpdateBundlesFromServer(kvp.Key, true));
			}
			else
			{
				//to clear the bundle
				File.Delete(BUNDLE_REAL_FOLDER() + kvp.Key + ".assetbundle");
				_hadUpdateList.Add(kvp.Key);
			}
		}
		yield return null;
	}
	/// <summary>
	/// Worked example: with loadNum 5, each finished bundle adds 1, so three bundles report 3/5/3 =
	/// 0.2, and all seven report about 0.467.
	/// </summary>
	private void updateProgress(float subPro)
	{
		totalPro += subPro;
		//dll更新完毕 代码资源加载后 开始场景加载
		LoadingEventArgs args = new LoadingEventArgs("SceneLoadPreProgress");
		args.Params = new object[] {totalPro/loadNum/3};
		LoadingEventManager.Instance.TriggerEvent(args);	
	}

	//	下载bundles相关文件并存储
	public IEnumerator UpdateBundlesFromServer(string bundName, bool bSave)
	{
		string url = GetServerUrl() +  bundName + ".assetbundle";
		Debug.Log(" UpdateBundlesFromServer: update " + bundName + " from " + url + " with new WWW");
		WWW www = new WWW(url);
		while(!www.isDone)
		{
			yield return null;
		}

		// On error it waits 3 s, starts a fresh attempt as a separate coroutine and ends this one.
		// The caller's yield therefore returns before the retry finishes, which is why
		// updateBundlesLists polls _hadUpdateList.
		if(www.error != null)
		{
			Debug.LogWarning(" UpdateBundlesFromServer: update " + bundName + " from " + url + " has error: " + www.error);
			//提示一次网络错误，3秒后再重新下载
			if(!isBundleAlerted)
			{
				SDKAndroid.Instance.NoNetAlert(Read("100697") , Read("100698"));
				isBundleAlerted = true;
			}
			yield return new WaitForSeconds(3f);
			StartCoroutine(UpdateBundlesFromServer(bundName, true));
			yield break;
		}
		if(bSave)
		{
			//写入本地InLocal(主线程中没有访问权限的方法不能执行) 保存到persistentDataPath目录下
			string path = BUNDLE_REAL_FOLDER() + bundName + ".assetbundle";
			FileInfo finfo = new FileInfo(path);
			// Creates the bundle folder if it is missing before writing the raw downloaded bytes.
			finfo.Directory.Create();
			File.WriteAllBytes(path, www.bytes);
			Debug.Log(" UpdateBundlesFromServer: Save " + bundName + ".assetbundle to " + path + ".");
		}
		updateProgress(1);
		//不Load这个bundle  直接释放内存 LoadAssetFromUpdater时再load
		www.assetBundle.Unload(true);
		www.Dispose();
		// Marked done last, so a name counts as finished only after save and unload complete.
		_hadUpdateList.Add (bundName);
	}

	#endregion

	//下面两个方法在主线程执行
	public IEnumerator loadAssetBundles()
	{
		// Loads the assemblies strictly one at a time from the persistent folder via file URLs.
		// Each loader is added, awaited through _AssLoadEnd, then destroyed. The dkmain loader
		// starts last and is not awaited here, so its completion is handled entirely in
		// OnAssemblyLoaded.
		WWWAssemblyLoader assLoader;
		//one by one
		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL =BUNDLE_FILE_FOLDER() + "assembly/common.assetbundle";
		assLoader.AssemblyName = "common";
		_AssLoadEnd = false;
		while(!_AssLoadEnd)
		{
			yield return null;
		}
		Destroy(assLoader);

		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL =BUNDLE_FILE_FOLDER() + "assembly/dkmsg.assetbundle";
		assLoader.AssemblyName = "dkmsg";
		_AssLoadEnd = false;
		while(!_AssLoadEnd)
		{
			yield return null;
		}
		Destroy(assLoader);

		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL =BUNDLE_FILE_FOLDER() + "assembly/dkStaticData.assetbundle";
		assLoader.AssemblyName = "dkStaticData";
		_AssLoadEnd = false;
		while(!_AssLoadEnd)
		{
			yield return null;
		}
		Destroy(assLoader);

		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL =BUNDLE_FILE_FOLDER() + "assembly/ProtobufSerializer.assetbundle";
		assLoader.AssemblyName = "ProtobufSerializer";
		_AssLoadEnd = false;
		while(!_AssLoadEnd)
		{
			yield return null;
		}
		Destroy(assLoader);

		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL =BUNDLE_FILE_FOLDER() + "assembly/ProtoSerializerStaticData.assetbundle";
		assLoader.AssemblyName = "ProtoSerializerStaticData";
		_AssLoadEnd = false;
		while(!_AssLoadEnd)
		{
			yield return null;
		}
		Destroy(assLoader);

		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL =BUNDLE_FILE_FOLDER() + "assembly/service.assetbundle";
		assLoader.AssemblyName = "service";
		_AssLoadEnd = false;
		while(!_AssLoadEnd)
		{
			yield return null;
		}
		Destroy(assLoader);
		//	enter the main game logic
		MainAssmUrl =BUNDLE_FILE_FOLDER() + "assembly/dkmain.assetbundle";
		assLoader = gameObject.AddComponent<WWWAssemblyLoader>();
		assLoader.AssemblyURL = MainAssmUrl;
		assLoader.AssemblyName = "dkmain";
		_AssLoadEnd = false;
	}

	/// <summary>
	/// Sets _AssLoadEnd first so loadAssetBundles proceeds even if the checks below throw. For
	/// dkmain it reports progress 0.9999, keeps the assembly in MainScriptAssm, adds DK.GameFlow as
	/// a component and starts the game through GameLaunchInst. Other assemblies are only enumerated
	/// with GetTypes, whose type-load errors land in the catch that clears the caches.
	/// </summary>
	private void OnAssemblyLoaded(WWWAssembly assm) 
	{
		_AssLoadEnd = true;
		Debug.Log(" ----------> OnAssemblyLoaded: load " + assm.URL + " begin: ");
		try
		{
			//the last dll: dkmain
			if(assm.URL == MainAssmUrl)
			{				ALVITIA.LoadingEventArgs args = new ALVITIA.LoadingEventArgs("AutoGoProgress");
				args.Params = new object[] {0.9999f};
				ALVITIA.LoadingEventManager.Instance.TriggerEvent(args);

				MainScriptAssm = assm.Assembly;

				Debug.Log("  ----------> OnAssemblyLoaded: GetType DK.GameFlow......");
				Type[] types = assm.Assembly.GetTypes();
				Debug.Log("  ----------> OnAssemblyLoaded: " + assm.URL + " has total " + types.Length + " methods. ");
				Type type = assm.Assembly.GetType("DK.GameFlow");
				gameObject.AddComponent(type);
				Debug.Log("  ----------> OnAssemblyLoaded: AddComponent " + type + " OK, and  " + GameLaunchInst);
				if(GameLaunchInst != null)
				{
					Debug.Log("  ----------> OnAssemblyLoaded: GameLaunchInst.StartGame");
					GameLaunchInst.StartGame();
				}
				else
				{
					ClearCodeCaches();
				}
			}
			else
			{
				Type[] types = assm.Assembly.GetTypes();
				Debug.Log("  ----------> OnAssemblyLoaded: " + assm.URL + " has total " + types.Length + " methods. load successfully.");
			}
		}
		catch(Exception e)
		{
			Debug.LogError(" OnAssemblyLoaded: Failed, and exception is " + e.ToString());
			ClearCodeCaches();
			return;
		}

		Debug.Log(" ----------> OnAssemblyLoaded: load " + assm.URL + " finished. ");
	}

	private void OnAssemblyLoadFailed(string url)
	{
		ClearCodeCaches();
	}

	/// <summary>
	/// Forwards msg to GameFlowSDKVersionCheck once a GameFlow component exists, since that
	/// component appears only after dkmain loads.
	/// </summary>
	public void SDKVersionCheck(string msg)
	{
		Debug.Log("SDKVersionCheck-------callback msg:" + msg);
		StartCoroutine(WaitGameFlowSDKVersionCheck(msg));
	}

	private IEnumerator WaitGameFlowSDKVersionCheck(string msg)
	{
		while(gameObject.GetComponent("GameFlow") == null)
		{
			yield return null;
		}
		gameObject.SendMessage("GameFlowSDKVersionCheck", msg);
	}

	/// <summary>
	/// Deletes the cached version file and all seven bundles so the next launch sees a version
	/// mismatch and downloads fresh code, then shows an alert. isCleared is set only after the
	/// deletes succeed, so an exception leaves it false and a later call tries again.
	/// </summary>
	private void ClearCodeCaches()
	{
		if(isCleared)
		{
			return ;
		}
		try
		{
			if(File.Exists(BUNDLE_REAL_FOLDER() + DLL_VERSION_FILE))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + DLL_VERSION_FILE);
			}
			if(File.Exists(BUNDLE_REAL_FOLDER() + "common.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "common.assetbundle");
			}
			if(File.Exists(BUNDLE_REAL_FOLDER() + "dkmsg.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "dkmsg.assetbundle");
			}
			if(File.Exists(BUNDLE_REAL_FOLDER() + "dkStaticData.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "dkStaticData.assetbundle");
			}

			if(File.Exists(BUNDLE_REAL_FOLDER() + "ProtobufSerializer.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "ProtobufSerializer.assetbundle");
			}
			if(File.Exists(BUNDLE_REAL_FOLDER() + "ProtoSerializerStaticData.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "ProtoSerializerStaticData.assetbundle");
			}
			if(File.Exists(BUNDLE_REAL_FOLDER() + "service.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "service.assetbundle");
			}
			if(File.Exists(BUNDLE_REAL_FOLDER() + "dkmain.assetbundle"))
			{
				File.Delete(BUNDLE_REAL_FOLDER() + "dkmain.assetbundle");
			}
			Debug.LogWarning(" ClearCodeCaches: remove all codes .assetbundle from " + BUNDLE_REAL_FOLDER() + ". And are you sure?");
			//notice the admin!
			SDKAndroid.Instance.NoNetAlert(Read("100699") , Read("100700"));
			isCleared = true;
		}catch(Exception e)
		{
			Debug.LogWarning(" ClearCodeCaches: Exception " + e.ToString());
		}
	}

	#region 根据不同平台返回本地文件夹或服务器路径宏
	/// <summary>
	/// File URL form used for WWW loading. Callers append assembly/ to reach the same directory as
	/// BUNDLE_REAL_FOLDER.
	/// </summary>
	public static string BUNDLE_FILE_FOLDER()
	{
		return "file://" + Application.persistentDataPath + "/data/";
	}

	public static string BUNDLE_REAL_FOLDER()
	{
		return Application.persistentDataPath + "/data/assembly/";
	}

	public static string GetServerUrl()
	{
		return SERVER_URL_BASE;
	}
	#endregion
}
#endregion
