/*
 * Keeps one persistent cursor switcher that other scripts reach through the static instance. It
 * picks the hover texture from the button's interactable flag and restores the default cursor on
 * exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorManager : MonoBehaviour
{
    public static CursorManager instance;

    public Vector2 hotSpot = Vector2.zero;

    public Texture2D cursorTexture;
    public Texture2D NotAllowedCursorTexture;
    public CursorMode cursorMode;


    void Awake()
    {
        // Only the first instance is stored and kept across scene loads; later copies remain
        // ordinary objects.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }



    public void OnMouseEnter(Button btn)
    {
        if(btn.interactable)
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
        else
            Cursor.SetCursor(NotAllowedCursorTexture, hotSpot, cursorMode);
    }

    public void OnMouseExit()
    {
        Cursor.SetCursor(null, Vector2.zero, cursorMode);
    }
}
