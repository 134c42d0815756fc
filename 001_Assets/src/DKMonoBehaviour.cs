/*
 * Base MonoBehaviour for the game's components, with empty Start and Update bodies.
 */
using UnityEngine;

public class DKMonoBehaviour : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
