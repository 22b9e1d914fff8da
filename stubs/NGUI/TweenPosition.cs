// Stands in for NGUI's TweenPosition: moves the object's localPosition to a target over a
// duration, frame by frame (Time.deltaTime), then sends callWhenFinished to eventReceiver.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public GameObject eventReceiver;
    public string callWhenFinished;

    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = go.GetComponent<TweenPosition>();
        if (comp == null) comp = go.AddComponent<TweenPosition>();
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.duration = duration;
        comp.elapsed = 0f;
        comp.enabled = true;
        return comp;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float factor = duration > 0f ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
        transform.localPosition = from + (to - from) * factor;
        if (factor < 1f) return;

        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished);
    }
}
