// Stands in for NGUI's NGUIText: only the text alignment names (nothing is laid out).
public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
    }
}
