/*
 * Holds the tag, label text and component type name that UITabFrame.AddTab uses to build one tab.
 */
using UnityEngine;
public class UITabParameter
{
    public string tabTag;
    public string labelText;
    public string scriptName;

    public UITabParameter(string TabTag, string LabelText, string ScriptName)
    {
        tabTag = TabTag;
        labelText = LabelText;
        scriptName = ScriptName;
    }
}
