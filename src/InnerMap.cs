/*
 * Gives the minimap's usable radius as the smaller half-extent of its RectTransform, the largest
 * circle that fits inside. It measures from the pivot, so it assumes a centered pivot.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour
{

    private RectTransform _innerMapRect;
    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect)
            {
                _innerMapRect = GetComponent<RectTransform>();
            }

            return _innerMapRect;
        }
    }

    public float getMapRadius()
    {
        Vector3[] corners = new Vector3[4];

        InnerMapRect.GetLocalCorners(corners);

        float radius;

        // A 200×100 rect has corner (-100,-50), so the radius is 50.
        if (Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y))
        {
            radius = Mathf.Abs(corners[0].x);
        }
        else
        {
            radius = Mathf.Abs(corners[0].y);
        }

        return radius;
    }
}
