/*
 * Clears isShopOwnerDecoring at Start when the active scene's build index is above 6 and
 * MyGlobalValues.shopOwner differs from
 * CustomCharacterController.instance.PlayerWalledAddresFromServer; otherwise it stays true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GetSubItemIndex : MonoBehaviour
{
    public int SubItem_Furniture;
    public bool isShopOwnerDecoring = true;

    private void Start()
    {
        if(SceneManager.GetActiveScene().buildIndex > 6)
        {
            if(MyGlobalValues.shopOwner != CustomCharacterController.instance.PlayerWalledAddresFromServer)
            {
                isShopOwnerDecoring = false;
            }
        }
    }
}
