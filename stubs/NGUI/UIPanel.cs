// Stands in for NGUI's UIPanel: keeps the alpha and draw depth it is given; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
}
