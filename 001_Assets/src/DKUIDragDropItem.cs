using System;
using UnityEngine;


    [AddComponentMenu ("DKUI/Drag and Drop Item")]
    public class DKUIDragDropItem : UIDragDropItem
    {
        public enum Type 
        {
            Skill = 0,
            Fire = 1,
        }
        /// <summary>
        /// The DKViewModel is told before NGUI starts the drag, and the collider is disabled after,
        /// so this item does not catch raycasts while it is dragged; NGUI enables it on release.
        /// </summary>
        protected override void OnDragDropStart() 
        {
            DKViewModel vm = null;
            for (Transform t = transform.parent; t != null; t = t.transform.parent)
            {
                vm = t.GetComponent<DKViewModel>();
                if (vm != null) break;
            }
            if (vm!=null)
            {
                vm.OnDragDropStart(gameObject);
            }
            base.OnDragDropStart();

            collider.enabled = false;
        }
        /// <summary>
        /// The search starts from the item's parent at release time, which may differ from the
        /// parent when the drag started.
        /// </summary>
        protected override void OnDragDropRelease(GameObject surface)
        {
            DKViewModel vm = null;
            for (Transform t = transform.parent; t != null; t = t.transform.parent)
            {
                vm = t.GetComponent<DKViewModel>();
                if (vm != null) break;
            }
            if (vm != null)
            {
                vm.OnDragDropRelease(gameObject, surface);
            }
             base.OnDragDropRelease(surface);
        }
    }
