// Stands in for NGUI's UIWidget, the base of every drawn widget. There is no renderer here:
// a widget only keeps its colour for the code that reads it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    // No atlas or font to measure: the widget keeps the size it has.
    public void MakePixelPerfect() { }
}
