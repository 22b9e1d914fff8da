// Stands in for NGUI's UILabel. Nothing is drawn: "the screen" is the text of the active labels.
// The label grows with its text (one line height per line), as a label set to resize its height does.
using UnityEngine;

public class UILabel : UIWidget
{
    const int LineHeight = 20;
    const int EmptyHeight = 100; // an empty label keeps the default widget size

    public string text = string.Empty;

    // Kept for the code that sets it; nothing is laid out.
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

    public int height
    {
        get { return string.IsNullOrEmpty(text) ? EmptyHeight : text.Split('\n').Length * LineHeight; }
    }

    // No layout to hit-test: the link is the first [url=...] of the text.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int start = text.IndexOf("[url=");
        if (start < 0) return null;
        start += 5;
        int end = text.IndexOf(']', start);
        if (end < 0) return null;
        return text.Substring(start, end - start);
    }

    // This project's own addition: shows the bar being changed (UIProgressBar.current) as a whole number, value x 100.
    public void SetCurrentValue()
    {
        if (UIProgressBar.current != null)
            text = Mathf.RoundToInt(UIProgressBar.current.value * 100f).ToString();
    }
}
