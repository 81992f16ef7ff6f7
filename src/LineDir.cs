/// <summary>
/// Side of a grid cell that a path line leaves from.
/// </summary>
public enum LineDir {
    top,
    bottom,
    left,
    right
}
