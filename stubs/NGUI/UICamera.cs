// Stands in for NGUI's UICamera: only the last touched world position. There is no touch here,
// so it stays where a caller put it (zero by default).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Vector3 lastWorldPosition;
}
