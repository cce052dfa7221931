/*
 * SelectBtn shows selectObj and hides unSelectObj, or the reverse; Panel pairs a panel object with
 * its side button.
 */
using UnityEngine;

[System.Serializable]
public class SideButton
{
    public GameObject unSelectObj;
    public GameObject selectObj;

    public void SelectBtn(bool val)
    {
        selectObj.SetActive(val);
        unSelectObj.SetActive(!val);
    }
}

[System.Serializable]
public class Panel
{
    public GameObject PanelObj;
    public SideButton SideButtons;
}
