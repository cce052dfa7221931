/*
 * Swaps the icon sprites between a male and a female set when the panel is enabled, based on the
 * avatar's body index. A value of 0 picks the female set and any other value picks the male set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GenderItemsPanel : MonoBehaviour
{
    public Sprite[] MaleItems, FemaleItems;
    public Image[] imageComponents;
    public CustomCharacterController characterController;

    int currentBody;
    private void OnEnable()
    {
        characterController = CaldemexManager.instance?.characterController;
        currentBody = characterController.player.body;
        CheckForBody(currentBody);
    }

    public void CheckForBody(int _bodyIndex)
    {
        if (_bodyIndex == 0)
        {
            ChangeFemaleData();
        }
        else
        {
            ChangeMaleData();
        }
    }

    public void ChangeMaleData()
    {
        // Sprites pair with images by index, so each sprite array must be at least as long as
        // imageComponents; three images need three sprites in each set.
        for (int i = 0; i < imageComponents.Length; i++)
        {
            imageComponents[i].sprite = MaleItems[i];
        }
    }

    public void ChangeFemaleData()
    {
        for (int i = 0; i < imageComponents.Length; i++)
        {
            imageComponents[i].sprite = FemaleItems[i];
        }
    }
}
