// Stand-in for the off-screen indicator asset's component (only its enabled flag is used).
using UnityEngine;

public class OffScreenIndicator : MonoBehaviour
{
}
