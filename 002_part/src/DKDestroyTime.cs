/*
 * Hands this object to DKArtPool.Destroy with time as the delay, and on its first Start in the
 * scene registers it as a prefab in the "ArtParticle" pool.
 */
using UnityEngine;
using PathologicalGames;

public class DKDestroyTime : MonoBehaviour {
	private bool Spawned = false;
	public float time = 5;
	// Use this for initialization
	
	void Awake()
	{
	}
	
	void OnSpawned()
	{
		DKArtPool.Destroy(gameObject, time);
		
		Spawned = true;
	}
	
	void Start ()
	{
		DKArtPool.Destroy(gameObject, time);
		
		// Copies that received OnSpawned already set Spawned, so they stop here without
		// registering again.
		if (Spawned == true)
		{
			return;
		}
		
		DKArtPool.Init();
		
		SpawnPool gps;
		if (!PoolManager.Pools.TryGetValue("ArtParticle", out gps))
		{
			string msg = "PreRuntimePoolItem Error ('{0}'): No pool with the name '{1}' exists! Create one using the PoolManager Inspector interface or PoolManager.CreatePool()." +
				"See the online docs for more information at http://docs.poolmanager.path-o-logical.com";
			
			Debug.LogError(string.Format(msg, gameObject.name, "ArtParticle"));
			return;
		}
		
		// Skips instantiated copies, so only the scene original becomes the pool's prefab.
		if (gameObject.name.Contains("(Clone)") == true)
		{
			return;
		}
		
		PrefabPool prefabPool = new PrefabPool(this.transform);
		
		prefabPool.preloadAmount = 0;
		prefabPool.limitFIFO = true;
		
		
		gps.CreatePrefabPool(prefabPool);
		
		gps.Add(this.transform,gameObject.name,false,true);
	}
}
