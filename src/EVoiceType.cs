/// <summary>
/// Racer voice lines; the value indexes yyAudioManager's voice containers. The near-miss lines
/// follow each other from EVT_THRILL_2, one per combo step, EVT_THRILL_COMBO_CNT of them.
/// </summary>
public enum EVoiceType
{
    EVT_ADDOIL = 0,
    EVT_BIGBOOST,
    EVT_ENERGY_BOMB,
    EVT_GHOST,
    EVT_MAGNETIC,
    EVT_THRILL_2,
    EVT_THRILL_3,
    EVT_THRILL_4,
    EVT_THRILL_5,
    EVT_NUM,

    EVT_THRILL_COMBO_CNT = 4,
}
