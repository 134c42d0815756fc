/*
 * On an NGUI toggle change, sets the checked sprite's TweenAlpha to ping-pong from 0 to 1 over
 * duration, or hides the sprite at once when unchecked. On disable, it unchecks the toggle.
 */
using UnityEngine;

public class ToggleFinishedAlpha : MonoBehaviour
{
    public UIToggle ut;
    public float duration = 1.0f;
    public void OnChange()
    {
        if (UIToggle.current.value)
        {
            
            TweenAlpha tw = UIToggle.current.activeSprite.GetComponent<TweenAlpha>();
            tw.style = UITweener.Style.PingPong;
            tw.from = 0f;
            tw.to = 1f;
            tw.duration = duration;
        }
        else
        {
             UIWidget widget = UIToggle.current.activeSprite;
                widget.alpha = 0;

        }
    }
    void OnDisable() {
        if (ut == null)
            ut = this.gameObject.transform.parent.gameObject.GetComponent<UIToggle>();
        if (ut == null)
            return;
        if (ut.value) {
            
            // optionCanBeNone is raised briefly so that a toggle in a group can be set to false.
            ut.optionCanBeNone = true;
            ut.value = false;
            ut.optionCanBeNone = false;
        }
      
    }

}
