/*
 * Pre-warms PoolManager pools by spawning a set number of instances of each prefab and then
 * despawning them straight away, so later spawns can reuse existing objects. Awake reads the
 * inspector list ObjLst into the pool named poolName. StartFromCfg reads parallel arrays of
 * prefabs and count strings, then destroys its host object. The static CreatePartObjPool helpers
 * build a temporary host object just to call StartFromCfg. In each path the pool is looked up by
 * name and created only if it is missing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// PartObj pool.
/// </summary>
[UnityEngine.AddComponentMenu("Path-o-logical/PoolManager/Pre-Runtime Part Pool")]
public class PartObjPool : MonoBehaviour
{


	public List<DKPartObjPoolItem> ObjLst =  new List<DKPartObjPoolItem>();
    public string poolName = string.Empty;
	
	void Awake()
	{
		SpawnPool pool;
		if (!PoolManager.Pools.TryGetValue(poolName, out pool))
		{
			pool = PoolManager.Pools.Create(poolName);
		}
		
		for (int i = 0; i < ObjLst.Count; i++)
		{
			DKPartObjPoolItem objItem = ObjLst[i];
			if (objItem.Prefab == null)
				continue;
	        // All instances are spawned before any is despawned. Despawning inside the loop would
	        // let the pool hand back the same instance, and only one object would be created.
	        Transform[] rtnArr = new Transform[objItem.Number];
			for (int j = 0; j < objItem.Number; j++)
			{
				Transform t = null;
			    // A LimitNum of 0 means the entry passes no limit and uses the plain Spawn
			    // overload.
			    if(objItem.LimitNum != 0)
				{
	                t = pool.Spawn(objItem.Prefab.transform,objItem.LimitNum);
			    }
				else
				{
					t = pool.Spawn(objItem.Prefab.transform);
				}
	            rtnArr[j] =t;
			}
	        for (int t = 0; t < rtnArr.Length; t++)
			{
				// A slot is skipped when its spawn returned null.
				if (rtnArr[t] != null)
				{
					pool.Despawn(rtnArr[t]);
				}
				
	        }
	    }
	}

    public void StartFromCfg(GameObject[] objs,string[] numbers,string poolname)
    {
        SpawnPool pool;
        if (!PoolManager.Pools.TryGetValue(poolname, out pool))
        {
            pool = PoolManager.Pools.Create(poolname);
            pool.gameObject.AddDKComponent("DontDestroy");
        }
        
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject objItem = objs[i];
            if (objItem == null)
                continue;
            // numbers runs parallel to objs, so numbers[i] is the decimal count for objs[i]; for
            // example "3" pre-warms three instances.
            int objNum = int.Parse(numbers[i]);
            Transform[] rtnArr = new Transform[objNum];
            for (int j = 0; j < objNum; j++)
            {
                Transform t = null;
                    t = pool.Spawn(objItem.transform);
                rtnArr[j] = t;
            }
            for (int t = 0; t < rtnArr.Length; t++)
            {
                pool.Despawn(rtnArr[t]);
            }
        }
        // The host object exists only to run this call, so it is removed half a second later,
        // while the pool object stays.
        Destroy(this.gameObject,0.5f);
    }

    public static void CreatePartObjPool(GameObject[] perfabArr, Dictionary<string, string[]> objPoolDesc)
    { 
      GameObject go = new GameObject("runtimePartObjPool");
      PartObjPool Pop = go.AddComponent<PartObjPool>();
      // The counts come from the "counts" entry, and the pool name comes from the first element of
      // "pool".
      Pop.StartFromCfg(perfabArr, objPoolDesc["counts"], objPoolDesc["pool"][0]);
    }

    public static void CreatePartObjPool(GameObject[] perfabArr, string[] objCount, string poolName)
    {
        GameObject go = new GameObject("runtimePartObjPool");
        PartObjPool Pop = go.AddComponent<PartObjPool>();
        Pop.StartFromCfg(perfabArr, objCount, poolName);
    }

}

/// <summary>
/// One inspector entry: Number instances of Prefab are pre-warmed, and LimitNum is passed to Spawn
/// when it is not zero.
/// </summary>
[Serializable]
public class DKPartObjPoolItem
{
    public GameObject Prefab;
	public int Number;
	public int LimitNum;
	public bool MustLoad;
}
