/// <summary>
/// Set of levels being played; each has its own data file in Resources.
/// </summary>
public enum GameMode {
    GameMode_001
}
