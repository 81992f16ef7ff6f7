/*
 * Scene-wide controller reached through the static Instance. Awake sets it and initialises every
 * panel, and SetGameState switches between the main, level-select, play and result screens by
 * showing one panel and hiding the rest. It holds the PassId and GameMode that the grid and result
 * screen use. A reward ad of type 2 unlocks hints: FinishRewardShow remembers the level, restarts
 * it and loads its solution keys, and each later Answernext call plays one more key on the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {
    public static Game Instance;
    [SerializeField]
    private MainUI mainUI;
    [SerializeField]
    private PlayUI playUI;
    [SerializeField]
    private SelPassUI selPassUI;
    [SerializeField]
    private ResultUI resultUI;
    [SerializeField]
    private HelpUI helpUI;
    [SerializeField]
    private BgHandleUI bgHandelUI;
    [SerializeField]
    private Button rewardBtn;
    [SerializeField]
    private Button answerNextbtn;
    [SerializeField]
    private Button resetAnswerbtn;
    
    [SerializeField]
    private Button selBgCellbtn;

    public int PassId { get; private set; }

    //玩的模式
    public GameMode GameMode { get; set; }

    /// <summary>
    /// Position in answerList of the next hint step, set back to 0 whenever the answer is reloaded.
    /// </summary>
    private int curAnswerIndex = 0;
    private List<int> answerList = new List<int>();

    /// <summary>
    /// Level for which hints were earned; -1 means none.
    /// </summary>
    private int curAnswerPassId = -1;


    //当前的游戏状态
    private GameState curGameState;

    /// <summary>
    /// Set by BeginGame, used once by the level-select screen and then cleared.
    /// </summary>
    private bool isChangePassPos = false;

    public GameState GameState {
        get {
            return curGameState;
        }
    }

    public PlayUI PlayUI {
        get {
            return playUI;
        }
    }

    public MainUI MainUI {
        get {
            return mainUI;
        }
    }

    public SelPassUI SelPassUI
    {
        get
        {
            return selPassUI;
        }
    }

    public ResultUI ResultUI
    {
        get
        {
            return resultUI;
        }
    }

    public HelpUI HelpUI {
        get {
            return helpUI;
        }
    }

    public BgHandleUI BgHandelUI {
        get {
            return bgHandelUI;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Instance is set before the panels initialise, so their Init code can already reach
        // Game.Instance.
        Instance = this;
        curGameState = GameState.GameState_mainUI;
        MainUI.Init();
        PlayUI.Init();
        SelPassUI.Init();
        ResultUI.Init();
        HelpUI.Init();
        BgHandelUI.Init();
    }

    // Use this for initialization
    void Start()
    {
        GotoMainUI();
        GameData.OpenAll();
        SetIsCanAnswer(false);
    }

    private void ReseatAnswerList()
    {
        answerList.Clear();
    }

    //看广告
    public void RewardEvent()
    {
        AdsManager.Instance.PalyAds(AdsType.AdsType_csj_RewardVideo, 2);
    }

    public void ExportPassEvent()
    {
        playUI.ExportEvent(PassId);
    }

    // 开始展示提示下一步
    public void Answernext()
    {
        ShowNext();
    }

    // 展示下一步
    private void ShowNext()
    {
        Debug.Log(string.Format("curindex = {0}/{1}",this.curAnswerIndex, answerList.Count));
        // Once every key has been played, further calls do nothing.
        if (this.curAnswerIndex < answerList.Count)
        {
            int curKey = answerList[this.curAnswerIndex];
            playUI.TouchBgGridCell(curKey);
            this.curAnswerIndex++;
        }
    }

    // 打开答案
    public void ResetAnswerEvent()
    {
        //自己重制游戏
        playUI.ResetPlayArr();
        // After the grid reset above, the old answer list is cleared, the index rewound and the
        // level's solution keys loaded before the hint buttons appear.
        ReseatAnswerList();
        curAnswerIndex = 0;
        playUI.GetAnswerList(PassId,answerList);
        SetIsCanAnswer(true);
    }

    //看广告完成奖励
    public void FinishRewardShow()
    {
        curAnswerPassId = PassId;
        ResetAnswerEvent();
    }

    //设置
    private void SetIsCanAnswer(bool b)
    {
        answerNextbtn.gameObject.SetActive(b);
        resetAnswerbtn.gameObject.SetActive(b);
    }

    // Update is called once per frame
    void Update()
    {
    }

    //设置游戏状态
    private void SetGameState(GameState state)
    {

        curGameState = state;
        switch (curGameState)
        {
            case GameState.GameState_mainUI:
                AdsManager.Instance.Ready(); //初始化
                MainUI.Show();
                SelPassUI.Hide();
                PlayUI.Hide();
                ResultUI.Hide();
                HelpUI.Hide();
                BgHandelUI.Hide();
                break;
            case GameState.GameState_selPassUI:
                AdsManager.Instance.Ready(); //初始化
                MainUI.Hide();
                SelPassUI.Show();
                PlayUI.Hide();
                ResultUI.Hide();
                HelpUI.Hide();
                BgHandelUI.Hide();
                SelPassUI.UpdateScrollCells(isChangePassPos);
                isChangePassPos = false;
                break;
            case GameState.GameState_playUI:
                AdsManager.Instance.Ready(); //初始化
                // The first three levels show neither the reward button nor the skin button, and
                // their hint buttons are hidden.
                if (3 >= PassId)
                {
                    rewardBtn.gameObject.SetActive(false);
                    selBgCellbtn.gameObject.SetActive(false);
                    SetIsCanAnswer(false);
                }
                else
                {
                    selBgCellbtn.gameObject.SetActive(true);
                    rewardBtn.gameObject.SetActive(true);
                }
                // Going back to the level that earned hints restarts it with hints on; any other
                // level hides the hint buttons.
                if (curAnswerPassId == PassId)
                {
                    FinishRewardShow();
                }
                else {
                    SetIsCanAnswer(false);
                }
                MainUI.Hide();
                SelPassUI.Hide();
                PlayUI.Show();
                ResultUI.Hide();
                HelpUI.Hide();
                BgHandelUI.Hide();
                break;
            case GameState.GameState_resultUI:
                // Passes PassId + 1 to GameData.CompletePoints before the result panel is shown.
                GameData.CompletePoints(GameMode,PassId + 1);
                MainUI.Hide();
                SelPassUI.Hide();
                ResultUI.Show();
                HelpUI.Hide();
                BgHandelUI.Hide();
                break;
        }
    }

    public void OpenSelbgIconUI() {
        bgHandelUI.Show();
    }

    //回到主界面
    public void GotoMainUI()
    {
        SetGameState(GameState.GameState_mainUI);
    }

    //回到选择关卡界面
    public void GotoSelPassUI()
    {
        SetGameState(GameState.GameState_selPassUI);
    }

    //回到游戏界面
    public void GotoPlayUI()
    {
        SetGameState(GameState.GameState_playUI);
    }

    //回到下一关
    public void GotoNextPlayUI()
    {
        SetIsCanAnswer(false);
        int total = GlobaleData.GetTotalPassSize(this.GameMode);
        // On the last level only the hint buttons are hidden and the screen does not change.
        if (PassId < total)
        {
            PassId++;
            GotoPlayUI();
        }
    }

    //回到结果界面
    public void GotoResultUI()
    {
        SetGameState(GameState.GameState_resultUI);
    }

    //开始游戏
    public void BeginGame()
    {
        // A new game always uses GameMode_001 and asks the level list to reposition once.
        this.GameMode = GameMode.GameMode_001;
        isChangePassPos = true;
        GotoSelPassUI();
    }

    //玩某一关
    public void PlayPass(int passId)
    {
        SetIsCanAnswer(false);
        this.PassId = passId;
        GotoPlayUI();
    }

    //游戏胜利回调
    public void WinEvent()
    {
        GotoResultUI();
    }

    //打开帮助界面
    public void OpenHelpUI()
    {
        this.HelpUI.Show();
    }

    //关闭帮助界面
    public void CloseHelpUI()
    {
        this.HelpUI.Hide();
    }
}
