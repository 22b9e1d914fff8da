// Stands in for NGUI's UISprite: no atlas, the sprite is only its name.
public class UISprite : UIWidget
{
    public string spriteName;
}
