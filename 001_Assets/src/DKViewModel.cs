/*
 * Acts as a UI container. Child objects are registered under string keys and fetched through the
 * indexer. NGUI click, submit, toggle-change, press and drag-drop events are forwarded to an
 * assigned IEventAggregator. Each event method does nothing while EventHandle is null, and
 * drag-drop events reach it only if it also implements IDragDropEvtHandle.
 */
using System.Collections.Generic;
using UnityEngine;


	[AddComponentMenu ("DKUI/UI View Model")]
	public class DKViewModel : MonoBehaviour
	{
		
		private Dictionary<string, GameObject> _RegisterGameObjDict = new Dictionary<string, GameObject>();
		public Dictionary<string, GameObject> RegisterGameObjDict
		{
			get { return _RegisterGameObjDict;}
			set { _RegisterGameObjDict = value;}
		}
		
		/// <summary>
		/// Get logs an error and returns null for an unknown key. Set adds a new key or overwrites
		/// an existing one, replacing its object.
		/// </summary>
		public GameObject this[string key] 
		{
			get	{
				if (_RegisterGameObjDict.ContainsKey (key)) {
                    GameObject go = _RegisterGameObjDict[key];

                    Component[] comps = go.GetComponents<Component>();
					return _RegisterGameObjDict[key];
				}
                Debug.LogError(" DKViewModel: register key[" + key + "] is null in _RegisterGameObjDict, please check it.And gameObject's name is " + gameObject.name);
                return null;
			}
			set {
				if (_RegisterGameObjDict.ContainsKey (key)) {
					_RegisterGameObjDict[key] = value;						
				} else {
					_RegisterGameObjDict.Add(key,value);						
				}
			}
		}
		public IEventAggregator EventHandle { get; set; }
        public void OnClick() {
            if (EventHandle == null || UIButton.current == null) return;
            EventHandle.OnDKClick(UIButton.current);
            // The static current button is cleared after forwarding, so another OnClick in the
            // same dispatch finds it null and does nothing.
            UIButton.current = null;      
        }
        public void OnSubmit() {
            if (EventHandle == null) return;
            EventHandle.OnDKSubmit(UIInput.current);
        }
        public void OnChange() {
            if (EventHandle == null) return;
            EventHandle.OnDKChange(UIToggle.current);
        }
        public void HandleOnPress(GameObject go) {
            if (EventHandle == null) return;
            EventHandle.OnDKPress(go);
        }
        public void OnDragDropRelease(GameObject dragObj,GameObject targetObj) {
            IDragDropEvtHandle e = EventHandle as IDragDropEvtHandle;
            if (e!= null)
            {
                e.OnDragDropRelease(dragObj, targetObj);
            }
        }
        public void OnDragDropStart(GameObject dragObj)
        {
            IDragDropEvtHandle e = EventHandle as IDragDropEvtHandle;
            if (e != null)
            {
                e.OnDragDropStart(dragObj);
            }
        }
	}
