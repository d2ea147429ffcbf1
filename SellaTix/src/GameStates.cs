/// <summary>
/// Flow of the game as a whole; NotStarted is the default until the scene manager starts loading.
/// </summary>
public enum GameStates
{
    NotStarted,
    Startup,
    MainMenu,
    Load,
    Idle,
    Dormant,
    Play,
    Pause,
    Shutdown
}
