using UnityEngine;

public class CustomizeFurniture : MonoBehaviour
{
    public static CustomizeFurniture instance;
    public static int Selectionfurniture;
    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
