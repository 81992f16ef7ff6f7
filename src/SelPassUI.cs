/*
 * Builds the level select: Init makes one copy of the cell template under cellRoot for each level
 * of Game's mode, numbered from 1. UpdateScrollCells then unlocks every cell up to the furthest
 * level reached, from the saved progress, and can scroll the list to that level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level select: one cell a level of the mode, locked until reached.
/// </summary>
public class SelPassUI : MonoBehaviour, IUIManager {

    [SerializeField]
    private PassSelcell cellPrefab;
    [SerializeField]
    private GameObject cellRoot;
    [SerializeField]
    private ScrollRect scrollRect;

    private List<PassSelcell> cellList = new List<PassSelcell>();

    public void Init()
    {
        int total = GlobaleData.GetTotalPassSize(Game.Instance.GameMode);
        for (int i = 1; i <= total; i++)
        {
            PassSelcell cell = UnityEngine.Object.Instantiate(cellPrefab, cellRoot.transform);
            cell.passId = i;
            cell.InitInfo();
            cellList.Add(cell);
        }
    }

    public void Show()
    {
        this.transform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.transform.gameObject.SetActive(false);
    }

    //更新关卡, isChangePos 时滚动到已到达的最远关卡
    public void UpdateScrollCells(bool isChangePos)
    {
        int points = GameData.GetPoints(Game.Instance.GameMode);
        foreach (PassSelcell cell in cellList)
        {
            cell.isUnLock = cell.passId <= points;
            cell.UpdateCellState();
        }
        if (isChangePos)
        {
            // Capped at the cell count, so a saved value above the number of levels still scrolls
            // to the last cell.
            int furthest = Math.Min(points, cellList.Count);
            // Maps level 1 to the top (1) and the last level to the bottom (0): with 10 levels and
            // 4 reached, 1 - 3/9 ≈ 0.667.
            scrollRect.verticalNormalizedPosition = 1 - (float)(furthest - 1) / (cellList.Count - 1);
        }
    }
}
