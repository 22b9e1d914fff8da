// Stands in for NGUI's UIButton: keeps its state. Clicks come as SendMessage from the example.
public class UIButton : UIButtonColor
{
    public State state;

    public void SetState(State state, bool instant)
    {
        this.state = state;
    }
}
