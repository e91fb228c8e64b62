/// <summary>
/// The scripts name the state before launch WaitingIgnition, InMenu, MainMenu, Menu and Ignition;
/// all five are the one default value.
/// </summary>
public enum GameState
{
    WaitingIgnition,
    InMenu = WaitingIgnition,
    MainMenu = WaitingIgnition,
    Menu = WaitingIgnition,
    Ignition = WaitingIgnition,
    InCountdown,
    Flying,
    GameOver
}
