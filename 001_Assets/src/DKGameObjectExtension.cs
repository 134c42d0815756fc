/*
 * Adds a component to a GameObject by its type name. The name is resolved by reflection across
 * every loaded assembly, with retries using the UnityEngine. and DK. prefixes. Failures are logged
 * and return null instead of throwing.
 */
using System;
using UnityEngine;

public static class DKGameObjectExtension
{

    //Add Control Class to UIDataContext gameObject
	public static Component AddUIDataContextScript(this GameObject go,string cls){		
		return go.AddDKComponent(cls);
	}

    /// <summary>
    /// Returns null when go is null, cls is empty, no type resolves or AddComponent throws. For
    /// example, "AudioSource" usually misses as a bare name and then resolves as
    /// "UnityEngine.AudioSource".
    /// </summary>
    public static Component AddDKComponent(this GameObject go,string cls)
    {
        if (go == null)
        {
            Debug.LogWarning(" AddDKComponent Failed, and go is null. and Component is " + cls + ". ");
            return null;
        }
        if (string.IsNullOrEmpty(cls))
        {
            Debug.LogWarning(" AddDKComponent Failed, and cls is null or empty.");
            return null;
        }

        Type t = GetType(cls);
        if (t == null) { t = GetType("UnityEngine."+cls); }
        if (t == null) { t = GetType("DK." + cls); }
        Component component = null;
        if (t != null)
        {
            try
            {
                component = go.AddComponent(t);
            }               
            catch (System.Exception e)
            {
                Debug.LogError(" DKGameObjectExtension: AddDKComponent[" + cls + "] for " + go.name + " with type " + t + " Failed! and Exception is " + e);
            }
        }
            
        else
        {
            Debug.LogError(" DKGameObjectExtension: AddDKComponent[" + cls + "] for " + go.name + " failed! Cant find Component[" + cls + "] in UnityEngine. or DK.");
        }

        return component;      
    }
    public static Type GetType(string typeName)
    {
        // Type.GetType with an unqualified name searches only the calling assembly and mscorlib,
        // so each loaded assembly is then tried in turn, and the first match wins.
        Type type = System.Type.GetType(typeName);
        if (type != null) return type;
        foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies())
        {
            type = assembly.GetType(typeName);
            if (type != null)
                return type;
        }
        return null;
    }
}
