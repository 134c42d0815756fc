/*
 * Components listing Shader assets and name strings; DKShaderDesc pairs a resource string with a
 * Persist flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKShaderList : MonoBehaviour 
{
    public List<Shader> ShaderList;

    public List<string> ShaderNameLst;
}
public class DKShaderDesc
{
    public string ShaderRes;
    public bool Persist;
}
