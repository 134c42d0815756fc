/*
 * Gives other classes a lazily created host object to run coroutines on, so those coroutines don't
 * depend on the caller's own object staying active.
 */
using UnityEngine;

public class DKCoroutineContainer : MonoBehaviour {
    public static DKCoroutineContainer _Instance;
    
    public static DKCoroutineContainer Instance()
    {
        if (_Instance==null)
        {
            var gameobj = new GameObject("DKCoroutineContainer");
            _Instance =   gameobj.AddComponent<DKCoroutineContainer>();
            return _Instance;
        }
        return _Instance;
    }
}
