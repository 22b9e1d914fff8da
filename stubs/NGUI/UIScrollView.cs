// Stands in for NGUI's UIScrollView. There is no dragging here, so the view never leaves
// its start and resetting it has nothing to move.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}
