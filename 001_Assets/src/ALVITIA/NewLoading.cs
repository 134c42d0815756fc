/*
 * Runs the loading screen: a progress bar, tip text and background that appear while asset updates
 * or scene loads run, driven by named events from LoadingEventManager. Start registers one handler
 * per event name; any of the three start events calls ShowLoading, progress events set the bar
 * directly or give Update a target to creep toward, and either end event runs LoadingOver. While
 * loading, ambient light is forced to white, and the newly loaded scene's own colour is kept in
 * the static LastLoadedAmbientColor and restored once loading ends. LoadingOver waits for any
 * story text to finish, hides the window and fires "LoadingOver".
 */
using UnityEngine;
using System.Collections;
namespace ALVITIA
{
    /// <summary>
    /// 参数列表
    /// </summary>
    [System.Serializable]
    public class LoadingEventArgs
    {
        /// <summary>
        /// EvtType is the event name. Handlers read Params by position, and progress handlers unbox
        /// Params[0] as float, so senders must box a float there; a boxed int or double throws
        /// InvalidCastException.
        /// </summary>
        public string EvtType;
        public object[] Params;

        public LoadingEventArgs() { }
        public LoadingEventArgs(string type)
        {
            EvtType = type;
        }
    }

}

public class LoadingCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last LoadingCtrl to wake is the one referenced.
    /// </summary>
    public static LoadingCtrl Instance;
    /// <summary>
    /// Random backgrounds are numbered 1 to 3 and loaded as "Common/BGTexture/" plus the number.
    /// </summary>
    private const int BGTextureCount = 3;

    /// <summary>
    /// loading ViewModel
    /// </summary>
    private DKViewModel _vmdl;
    /// <summary>
    /// loading窗口
    /// </summary>	
    private GameObject _Loading;

    /// <summary>
    /// Loading阻挡事件用Collider
    /// </summary>	
    private BoxCollider _LoadCollier;

    /// <summary>
    /// loading进度条上显示的文字
    /// </summary>
    private  UILabel _lsMsgLabel;

    /// <summary>
    /// loading进度显示用进度条
    /// </summary>
    private UISlider _lsBar;

    /// <summary>
    /// loading状态中
    /// </summary>
    private bool _loading;

    /// <summary>
    /// loading进度
    /// </summary>
    private float _progress;

    /// <summary>
    /// Prefix of the bar label, read in Start and replaced by any non-empty "LoadingProgressTips"
    /// value.
    /// </summary>
    private string _LoadingProgressTips;
   
    /// <summary>
    /// Target that Update raises _progress toward in small steps; ShowLoading resets it to 0.
    /// </summary>
    private float _autoGoProgress;

    private GameObject TipsGroup;
    private GameObject _tgQAndA;
    private UILabel Question;
    private UILabel Answer;
    private UITexture Background;

    /// <summary>
    /// Holds the ambient colour of the scene loaded behind the loading screen, so LoadingOver can
    /// put it back after white was forced.
    /// </summary>
    public static Color LastLoadedAmbientColor = Color.white;

    /// <summary>
    /// loading进度
    /// </summary>
    public float LoadingProgressValue
    {
        get { return _progress; }
    }
   
    /// <summary>
    /// 播放故事
    /// </summary>
    private bool _isPlayStory=false;

    public bool IsPlayStory
    {
        get
        {
            return _isPlayStory;
        }
    }
    /// <summary>
    /// Stores the current ambient light into save through the ref parameter, then applies color.
    /// </summary>
    public static void SaveAmbientColor(ref Color save,Color color){
        Debug.Log("Save AmbientLight : " + RenderSettings.ambientLight);
        save = RenderSettings.ambientLight;
        RenderSettings.ambientLight = color;
    }
    /// <summary>
    /// Writes only when the colour differs, so the log line appears only on an actual change.
    /// </summary>
    public static void UpdateAmbientColor(Color color){
        if (RenderSettings.ambientLight != color ) {
            RenderSettings.ambientLight = color;
            Debug.Log("Update AmbientLight : " + color);
        }
    }
    public static void RecoverAmbientColor(Color save){
        Debug.Log("Recover AmbientLight : " + save);
        RenderSettings.ambientLight = save;
        
    }

    /// <summary>
    /// 检查loading窗口是否显示中
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        return _Loading.activeInHierarchy;
    }

    private bool _isStarted = false;
    /// <summary>
    /// Needs a DKViewModel on the same GameObject; Start looks up every child object through it.
    /// </summary>
    public void Awake()
    {
        Instance = this;

        _vmdl = GetComponent<DKViewModel>();
        DKGameLaunch.Init();
        
    }


    /// <summary>
    /// Handlers are only attached here, so events raised before Start runs are not seen by this
    /// controller. StoryLabel starts hidden until a story background is asked for.
    /// </summary>
    void Start()
    {
        _LoadingProgressTips = DKGameLaunch.Read("100001");

        ALVITIA.LoadingEventManager.Instance.AddEventListener("StartUpdate", StartUpdate);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("UpdateLoading", UpdateAssertBundle);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("SceneLoading", Loading);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("SceneLoadPreProgress", ChangeProgress);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("LoadingProgressTips", LoadingProgressTips);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("AutoGoProgress", AutoGoProgress);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("ChangeLoadingBg", ChangeLoadingBg);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("UpdateEnd", UpdateEnd);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("SceneLoadEnd", EndSceneLoading);
        ALVITIA.LoadingEventManager.Instance.AddEventListener("ShowLoadingTips", ShowLoadingTips);
        
        _Loading = _vmdl["Loading"];
        _vmdl["LoadingTip"].GetComponent<UILabel>().text = DKGameLaunch.Read("100639");
        _LoadCollier = GetComponent<BoxCollider>();
        _lsMsgLabel = _vmdl["LoadingText"].GetComponent<UILabel>();
        _lsBar = _vmdl["LoadingBar"].GetComponent<UISlider>();

        TipsGroup = _vmdl["TipsGroup"];
        _tgQAndA = _vmdl["QAndA"];

        Background = _vmdl["bg"].GetComponent<UITexture>();

        _isStarted = true;
        Question = _vmdl["Question"].GetComponent<UILabel>();
        Answer = _vmdl["Answer"].GetComponent<UILabel>();
        _vmdl["StoryLabel"].SetActive(false);
    }

    /// <summary>
    /// Last level index seen while loading; -1 makes the first check register a change.
    /// </summary>
    private int _sceneIndex = -1;
    void Update() {
        // When a new level appears that is not the loading scene itself, its ambient colour is
        // saved and white applied; white is then reapplied every frame in case the scene sets its
        // own.
        if (_loading) {
            if (Application.loadedLevel != _sceneIndex) {
                _sceneIndex = Application.loadedLevel;
                if (!Application.loadedLevelName.Equals("DK_Loading_game")) {
                    SaveAmbientColor(ref LastLoadedAmbientColor, Color.white);
                }
            }
            UpdateAmbientColor(Color.white);
        }
        // Steps 0.002 every 0.1 seconds, e.g. from 0 to a 0.5 target takes 250 steps, about 25
        // seconds. Min keeps it from overshooting, and a directly set _progress above the target
        // stops the creep.
        if (_autoGoProgress > _progress)
        {
            spaceTime += Time.deltaTime;
            if (spaceTime > 0.1f)
            {
                spaceTime = 0;
                _progress += 0.002f;
                _progress = Mathf.Min(_progress,_autoGoProgress);
                SetPro();
            }
        }
    }

    private float spaceTime = 0;

    void StartUpdate(ALVITIA.LoadingEventArgs args)
    {
        ShowLoading();
    }

    void UpdateAssertBundle(ALVITIA.LoadingEventArgs args)
    {
        ShowLoading();
    }

    void Loading(ALVITIA.LoadingEventArgs args) 
    {
        ShowLoading();
    }

    /// <summary>
    /// The collider blocks input behind the window; clearing both progress and target keeps an old
    /// auto target from carrying over.
    /// </summary>
    void ShowLoading() 
    {
        _LoadCollier.enabled = true;
        _Loading.SetActive(true);
        _loading = true;

        _progress = 0;
        _autoGoProgress = 0;
        SetPro();
    }

    void ChangeProgress(ALVITIA.LoadingEventArgs args)
    {   
        // Capped at 0.9999 so the label tops out at 99.99%.
        _progress = Mathf.Min(0.9999f,(float)args.Params[0]);
  
        SetPro();
    }

    void AutoGoProgress(ALVITIA.LoadingEventArgs args)
    {
        _autoGoProgress = Mathf.Min(0.9999f,(float)args.Params[0]);
    }

    /// <summary>
    /// Label text is the prefix plus the bar value, e.g. progress 0.45 gives "prefix: 45.00%".
    /// </summary>
    void SetPro()
    {
        if (_lsBar != null)
        {
            //进度条表示用
            _lsBar.value = Mathf.Min(0.9999f, _progress);
        }

        if (_lsMsgLabel != null)
        {
            //进度条文字显示
            _lsMsgLabel.text = string.Format( this._LoadingProgressTips + ": {0:F2}%", _lsBar.value*100);
        }
    }

    void LoadingProgressTips(ALVITIA.LoadingEventArgs args)
    {

        // A null or empty tip keeps the previous prefix. Progress is reset but _autoGoProgress is
        // not, so the creep resumes from 0 toward the old target.
        if (args.Params[0]!=null && !((string)args.Params[0]).Equals(string.Empty))
        {
            _LoadingProgressTips = (string)args.Params[0];
        }

        _progress = 0;
        SetPro();
    }

    void UpdateEnd(ALVITIA.LoadingEventArgs args)
    {
        StartCoroutine(LoadingOver());
    }

    void EndSceneLoading(ALVITIA.LoadingEventArgs args)
    {
        StartCoroutine(LoadingOver());        
    }

    void ShowLoadingTips(ALVITIA.LoadingEventArgs args) 
    {
        TipsGroup.SetActive(true);
        Question.text = (string)args.Params[0];
    }

    /// <summary>
    /// Shows 99.99% and waits one frame so it is drawn, then waits out any story. Ambient restore
    /// and background unloading come before the final frame wait and the "LoadingOver" event.
    /// </summary>
    private IEnumerator LoadingOver()
    {
        _progress = 0.9999f;
        SetPro();

        yield return null;

        while (_isPlayStory)
        {
            yield return null;
        }


        _LoadCollier.enabled = false;
        _Loading.SetActive(false);
        _loading = false;


        RecoverAmbientColor(LastLoadedAmbientColor);
        DeleteBackground();

        yield return null;

        ALVITIA.LoadingEventArgs args = new ALVITIA.LoadingEventArgs("LoadingOver");
        ALVITIA.LoadingEventManager.Instance.TriggerEvent(args);
    }
    /// <summary>
    /// Remembers the last random background so the same one is not shown twice in a row.
    /// </summary>
    private int _lastIndex = -1;
    private string bgPath = "Common/BGTexture/";
    /// <summary>
    /// Without a string in Params[0], a random numbered background and the Q&amp;A layout are
    /// shown. Any string selects "blackBK", the story layout and the story text, and the string's
    /// value is not used further.
    /// </summary>
    private void ChangeLoadingBg(ALVITIA.LoadingEventArgs args) {

        string path = null;
        if (args.Params.Length > 0) {
            path = args.Params[0] as string;
        }
        
        if (path == null) {
            // Range gives 0 to 2; a repeat moves on by one and wraps, e.g. last 2 then 2 becomes
            // 0, which loads texture 1.
            int i = UnityEngine.Random.Range(0, BGTextureCount);
            if (i == _lastIndex) {
                i++;
                i %= 3;
            }
            _lastIndex = i;
            Background.mainTexture = LoadBGTexture(i + 1);
            _vmdl["LoadingTip"].SetActive(true);
            _vmdl["Question"].SetActive(true);
            _vmdl["StoryLabel"].SetActive(false);
            _vmdl["QAndA"].SetActive(true);
            _vmdl["LoadingText"].transform.localPosition = new Vector3(0, -255, 0);
        } else {
            Background.mainTexture = LoadBGTexture("blackBK");
            _vmdl["LoadingTip"].SetActive(false);
            _vmdl["Question"].SetActive(false);
            _vmdl["StoryLabel"].SetActive(true);
            _vmdl["QAndA"].SetActive(false);
            _vmdl["LoadingText"].transform.localPosition = new Vector3(0, -315, 0);
            
            StartCoroutine("ChangeStoryLabel");
        }
    }

    /// <summary>
    /// While it runs, _isPlayStory holds LoadingOver back; it shows the strings for ids 912, 913
    /// and 914 for two seconds each, about six seconds in all.
    /// </summary>
    private IEnumerator ChangeStoryLabel() {
        _isPlayStory = true;
        
        for (int i = 0; i < 3; i++) {
            _vmdl["StoryLabel"].GetComponent<UILabel>().text = StringID.read.Invoke((912 + i).ToString());
            yield return new WaitForSeconds(2);
        }

        _isPlayStory = false;
    }

    private Texture LoadBGTexture(int index)
    {
        Texture bgTexture = Resources.Load(bgPath + index, typeof(Texture)) as Texture;
        return bgTexture;
    }
    private Texture LoadBGTexture(string name)
    {
        Texture bgTexture = Resources.Load(bgPath + name, typeof(Texture)) as Texture;
        return bgTexture;
    }

    /// <summary>
    /// The texture reference is dropped first so UnloadUnusedAssets can free it, and the garbage
    /// collection pass follows.
    /// </summary>
    private void DeleteBackground() {
        if (Background != null) {
            Background.mainTexture = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
}
