/*
 * Connects the customisation screen to BodyParts and to a stored Player record. The parameterless
 * INIT shows the five saved choices from characterData and copies them onto the Player held by
 * CaldemexManager's character controller. The five-argument INIT shows values passed in through
 * the Server variants and never touches characterData. Click handlers record an index in
 * characterData and then show it, while randomising writes its picks into CharacterCustomizationUI
 * and refreshes that UI's selection.
 */
using UnityEngine;

public class CharacterCustomizationManager : MonoBehaviour
{
    public BodyParts bodyParts;
    public Player characterData;

    /// <summary>
    /// Indices go straight to BodyParts, so characterData must hold values that fit each item array
    /// before this runs.
    /// </summary>
    public void INIT()
    {
        bodyParts.ShowHairItem(characterData.hair);
        bodyParts.ChangeBodyColor(characterData.bodyColor);
        bodyParts.ShowShirtItem(characterData.shirt);
        bodyParts.ShowPantsItem(characterData.pant);
        bodyParts.ShowShoesItem(characterData.shoes);

        // The controller's player gets the same five values, so it matches what was just
        // displayed.
        CaldemexManager.instance.characterController.player.bodyColor = characterData.bodyColor;
        CaldemexManager.instance.characterController.player.hair = characterData.hair;
        CaldemexManager.instance.characterController.player.shirt = characterData.shirt;
        CaldemexManager.instance.characterController.player.pant = characterData.pant;
        CaldemexManager.instance.characterController.player.shoes = characterData.shoes;

    }




    /// <summary>
    /// Shows the given values only; nothing here is stored in characterData or on the controller's
    /// player.
    /// </summary>
    public void INIT(int bodyColor,int hair,int shirt,int pants,int shoes)
    {

        bodyParts.ChangeBodyColorServer(bodyColor);
        bodyParts.ShowHairItemServer(hair);
        bodyParts.ShowShirtItemServer(shirt);
        bodyParts.ShowPantsItemServer(pants);
        bodyParts.ShowShoesItemServer(shoes);

    }


    /// <summary>
    /// Storing the index before showing it means a later INIT() reproduces this choice.
    /// </summary>
    public void OnHairItemClick(int partItemIndex)
    {
        characterData.hair = partItemIndex;
        bodyParts.ShowHairItem(partItemIndex);
    }
    public void OnShirtItemClick(int partItemIndex)
    {
        characterData.shirt = partItemIndex;
        bodyParts.ShowShirtItem(partItemIndex);
    }
    public void OnPantsItemClick(int partItemIndex)
    {
        characterData.pant = partItemIndex;
        bodyParts.ShowPantsItem(partItemIndex);
    }
    public void OnShoesItemClick(int partItemIndex)
    {
        characterData.shoes = partItemIndex;
        bodyParts.ShowShoesItem(partItemIndex);
    }



    /// <summary>
    /// Random picks are kept in CharacterCustomizationUI; unlike the click handlers, this leaves
    /// characterData unchanged.
    /// </summary>
    public void OnRandomizeBtnClick()
    {

        // Integer Random.Range excludes its upper bound, so with 4 hair prefabs the pick is 0 to
        // 3, always an existing prefab.
        CharacterCustomizationUI.instance.hairIndex = Random.Range(0, bodyParts.HairItems.itemPrefabs.Length);
        bodyParts.ShowHairItem(CharacterCustomizationUI.instance.hairIndex);
        // The old selection is cleared before the new index is selected. Each category below
        // repeats this order: set, show, unselect, select.
        CharacterCustomizationUI.instance.UnSelectHairPanelfunfun();
        CharacterCustomizationUI.instance.SelectHairPanelfun(CharacterCustomizationUI.instance.hairIndex,true);

        // Shirt, pants and shoes draw from their material array lengths, because these items are
        // chosen by material rather than by prefab.
        CharacterCustomizationUI.instance.shirtIndex = Random.Range(0, bodyParts.ShirtItems.itemMaterials.Length);
        bodyParts.ShowShirtItem(CharacterCustomizationUI.instance.shirtIndex);
        CharacterCustomizationUI.instance.UnSelectShirtsPanelfun();
        CharacterCustomizationUI.instance.SelectShirtsPanelfun(CharacterCustomizationUI.instance.shirtIndex, true);

        CharacterCustomizationUI.instance.pentIndex = Random.Range(0, bodyParts.PantsItems.itemMaterials.Length);
        bodyParts.ShowPantsItem(CharacterCustomizationUI.instance.pentIndex);
        CharacterCustomizationUI.instance.UnSelectPantsPanelfun();
        CharacterCustomizationUI.instance.SelectPantsPanelfun(CharacterCustomizationUI.instance.pentIndex, true);

        CharacterCustomizationUI.instance.shoeIndex = Random.Range(0, bodyParts.ShoesItems.itemMaterials.Length);
        bodyParts.ShowShoesItem(CharacterCustomizationUI.instance.shoeIndex);
        CharacterCustomizationUI.instance.UnSelectShoesPanelfun();
        CharacterCustomizationUI.instance.SelectShoesPanelfun(CharacterCustomizationUI.instance.shoeIndex, true);

        CharacterCustomizationUI.instance.colorIndex = Random.Range(0, bodyParts.PlayerBodyColor.bodyColors.Length);
        bodyParts.ChangeBodyColor(CharacterCustomizationUI.instance.colorIndex);
        CharacterCustomizationUI.instance.UnSelectGenderColorPanelfun();
        CharacterCustomizationUI.instance.SelectGenderColorPanelfun(CharacterCustomizationUI.instance.colorIndex, true);

    }
}
