/// <summary>
/// UI sounds played through UIAudioManager.
/// </summary>
public enum UISoundEffectType
{
    S_BUTTON_CLICK = 0,
    S_BUTTON_CANCEL,
    S_LOTTERY,
    S_BACKGROUND,
}
