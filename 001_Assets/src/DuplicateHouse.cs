/*
 * A component holding an order number, a three-slot levelID array and a direction vector.
 */
using UnityEngine;

public class DuplicateHouse : MonoBehaviour {

    public int order;

    public int[] levelID = new int[3];

    public Vector3 Dir = new Vector3(0,0,0);
}
