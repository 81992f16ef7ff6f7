/// <summary>
/// Screen the game is on.
/// </summary>
public enum GameState {
    GameState_mainUI,
    GameState_selPassUI,
    GameState_playUI,
    GameState_resultUI
}
