using System;
using UnityEngine;


	[AddComponentMenu ("DKUI/UI Game Object")]
	public class DKUIGameObject : MonoBehaviour
	{
		//Key to find game object in container
		public string RegisterKey;
		public DKViewModel Container;  // set null, we will seach for the ViewModel	
        //注入消息  ,例如 MouseMoveEvent
		public string AffixCls;
		/// <summary>
		/// With no Container set, uses the nearest DKViewModel up the parent chain; with none
		/// found, the key is not registered.
		/// </summary>
		void Awake()
		{
			if (Container == null) {
				for(Transform t = transform.parent; t != null; t = t.transform.parent)
				{
					Container = t.GetComponent <DKViewModel> ();
                    if (Container != null)
						break;	
				}
			}
            // The first object registered under a key keeps it, and later duplicates are ignored.
            if (!string.IsNullOrEmpty(RegisterKey) && Container != null && !Container.RegisterGameObjDict.ContainsKey(RegisterKey)) { Container[RegisterKey] = gameObject; }
            if (!string.IsNullOrEmpty(AffixCls)) { 
                gameObject.AddUIDataContextScript(AffixCls);
            }
		}

	}
