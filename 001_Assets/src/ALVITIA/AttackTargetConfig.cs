/*
 * Holds a scale and an offset for an attack target, and makes Unity add an EffectMountPoint
 * alongside it.
 */
using UnityEngine;

namespace ALVITIA
{
    [RequireComponent(typeof(EffectMountPoint))]
    [AddComponentMenu("Anim/AttackTarget")]
    public class AttackTargetConfig : MonoBehaviour
    {

        public Vector3 targetScale = Vector3.one;
        public Vector3 targetOffset = Vector3.zero;
    }
}
