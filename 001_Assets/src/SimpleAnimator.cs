using UnityEngine;

public class SimpleAnimator : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it; null until assigned in the Inspector.
    /// </summary>
    public RuntimeAnimatorController simpleAnimator = null;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
