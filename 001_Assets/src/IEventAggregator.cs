/*
 * Receives click, submit, change and press events from UI controls in one place.
 */
using UnityEngine;
public interface IEventAggregator
{
    void OnDKClick(UIButton current);
    void OnDKSubmit(UIInput current);
    void OnDKChange(UIToggle current);
    void OnDKPress(GameObject current);
}
