/*
 * Static values shared between scripts; the display picture index starts at 1 and the menu flag
 * starts false.
 */
using UnityEngine;

public class MyGlobalValues : MonoBehaviour
{
    public static string selectedAvatar;
    public static Sprite selectedAvatarSp;
    public static string shopOwner;
    public static bool isCommingFromMenu=false;
    public static int selectedDpIndex=1;
}
