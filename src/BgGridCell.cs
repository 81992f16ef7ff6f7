/*
 * One grid square that counts how many times the path has entered it, up to two, and flips between
 * two colour indices on each entry or step back. Four child line segments show which neighbours it
 * connects to. InitInfo must run first, because the other methods use the children it looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgGridCell : MonoBehaviour {

    //行标
    public int row = -1;

    //列标
    public int col = -1;

    //最大选中次数
    private const int maxSelCount = 2;

    //整个地图
    public BgGrid bgGrid;

    //方向的线条
    private GameObject top;
    private GameObject bottom;
    private GameObject left;
    private GameObject right;

    //文字
    private Text text;

    //当前被选择的数量
    int selectedCount = 0;

    //当前的颜色
    int curColorIndex = 0;

    public void InitInfo()
    {
        text = transform.Find("Text").GetComponent<Text>();
        top = transform.Find("top").gameObject;
        bottom = transform.Find("bottom").gameObject;
        left = transform.Find("left").gameObject;
        right = transform.Find("right").gameObject;

        selectedCount = 0;
        curColorIndex = 0;

        UpdateColor();
    }

    //关闭线条
    public void ResetLine()
    {
        top.SetActive(false);
        bottom.SetActive(false);
        left.SetActive(false);
        right.SetActive(false);
    }

    //显示方向
    public void ShowLine(LineDir dir)
    {
        switch(dir)
        {
            case LineDir.top:
                top.SetActive(true);
            break;
            case LineDir.bottom:
                bottom.SetActive(true);
                break;
            case LineDir.left:
                left.SetActive(true);
                break;
            case LineDir.right:
                right.SetActive(true);
                break;

        }
    }

    //返回游戏状态
    public void BackPlayState()
    {
        // Clears the entry count but keeps the colour index, so a replayed path leaves its colour
        // pattern behind.
        selectedCount = 0;
        UpdateColor();
    }

    //增加计数
    public void AddSelctedCount()
    {
        selectedCount++;
        // Both adding and removing flip the index between 0 and 1, so an add followed by a step
        // back restores the colour.
        curColorIndex = (curColorIndex + 1) % (maxSelCount);
        UpdateColor();
    }

    //减少计数
    public void CutSelctedCount()
    {
        selectedCount--;
        curColorIndex = (curColorIndex + 1) % (maxSelCount);
        UpdateColor();
    }

    //判断当前格子是否还能点击
    public bool IsCanTouch()
    {
        // With maxSelCount at 2, a cell accepts a first and a second entry and refuses a third.
        if (maxSelCount <= selectedCount )
        {
            return false;
        }
        return true;
    }

    //判断当前是否是黑色
    public bool IsBlack()
    {
        // Index 0 is the state that BgGrid.IsWin requires of every cell.
        if (curColorIndex % (maxSelCount) == 0)
        {
            return true;
        }
        return false;
    }

    //更新状态
    private void UpdateColor()
    {

        Image bg = GetComponent<Image>();
        // curColorIndex is always 0 or 1 here, so two colours are in use.
        Color color = GlobaleData.GetColorBuyCellType(curColorIndex);
        bg.color = color;
    }


    public void SetContenSize(float w,float h)
    {
        Vector2 size = new Vector2(w,h);
        gameObject.GetComponent<RectTransform>().sizeDelta = size;

        // Each line child gets the full cell size, the same as the cell itself.
        top.GetComponent<RectTransform>().sizeDelta = size;
        bottom.GetComponent<RectTransform>().sizeDelta = size;
        left.GetComponent<RectTransform>().sizeDelta = size;
        right.GetComponent<RectTransform>().sizeDelta = size;
    }

    public void TouchCellEvent() {
    }
}
