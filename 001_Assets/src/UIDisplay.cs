using UnityEngine;

/// <summary>
/// One row of a recycling list such as UIScrollListGrid: the grid shows it with the data of the
/// index it currently stands for and hides it when that index is past the data. Game rows derive
/// from it and override Refresh to fill their widgets.
/// </summary>
public class UIDisplay : MonoBehaviour
{
    /// <summary>
    /// Shows the row with the given data.
    /// </summary>
    public virtual void Refresh(object data)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the row; the grid reuses it when it scrolls back within the data.
    /// </summary>
    public virtual void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
