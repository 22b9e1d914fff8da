// Stands in for NGUI's UICenterOnChild: tells onCenter which child a drag came to rest on.
// There is no dragging here, so no drag comes to rest and onCenter is not called.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
}
