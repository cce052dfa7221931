/*
 * Turns the shop, buy-token and sell-token panels on or off, with one method per panel.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public GameObject ShopPanel;
    public GameObject BuyTokenPanel;
    public GameObject SellTokenPanel;

    public void ShowShopPanel(bool val)
    {
        ShopPanel.SetActive(val);
    }

    public void ShowBuyTokenPanel(bool val)
    {
        BuyTokenPanel.SetActive(val);
    }

    public void ShowSellTokenPanel(bool val)
    {
        SellTokenPanel.SetActive(val);
    }
}
