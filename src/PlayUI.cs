/*
 * Shows the play screen: each Show sets the saved skin as the background image and has BgGrid load
 * level Game.PassId. Reset, touch, answer and export requests are passed on to that same BgGrid,
 * so the screen itself keeps no level state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Play screen: the grid of level Game.PassId over the current skin as background.
/// </summary>
public class PlayUI : MonoBehaviour, IUIManager {

    [SerializeField]
    private BgGrid bgGrid;

    public void Init()
    {
        bgGrid.Init();
    }

    public void Show()
    {
        this.transform.gameObject.SetActive(true);
        UpdateBgIcon();
        bgGrid.UpdateMapInfo(Game.Instance.PassId);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    //更新背景
    public void UpdateBgIcon()
    {
        GetComponent<Image>().sprite = GlobaleData.GetBgIcon(GameData.GetCurIconId());
    }

    //重新开始这一关
    public void ResetPlayArr()
    {
        bgGrid.ResetPlayArr(Game.Instance.PassId);
    }

    public void TouchBgGridCell(int key)
    {
        bgGrid.TouchBgGridCell(key);
    }

    public void GetAnswerList(int passId, List<int> answerList)
    {
        bgGrid.GetPassInfoList(passId, answerList);
    }

    public void ExportEvent(int passId)
    {
        bgGrid.ExportEvent();
    }
}
