/// <summary>
/// Race sound effects; the value indexes yyAudioManager's effect clip containers, NONE plays
/// nothing.
/// </summary>
public enum ESoundEffectType
{
    NONE = -1,
    ESET_EAT_BIGBOOST = 0,
    ESET_EAT_GHOST,
    ESET_EAT_MAGNETIC,
    ESET_ENERGY_BOMB,
    ESET_FIRE,
    ESET_NUM,
}
