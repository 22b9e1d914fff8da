// Stands in for NGUI's UIProgressBar: a value from 0 to 1. Setting a new value makes the bar
// UIProgressBar.current while its onChange list runs, as NGUI does. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp(value, 0f, 1f);
            if (mValue == val) return;
            mValue = val;
            // A bar set from inside an onChange (the callers correct the value there) does not
            // call onChange again; an inactive bar calls none.
            if (current == null && enabled && gameObject.activeInHierarchy)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}
