/*
 * Applies a character's appearance choices by index. Skin colour writes one colour into the
 * renderer material's "_Color" property. Hair activates one prefab and hides the rest. Shirt,
 * pants and shoes copy a stored material's properties onto their renderer's material. Each
 * ...Server method does the same work as its plain counterpart.
 */
using UnityEngine;

[System.Serializable]
public class BodyParts
    {
        public PlayerBodyColor PlayerBodyColor;
        public PlayerHairItem HairItems;
        public PlayerBodyItem ShirtItems,
        PantsItems,
        ShoesItems;

        /// <summary>
        /// Reading Renderer.material gives that renderer its own material instance, so the colour
        /// change affects only this renderer and not other objects sharing the asset.
        /// </summary>
        public void ChangeBodyColor(int _index)
        {
            PlayerBodyColor.itemSkinnedRenderer.material.SetColor("_Color", PlayerBodyColor.bodyColors[_index]);
        }
        public void ShowHairItem(int _index)
        {
            // With three prefabs and index 1, prefab 1 is shown and 0 and 2 are hidden. An index
            // of -1 or 3 matches none, so all hair is hidden.
            for (int i = 0; i < HairItems.itemPrefabs.Length; i++)
            {
                if (i == _index)
                    HairItems.itemPrefabs[i].SetActive(true);
                else
                    HairItems.itemPrefabs[i].SetActive(false);
            }
        }

        public void ShowShirtItem(int _index)
        {
            // Copies every shader property value from the chosen material. The renderer keeps its
            // own material instance but takes on that item's settings.
            ShirtItems.itemSkinnedRenderer.material.CopyPropertiesFromMaterial(ShirtItems.itemMaterials[_index]);
        }
        public void ShowPantsItem(int _index)
        {
            PantsItems.itemSkinnedRenderer.material.CopyPropertiesFromMaterial(PantsItems.itemMaterials[_index]);
        }
        public void ShowShoesItem(int _index)
        {
            ShoesItems.itemSkinnedRenderer.material.CopyPropertiesFromMaterial(ShoesItems.itemMaterials[_index]);
        }


        public void ChangeBodyColorServer(int _index)
        {
            PlayerBodyColor.itemSkinnedRenderer.material.SetColor("_Color", PlayerBodyColor.bodyColors[_index]);
        }
        public void ShowHairItemServer(int _index)
        {
            for (int i = 0; i < HairItems.itemPrefabs.Length; i++)
            {
                if (i == _index)
                    HairItems.itemPrefabs[i].SetActive(true);
                else
                    HairItems.itemPrefabs[i].SetActive(false);
            }
        }

        public void ShowShirtItemServer(int _index)
        {
            ShirtItems.itemSkinnedRenderer.material.CopyPropertiesFromMaterial(ShirtItems.itemMaterials[_index]);
        }
        public void ShowPantsItemServer(int _index)
        {
            PantsItems.itemSkinnedRenderer.material.CopyPropertiesFromMaterial(PantsItems.itemMaterials[_index]);
        }
        public void ShowShoesItemServer(int _index)
        {
            ShoesItems.itemSkinnedRenderer.material.CopyPropertiesFromMaterial(ShoesItems.itemMaterials[_index]);
        }
}
