using UnityEngine;

/// <summary>
/// Main menu; its buttons call Game.BeginGame and Game.OpenHelpUI.
/// </summary>
public class MainUI : MonoBehaviour, IUIManager {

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
