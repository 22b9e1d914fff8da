// Stands in for NGUI's UIToggle: a checked/unchecked value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool value;
}
