// Stands in for NGUI's TweenScale: the code only names the type.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
}
