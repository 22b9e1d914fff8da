// Stands in for NGUI's EventDelegate: a callback kept in a list (onChange, onFinished) and run in order.
using System.Collections.Generic;

// [Serializable] as NGUI's: a copied object (Instantiate) gets its own delegates, pointing at the copy.
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].mCallback != null) list[i].mCallback();
    }
}
