using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 从AssetBundle加载代码: loads the bundle at AssemblyURL with WWW, takes the TextAsset named
/// AssemblyName out of it and loads its bytes as an assembly. The result goes to this object
/// through SendMessage: OnAssemblyLoaded(WWWAssembly) on success, OnAssemblyLoadFailed(url) on
/// any failure. Each loader loads once.
/// </summary>
public class WWWAssemblyLoader : MonoBehaviour
{
    public string AssemblyURL;
    public string AssemblyName;

    /// <summary>
    /// Starts in Start, not Awake: the caller sets AssemblyURL and AssemblyName right after
    /// AddComponent returns.
    /// </summary>
    private IEnumerator Start()
    {
        string url = AssemblyURL;
        AssetBundle bundle = null;
        Assembly assembly = null;

        Debug.Log(" WWWAssemblyLoader: load " + AssemblyName + " from " + url + " with new WWW");
        WWW www = new WWW(url);
        yield return www;

        try
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(" WWWAssemblyLoader: load " + url + " has error: " + www.error);
            }
            else
            {
                bundle = www.assetBundle;
                if (bundle == null)
                {
                    Debug.LogError(" WWWAssemblyLoader: " + url + " is not an asset bundle.");
                }
                else
                {
                    TextAsset asset = bundle.Load(AssemblyName, typeof(TextAsset)) as TextAsset;
                    if (asset == null || asset.bytes == null || asset.bytes.Length == 0)
                    {
                        Debug.LogError(" WWWAssemblyLoader: " + url + " holds no TextAsset named " + AssemblyName + ".");
                    }
                    else
                    {
                        assembly = Assembly.Load(asset.bytes);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(" WWWAssemblyLoader: load " + AssemblyName + " from " + url + " failed, and exception is " + e.ToString());
            assembly = null;
        }
        finally
        {
            // The assembly lives on once loaded, so the bundle and the download are let go either way.
            if (bundle != null)
            {
                bundle.Unload(false);
            }
            www.Dispose();
        }

        // Sent outside the try, so an exception in the receiver is not taken for a load failure.
        if (assembly != null)
        {
            gameObject.SendMessage("OnAssemblyLoaded", new WWWAssembly(url, assembly));
        }
        else
        {
            gameObject.SendMessage("OnAssemblyLoadFailed", url);
        }
    }
}
