using UnityEngine;

/// <summary>
/// Help screen over the main menu; its button calls Game.CloseHelpUI.
/// </summary>
public class HelpUI : MonoBehaviour, IUIManager {

    public void Init()
    {
    }

    public void Show()
    {
        this.transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }
}
