// Stands in for NGUI's UIWidget, the base of every drawn widget. There is no renderer here:
// a widget only keeps its colour and size for the code that reads them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    protected int mWidth = 100;
    protected int mHeight = 100;

    public int width { get { return mWidth; } }

    public virtual int height { get { return mHeight; } }

    // No atlas or font to measure: the widget keeps the size it has.
    public virtual void MakePixelPerfect() { }
}
