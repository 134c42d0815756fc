/*
 * Callbacks for the start of a drag and for its release over a target object.
 */
using UnityEngine;
public interface IDragDropEvtHandle
{
    void OnDragDropStart(GameObject dragObj);

    void OnDragDropRelease(GameObject dragObj, GameObject targetObj);
}
