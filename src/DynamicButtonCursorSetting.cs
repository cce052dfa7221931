/*
 * Sets the cursor from EventSystem pointer callbacks on this object and resets it to the system
 * default when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DynamicButtonCursorSetting : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Vector2 hotSpot = Vector2.zero;

    public Texture2D cursorTexture;
    public Texture2D NotAllowedCursorTexture;
    public CursorMode cursorMode;


    public void OnPointerEnter(PointerEventData eventData)
    {
        // With exactly two children, an active second child selects the not-allowed cursor; with
        // any other child count, the normal cursor is always used.
        if (transform.childCount == 2)
        {
            if (!transform.GetChild(1).gameObject.activeSelf)
            {
                Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
            }
            else
            {
                Cursor.SetCursor(NotAllowedCursorTexture, hotSpot, cursorMode);
            }
        }
        else
        {
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
