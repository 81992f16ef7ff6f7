using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of the level select; shows its number, and the lock mark until the level is reached.
/// </summary>
public class PassSelcell : MonoBehaviour {
    private Text passText;
    private GameObject lockObj;

    public bool isUnLock = false;

    public int passId;

    public void InitInfo()
    {
        passText = transform.Find("text").GetComponent<Text>();
        lockObj = transform.Find("lock").gameObject;
        passText.text = passId.ToString();
    }

    public void UpdateCellState()
    {
        lockObj.SetActive(!isUnLock);
    }

    //点击关卡, 未解锁的关卡不能玩
    public void CellTouchEvent()
    {
        if (isUnLock)
        {
            Game.Instance.PlayPass(passId);
        }
    }
}
