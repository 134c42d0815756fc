/*
 * Immutable pair of a URL and an Assembly, set once in the constructor and exposed only through
 * read-only properties.
 */
using System.Reflection;

/// <summary>
/// 下载得到的Assembly
/// </summary>
public class WWWAssembly
{
    private string m_URL;
    private Assembly m_Assembly;

    public WWWAssembly(string url, Assembly assembly)
    {
        m_URL = url;
        m_Assembly = assembly;
    }

    public string URL
    {
        get { return m_URL; }
    }

    public Assembly Assembly
    {
        get { return m_Assembly; }
    }
}
