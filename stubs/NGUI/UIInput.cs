// Stands in for NGUI's UIInput: the typed text (the example types it with `set`).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}
