/// <summary>
/// Routes effect spawning and despawning through one PoolManager pool named "ArtParticle". The pool
/// is created lazily on first use and kept across scene loads. Instantiate spawns a copy of the
/// prefab's transform and makes sure the listener components are attached. Destroy returns an
/// object to the pool after a delay. Both call Init first, because the pool lookup by name needs
/// the pool to exist.
/// </summary>
public class DKArtPool
{
    private static bool _BInit = false;

    public static UnityEngine.GameObject Instantiate(UnityEngine.GameObject prefab, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot)
    {
        Init();
        var gameobj = PathologicalGames.PoolManager.Pools["ArtParticle"].Spawn(prefab.transform, pos, rot);
        // Pooled instances are reused, so this check keeps a respawned object from getting a
        // second listener.
        if (gameobj.gameObject.GetComponent<DKParticleListen>() == null)
        {
            gameobj.gameObject.AddDKComponent("DKParticleListen");
        }
        if (gameobj.gameObject.GetComponent<DKAudioSourceRegister>() == null)
        {
            gameobj.gameObject.AddDKComponent("DKAudioSourceRegister");
        }
        return gameobj.gameObject;
    }

    public static void Destroy(UnityEngine.GameObject prefab, float seconds)
    {
        Init();

        // An object that did not come through Instantiate may lack the listener, so it is added
        // before the despawn.
        if(prefab.GetComponent<DKParticleListen>() == null)
        {
           prefab.AddDKComponent("DKParticleListen");
        }

        PathologicalGames.PoolManager.Pools["ArtParticle"].Despawn(prefab.transform, seconds);
    }

    public static void Init()
    {
        if (!_BInit)
        {
            var psool = PathologicalGames.PoolManager.Pools.Create("ArtParticle");
            // Keeping the pool object across scene loads keeps the static flag true, so the pool
            // is never needed again after a scene change.
            UnityEngine.Object.DontDestroyOnLoad(psool.gameObject);
            _BInit = true;  
        }
    }
}
