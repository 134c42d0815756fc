/*
 * Marks an object as an effect mount point. Awake sets Point to the object's own transform, and
 * Start caches any AttackTargetConfig on the same object.
 */
using UnityEngine;

namespace ALVITIA
{
    [AddComponentMenu("Anim/MountPoint")]
    public class EffectMountPoint : MonoBehaviour
    {
        public MountPointType PointType;
        public Transform Point;
        [HideInInspector]
        public AttackTargetConfig AttackTarget;

        void Awake()
        {
            Point = this.transform;
        }

        void Start()
        {
            AttackTarget = GetComponent<AttackTargetConfig>();
        }
    }
}
