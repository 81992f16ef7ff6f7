using UnityEngine;

/// <summary>
/// Result screen after a win; its buttons call Game.GotoNextPlayUI and Game.GotoSelPassUI.
/// </summary>
public class ResultUI : MonoBehaviour, IUIManager {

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
