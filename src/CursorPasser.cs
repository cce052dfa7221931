/*
 * Forwards hover events to CursorManager.instance and does nothing while no manager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorPasser : MonoBehaviour
{
    public void OnMouseEnter(Button Btn)
    {
        if(CursorManager.instance)
            CursorManager.instance.OnMouseEnter(Btn);
    }

    public void OnMouseExit()
    {
        if (CursorManager.instance)
            CursorManager.instance.OnMouseExit();
    }

}
