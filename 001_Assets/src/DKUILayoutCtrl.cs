/*
 * Empty base layout component; LayoutSetup does nothing here and can be overridden by subclasses.
 */
using UnityEngine;

[AddComponentMenu("DKUI/UI Layout")]
public class DKUILayoutCtrl : MonoBehaviour
{
    public DKUILayoutCtrl()
    {
    }

    void Start()
    {

    }


    void Update()
    {

    }



    public virtual void LayoutSetup()
    {
    }

}
