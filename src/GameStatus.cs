/// <summary>
/// State of the older race (GameManager).
/// </summary>
public enum GameStatus
{
    EnterGame = 0,
    Play,
    Pause,
    NoGas,
}
