/*
 * Fills a sibling UILabel with text looked up by stringID through the static read delegate. The
 * delegate must be set before this component's Awake runs, and an error is logged when the label
 * or the delegate is missing.
 */
using UnityEngine;


public class StringID : MonoBehaviour
{
    private UILabel _label;
    public string stringID;
    /// <summary>
    /// Shared by all StringID instances, so setting it once serves every label.
    /// </summary>
    public static Read read = null;


    public delegate string Read(string stringID);

    void Awake()
    {
        _label = GetComponent<UILabel>();


        if (_label != null)
        {
            if (read != null)
            {
                _label.text = read(stringID);
            }
            else
            {
                Debug.LogError("Didn't set read function, Wrong at stringID" + stringID);
            }
        }
        else
        {
            Debug.LogError("没有找到UILabel, StringID:" + stringID + "未生效");
        }
    }
    /// <summary>
    /// Shows the string of another ID; setting the ID it already shows does nothing.
    /// </summary>
    public void SetStringID(string stringID)
    {
        if (this.stringID != stringID)
        {
            this.stringID = stringID;
            if (read != null)
            {
                // _label comes from Awake, so this relies on Awake having found a UILabel.
                _label.text = read(stringID);
            }
            else
            {
                Debug.LogError("Didn't set read function, Wrong at stringID" + stringID);
            }
        }
    }

}
