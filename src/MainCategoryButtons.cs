/*
 * A category button that shows its category's sprite and, on Start and whenever MainCategoryBtnFun
 * is called, asks DecorManager to select its category and fill the sub-item scroll view.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCategoryButtons : MonoBehaviour
{
    public Button button;

    public Image image;

    public ItemCategory category;

    int subid;


    private void Start()
    {
        image.sprite = category.cat_sprite;

        MainCategoryBtnFun();
    }

    public void Assign_Category_Decor(ItemCategory itemCategory)
    {
        category = itemCategory;
    } 

    /// <summary>
    /// Must be called before Start for the id to reach the first scroll-view fill; otherwise subid
    /// is still 0 there.
    /// </summary>
    public void Assign_SubId(int Id)
    {
        subid = Id;
    }
    DecorItem[] Subitems;

    public void MainCategoryBtnFun()
    {
        Debug.Log("Category Indexes" + category.cat_index.ToString());

        DecorManager.instance.CategorySelections(category.cat_index);

        Subitems = DecorManager.instance.Get_SubCategory_Data();

        DecorManager.instance.ShowDynamicContentinScrollViewSubCategoryItems(Subitems, category.cat_index.ToString(), subid);


    }
}
