// Stands in for NGUI's UISlider: a progress bar the player drags (the example sets it with `set`).
public class UISlider : UIProgressBar
{
}
