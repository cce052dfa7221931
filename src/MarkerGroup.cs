/*
 * Gives cached access to the RectTransform of the object that groups minimap markers.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup : MonoBehaviour
{
    RectTransform _rectTransform;

    public RectTransform MarkerGroupRect
    {
        get
        {
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }

            return _rectTransform;
        }
    }

}
