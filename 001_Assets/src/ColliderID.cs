/*
 * A component that exposes an integer ID field set on its object.
 */
using UnityEngine;

public class ColliderID : MonoBehaviour {

    public int ID;
}
