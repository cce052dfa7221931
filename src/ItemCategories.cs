/*
 * Asset holding the item categories; SelectCategory remembers one of them, which
 * GetSelectedCategory and GetSubItems then read.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ItemCategories", menuName = "ScriptableObjects/ItemCategories", order = 3)]
public class ItemCategories : ScriptableObject {

    public ItemCategory[] categories;

    private ItemCategory selectedCategory;

    public void SelectCategory(int index)
    {
        // An index outside the array leaves the previous selection in place.
        for(int i=0;i<categories.Length;i++)
        {
            if (i == index)
            {
                selectedCategory = categories[i];
            }
        }
    }

    public ItemCategory GetSelectedCategory()
    {
        if (selectedCategory != null)
        {
            return selectedCategory;
        }
        else
        {
            return null;
        }
        
    }

    public DecorItem[] GetSubItems()
    {
        // Returns null until a category has been selected.
        if (selectedCategory!=null)
        {
            return selectedCategory.sub_items;
        }
        else
        {
            return null;
        }
    }
}
