/*
 * Builds and runs a square puzzle grid of BgGridCell objects on a UI canvas. A level string from
 * GameData gives the grid size and a solution path of cell keys. The grid is sized to the screen,
 * the cells are instantiated, and the solution is replayed once so each cell keeps the colour it
 * ends with. During play, Update turns touch or mouse positions into a row and column,
 * HandleTouchByRowCol extends or backtracks the path in touchCellList, ShowLine redraws the
 * connecting segments, and IsWin reports when every cell is back on colour index 0. Keys map to
 * cells as row * size + col, the same encoding TouchcellToString writes and ExportEvent appends to
 * a text file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class BgGrid : MonoBehaviour {

    //小格子预制体
    [SerializeField]
    private BgGridCell cellPrefab;

    //接触的小格子列表
    private List<BgGridCell> touchCellList = new List<BgGridCell>();

    //画线
    private LineRenderer lineRender;

    /// <summary>
    /// Screen-pixel position of the grid's top-left corner, which HandelTouch uses for hit tests;
    /// the local start below is the same corner relative to this object's centre.
    /// </summary>
    private Vector2 curGridScreenStartPos = Vector2.zero;
    private Vector2 curGridLocalStartPos = Vector2.zero;
    /// <summary>
    /// Side length of one square cell in screen pixels, set by GeneralGridInfo.
    /// </summary>
    private float curcellSize = 1.0F;

    /// <summary>
    /// Grid size taken from the level string; the row count is also the key divisor and the bound
    /// used in hit tests.
    /// </summary>
    private int gridCellRow = 1;
    private int gridCellCol = 1;

    [SerializeField]
    private Canvas canvas;

    /// <summary>
    /// -1 in both means no cell is touched yet, which IsFirstTouch checks so that the first cell
    /// can be anywhere on the grid.
    /// </summary>
    private int curTouchRow = -1;
    private int curTouchCol = -1;
    //小格子数组
    BgGridCell[,] bgGridCellArr;

    //是否是创作模式
    bool isMakePass = false;


    private void ResetTouchInfo()
    {
        curTouchRow = -1;
        curTouchCol = -1;
        touchCellList.Clear();
    }

    private bool IsFirstTouch()
    {
        if (curTouchRow == -1 &&
            curTouchCol == -1)
        {
            return true;
        }
        return false;
    }



    public void Init()
    {
        // Loads level 1 so that a grid exists before any level is chosen.
        lineRender = GetComponent<LineRenderer>();
        GeneralGridInfo(1);
    }

    //根据地图编号获得通关的路径
    public void GetPassInfoList(int passId,List<int> passList)
    {
        GameMode mode = Game.Instance.GameMode;
        // Levels are looked up zero-based, hence passId - 1. The string reads "size#key,key,...,",
        // and the trailing comma leaves an empty last element that the loop skips by stopping at
        // Length - 1.
        string pass = GameData.GetPassInfo(mode,passId - 1);
        string[] mapInfoArr = pass.Split('#');
        string[] keyIdArr = mapInfoArr[1].Split(',');
        for (int i = 0; i < keyIdArr.Length - 1; i++)
        {
            int key = int.Parse(keyIdArr[i]);
            passList.Add(key);
        }
    }

    //根据地图编号加载地图
    private void GeneralGridInfo(int passId)
    {
        // sel_H plus sel_W, scaled by the canvas scale, is the screen height held back from the
        // grid.
        float canvasScale = canvas.transform.localScale.x;
        float sel_H = 400 * canvasScale;
        float sel_W = 250 * canvasScale;
        GameMode mode = Game.Instance.GameMode;
        string pass = GameData.GetPassInfo(mode,passId - 1);

        string[] mapInfoArr = pass.Split('#');
        string[] keyIdArr = mapInfoArr[1].Split(',');


        int row = gridCellRow, col = gridCellRow;
        // In make mode the grid keeps its current size and ignores the size in the level string;
        // otherwise the size comes from the string and is stored in gridCellRow and gridCellCol.
        if (isMakePass)
        {
            row = gridCellRow;
            col = gridCellRow;
        }
        else
        {
            row = int.Parse(mapInfoArr[0]);
            col = row;

            gridCellRow = row;
            gridCellCol = col;
        }

        //计算出整个格子的大小
        int screenW = Screen.width;
        int screenH = Screen.height;
        int borderW = 30;//预留出的边界
        float gridW = screenW - borderW * 2;
        // Example: a 1080x1920 screen at canvas scale 1 gives gridW = 1020 and screenH - 650 =
        // 1270, so the grid is 1020 pixels square, and with size 5 each cell is 204 pixels.
        float gridH = Mathf.Min(gridW, (screenH - (sel_H + sel_W))) ; //考虑到中间层的高度

        gridW = gridH;

        float cellW = gridW/ row;
        float cellH = cellW;
        float reGridW = cellW * row;
        float reGridH = cellH * col;
        // The grid is centred on this object, so its top-left corner sits half a grid left and
        // half a grid up; in the example that is (-510, 510) locally and (30, 1470) on screen.
        float startGridLocalX = -reGridW * 0.5F;
        float startGridLocalY = reGridH * 0.5F;

        curcellSize = cellW;//小格子大小

        curGridLocalStartPos = new Vector2(startGridLocalX,startGridLocalY);
        curGridScreenStartPos = new Vector2(screenW * 0.5F + startGridLocalX, screenH * 0.5F + startGridLocalY);

        //显示线条的精度
        transform.localScale = new Vector3(1.0F / canvasScale,1.0F / canvasScale,1);
        //创建小格子
        CreateGrid(row, col, cellW);

        // Only real levels are replayed; make mode starts from a blank grid.
        if (!isMakePass)
        {
            //自动通关
            GeneralPassInfoByConfig(keyIdArr);
        }
    }

    //自动通关
    private void GeneralPassInfoByConfig(string[] arr)
    {
        // Replays the stored solution through the normal touch path. A cell entered once ends on
        // colour index 1, and a cell entered twice flips back to 0.
        for (int i = 0; i < arr.Length - 1; i++)
        {
            int key = int.Parse(arr[i]);
            TouchBgGridCell(key);
        }

        // Clearing the counts keeps the colours. The puzzle therefore starts as the parity pattern
        // of the solution, and the player must trace a path that returns every cell to index 0.
        // Lines and the touch cursor are cleared too.
        for (int i = 0; i < touchCellList.Count; i++)
        {
            BgGridCell cell = touchCellList[i];
            cell.BackPlayState();
        }
        Debug.Log("touchCellList count = " + touchCellList.Count);
        ResetLine();
        touchCellList.Clear();
        ResetTouchInfo();
    }

    //触发小格子
    public void TouchBgGridCell(int key)
    {
        int row, col;
        // Example for a 5x5 grid: key 13 gives row 13 / 5 = 2 and col 13 % 5 = 3.
        GetRowColByKey(out row,out col,key, gridCellRow);
        HandleTouchByRowCol(row, col);
    }

    private int GetKeyByRowCol(int row,int col,int maxRow)
    {
        // Inverse of GetRowColByKey: row 2, col 3 in a grid 5 wide gives 2 * 5 + 3 = 13.
        int key = row * maxRow + col;
        return key;
    }

    private void GetRowColByKey(out int row, out int col, int key,int maxRow)
    {
        row = key / (maxRow);
        col = key % (maxRow);
    }

    //创建小格子
    private void CreateGrid(int row, int col, float gridSize)
    {
        // Cells are stored by [row, col]. Row 0 is the top row, because GetCellPos moves down as
        // the row grows.
        bgGridCellArr = new BgGridCell[row, col];
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = CreateGridCell(i, j, gridSize, curGridLocalStartPos);
                bgGridCellArr[i, j] = cell;
            }
        }
    }

    private BgGridCell  CreateGridCell(int row,int col,float gridSize,Vector2 pos0)
    {
        // InitInfo must run before ResetLine and SetContenSize, since it looks up the child
        // objects those calls use.
        BgGridCell cell = GameObject.Instantiate(cellPrefab,this.transform);
        cell.InitInfo();
        cell.ResetLine();
        cell.row = row;
        cell.col = col;

        cell.SetContenSize(gridSize, gridSize);

        RectTransform trans = cell.GetComponent<RectTransform>();

        // The anchored position is the grid's top-left corner plus col cell widths to the right
        // and row cell heights down.
        Vector2 pos = pos0 + GetCellPos(row,col);
        trans.anchoredPosition = pos;
        return cell;
    }

    private Vector2 GetCellPos(int row,int col) {
        Vector2 vc = new Vector2(0, 0);
        vc.x = col * curcellSize;
        vc.y = -row * curcellSize;
        return vc;
    }

    //重设游戏地图
    public void ResetPlayArr(int passid)
    {
        UpdateMapInfo(passid);
    }

    //重置地图
    public void Reseat()
    {
        // Destroys every cell and nulls its slot. GeneralGridInfo must run again before IsWin,
        // which reads each cell without a null check.
        int row = bgGridCellArr.GetLength(0);
        int col = bgGridCellArr.GetLength(1);
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = bgGridCellArr[i,j];
                if (cell)
                {
                    GameObject.Destroy(cell.gameObject);
                    bgGridCellArr[i, j] = null;
                }
            }
        }
        ResetTouchInfo();
    }

    //更新地图
    public void UpdateMapInfo(int passId)
    {
        // The old cells are removed before the new grid is built and its solution replayed; the
        // random generator is seeded last.
        Reseat();
        GeneralGridInfo(passId);
        RandomPassInfo(passId);
    }

    public void RandomPassInfo(int passId)
    {
        // The same level always gives the same seed, for example passId 3 gives 9 + 6 + 100 = 115.
        int seed = passId * passId + 2 * passId + 100;
        Random.InitState(seed);
        Debug.Log("RandomPassInfo :passid = " + passId);
    }

    private void ClickGrid(BgGridCell curCell,bool isDemo)
    {

    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
       

        Vector2 touchScreenPos = new Vector2(0, 0);

        int touchCount = Input.touchCount;
        // Input counts only on the play screen while the skin panel is hidden. A finger counts
        // only while it moves, and a held mouse button counts every frame.
        if (touchCount == 1 && Game.Instance.GameState == GameState.GameState_playUI && !Game.Instance.BgHandelUI.IsShow())
        {
            Touch touch0 = Input.GetTouch(0);
            if (touch0.phase == TouchPhase.Moved)
            {
                touchScreenPos = touch0.position;
                HandelTouch(touchScreenPos);
            }
        }
        if (Input.GetMouseButton(0) && Game.Instance.GameState == GameState.GameState_playUI && !Game.Instance.BgHandelUI.IsShow())
        {
            touchScreenPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            HandelTouch(touchScreenPos);
        }


    }

    //重置画线信息
    private void ResetLine()
    {
        int row = bgGridCellArr.GetLength(0);
        int col = bgGridCellArr.GetLength(1);
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = bgGridCellArr[i, j];
                if (cell)
                {
                    cell.ResetLine();
                }
            }
        }

    }
    //开始画线
    private void ShowLine()
    {
        // Clears all segments, then draws one segment for each consecutive pair in the path, so a
        // step taken back disappears at once.
        ResetLine();
        int total = touchCellList.Count;
        for (int i = 1; i < total; i++)
        {
            BgGridCell pCell = touchCellList[i - 1];
            BgGridCell cCell = touchCellList[i];

            ShowLine(pCell, cCell);
        }
    }
    //根据小格子信息划线
    private void ShowLine(BgGridCell cell1, BgGridCell cell2)
    {
        int row1 = cell1.row;
        int col1 = cell1.col;

        int row2 = cell2.row;
        int col2 = cell2.col;

        // Positive colDis means cell1 lies right of cell2, and positive rowDis means cell1 lies
        // below it; the two facing segments are turned on. A pair that is not next to each other
        // draws nothing.
        int rowDis = row1 - row2;
        int colDis = col1 - col2;


        if (colDis == 1)
        {
            cell2.ShowLine(LineDir.right);
            cell1.ShowLine(LineDir.left);
        }
        else if (colDis == -1)
        {
            cell1.ShowLine(LineDir.right);
            cell2.ShowLine(LineDir.left);
        }
        else if (rowDis == 1)
        {
            cell2.ShowLine(LineDir.bottom);
            cell1.ShowLine(LineDir.top);
        }
        else if (rowDis == -1)
        {
            cell1.ShowLine(LineDir.bottom);
            cell2.ShowLine(LineDir.top);
        }
    }
    //操作小格子
    private void HandleTouchByRowCol(int row,int col) {
        // Repeated events on the cell already under the cursor, such as a held mouse button, are
        // ignored.
        if (row != curTouchRow || col != curTouchCol)
        {

            bool isCanUse = IsCanUseCell(row, col);
            if (isCanUse)
            {
                BgGridCell touchCell = bgGridCellArr[row, col];
                int total = touchCellList.Count;
                bool isBack = false;
                // Moving onto the cell before the current one is a step back: the current cell
                // loses one count, flips its colour back and leaves the path.
                if (2 <= total)
                {
                    BgGridCell pCell = touchCellList[total - 1];//当前格子
                    BgGridCell ppCell = touchCellList[total - 2];//上一个格子

                    if (touchCell == ppCell)
                    {
                        pCell.CutSelctedCount();
                        touchCellList.RemoveAt(touchCellList.Count - 1);
                        isBack = true;

                    }
                }

                if (!isBack)
                {
                    // A forward step is refused once the cell has been entered twice, and the
                    // cursor then stays where it was.
                    bool ok = touchCell.IsCanTouch();
                    if (!ok)
                    {
                        return;
                    }
                    this.touchCellList.Add(touchCell);
                    touchCell.AddSelctedCount();
                }

                // The cursor follows both forward steps and steps back, so the next touch is
                // checked against this cell.
                curTouchRow = row;
                curTouchCol = col;

                ShowLine();
            }

        }
    }

    //操作小格子
    private void HandelTouch(Vector2 touchPos)
    {

        // The grid is square, so one extent serves both axes. Screen y grows upward, so the top
        // edge is the start y.
        float gridHW = gridCellRow * curcellSize;
        

        float gridMinX = curGridScreenStartPos.x;
        float gridMaxX = gridMinX + gridHW;
        float gridMaxY = curGridScreenStartPos.y;
        float gridMinY = gridMaxY - gridHW;

        float touchX = touchPos.x;
        float touchY = touchPos.y;

        if (gridMinX <= touchX && touchX <= gridMaxX
            && gridMinY <= touchY && touchY <= gridMaxY)
        {
            Vector2 gridPos = touchPos - new Vector2(gridMinX, gridMinY);

            // Example with the numbers above: touch (250, 1300) gives offset (220, 850), col 1 and
            // row 4 counted from the bottom, so row = 5 - 4 - 1 = 0, the top row. A touch exactly
            // on the right or top edge yields an index outside the grid, which IsCanUseCell
            // rejects.
            int curCol = (int)(gridPos.x / curcellSize);
            int curRow = (int)(gridPos.y / curcellSize);

            int row = gridCellRow - curRow - 1;
            
            HandleTouchByRowCol(row, curCol);

            // The win check runs after every player touch outside make mode. The replay through
            // TouchBgGridCell does not run it.
            if (IsWin() && !isMakePass)
            {
                Game.Instance.WinEvent();
            }

        }
    }

    private void LateUpdate()
    {
    }

    //判断是否可以点击小格子
    private bool IsCanUseCell(int row, int col)
    {
        int maxRow = gridCellRow;


        // A distance of 1 means a horizontal or vertical neighbour. Diagonals and jumps are
        // refused unless no cell is touched yet.
        int rowDis = Mathf.Abs(row - this.curTouchRow);
        int colDis = Mathf.Abs(col - this.curTouchCol);

        int dis = rowDis + colDis;

        if (0 <= row && row < maxRow &&
            0 <= col && col < gridCellCol)
        {
            if (dis == 1 || IsFirstTouch())
            {
                return true;
            }
        }

        return false;
    }

    //判断是否胜利
    private bool IsWin()
    {
        // Returns true only when every cell is on colour index 0; a single cell on index 1 fails
        // the check.
        int row = bgGridCellArr.GetLength(0);
        int col = bgGridCellArr.GetLength(1);
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                BgGridCell cell = bgGridCellArr[i, j];
                if (!cell.IsBlack())
                {
                    return false;
                }
            }
        }
        return true;
    }

    //输出答案
    private string TouchcellToString()
    {
        // Writes the format the loaders parse, for example "5#13,8,3," for a path in a grid 5
        // wide, with the keys in path order and a trailing comma.
        string mapInfo =  gridCellRow + "#";
        int total = touchCellList.Count;
        for (int i = 0; i < total; i++)
        {
            BgGridCell cell = touchCellList[i];
            int key = GetKeyByRowCol(cell.row, cell.col,gridCellRow);
            mapInfo += key + ",";
        }
        Debug.Log(mapInfo);
        return mapInfo;
    }


    public void ExportEvent()
    {
        string dir = Application.dataPath + "/../";
        string filename = @"passInfo.txt";
        // Appends one line per export to passInfo.txt beside the data folder, not in it.
        using (StreamWriter writer = new StreamWriter(dir + filename, true))
        {
            writer.WriteLine(TouchcellToString());
        }

        Debug.Log("path = " + dir + filename);
    }
}
