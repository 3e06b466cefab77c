/// <summary>
/// Vehicle sounds; the value indexes yyAudioManager's vehicle clip containers.
/// </summary>
public enum EVehicleSoundType
{
    explosion = 0,
    frontCollision,
    sidecollision,
    jumpSound,
    landingSound,
    noOilWarning,
    EVST_NUM,
}
