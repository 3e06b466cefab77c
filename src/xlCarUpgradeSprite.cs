/// <summary>
/// Refit bar sprite whose value is the filled part of the bar, from 0 to 1.
/// </summary>
public class xlCarUpgradeSprite : UISprite
{
    public float value
    {
        get { return fillAmount; }
        set { fillAmount = value; }
    }
}
