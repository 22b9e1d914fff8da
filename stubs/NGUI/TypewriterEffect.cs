// Stands in for NGUI's TypewriterEffect: types its label's text a few characters per second
// (simulated time), then runs onFinished once.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
    /// <summary>
    /// Fixed here; NGUI's charsPerSecond is a public field, 20 by default.
    /// </summary>
    const int charsPerSecond = 20;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UILabel mLabel;
    string mFullText;
    string mShown;
    float mElapsed;
    bool mFinished;

    void Update()
    {
        if (mLabel == null) mLabel = GetComponent<UILabel>();

        // New text on the label (or the first frame): type it from the start.
        if (mFullText == null || mLabel.text != mShown)
        {
            mFullText = mLabel.text ?? string.Empty;
            mElapsed = 0f;
            mFinished = false;
        }
        if (mFinished) return;

        mElapsed += Time.deltaTime;
        int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mElapsed * charsPerSecond));
        mShown = mFullText.Substring(0, count);
        mLabel.text = mShown;

        if (count == mFullText.Length)
        {
            mFinished = true;
            EventDelegate.Execute(onFinished);
        }
    }
}
