// Stands in for NGUI's UIButtonColor: only the button states (no colours are drawn).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Disabled,
    }
}
