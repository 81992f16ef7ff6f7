/// <summary>
/// A screen that Game drives: built once by Init, then shown and hidden.
/// </summary>
public interface IUIManager {
    void Init();

    void Show();

    void Hide();
}
