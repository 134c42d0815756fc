/*
 * Boots the game from a scene object. In Awake it keeps itself across scene loads and creates a
 * persistent object named DKDefineConstant.GameName that carries the "GameMainLoop" component. In
 * Start it initialises the constants, then instantiates the 2D UI root, the loading panel placed
 * under that root, and the main camera with its "DKGameMainCamera" component. The created objects
 * are kept in static fields for other code to reach.
 */
using System;

using UnityEngine;

/// <summary>
/// 游戏主循环加载
/// </summary>
public class DKGameMainLoop : DKMonoBehaviour
{
    /// <summary>
    /// GetInstance returns whatever this constructor last stored, because nothing else assigns
    /// m_Singleton.
    /// </summary>
    private DKGameMainLoop()
    {
        m_Singleton = this;
    }

    private static DKGameMainLoop m_Singleton = null;

    public static DKGameMainLoop GetInstance()
    {
        return m_Singleton;
    }
   
    private const string MainCameraSettingsPrefab = @"Common/GameMainCamera";
    private const string LoadingUIPanelPrefab = @"Common/StartLoadingPanel";
    private const string UISettingsPrefab = @"Common/UIRoot2D";
    public static GameObject m_UIRoot2DGo;
    public static GameObject m_LoadingPanelGo;
    public static GameObject m_MainCameraGo;

    public static GameObject m_GameMainLoop = null;
    void Awake()
    {
        // This object and the main loop object created below both survive scene loads.
        DontDestroyOnLoad(gameObject);
        //创建游戏主循环对象
        m_GameMainLoop = new GameObject(DKDefineConstant.GameName);
        DontDestroyOnLoad(m_GameMainLoop);
        m_GameMainLoop.AddDKComponent("GameMainLoop");
    }
    // Use this for initialization
    void Start()
    {
        // Start runs after Awake, so the persistent main loop object already exists when the UI
        // and camera are created.
        LaunchGame();
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    private void LaunchGame()
    {
        DKDefineConstant.Init();

        m_UIRoot2DGo        = LoadAndInstantiateGameObject(UISettingsPrefab);
        m_LoadingPanelGo    = LoadAndInstantiateGameObject(LoadingUIPanelPrefab);
        // Assigning transform.parent keeps the panel's world scale, which is why localScale is
        // reset to one after reparenting.
        m_LoadingPanelGo.transform.parent = m_UIRoot2DGo.transform.FindChild("UICamera/Panel");
        m_LoadingPanelGo.transform.localScale = Vector3.one;

        m_MainCameraGo      = LoadAndInstantiateGameObject(MainCameraSettingsPrefab);
        m_MainCameraGo.AddDKComponent("DKGameMainCamera");
    }

    public static GameObject LoadAndInstantiateGameObject(string inPath)
    {
        // A null or empty path returns null without touching Resources.
        if (string.IsNullOrEmpty(inPath)) return null;
        UnityEngine.Object o = UnityEngine.Resources.Load(inPath);

        // A path not found under a Resources folder logs a warning and gives null to the caller.
        if (o == null)
        {
            Debug.LogWarning(@" LoadAndInstantiateGameObject: Cant find " + inPath + @" in Resources folder.");
            return null;
        }

        GameObject go = UnityEngine.Object.Instantiate(o) as GameObject;
        // Instantiate appends "(Clone)" to the name, so removing it turns "UIRoot2D(Clone)" back
        // into "UIRoot2D".
        go.name = go.name.Replace(@"(Clone)", string.Empty);
        o = null;
        return go;
    }
}
