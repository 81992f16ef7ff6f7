// The Unity player's part, and no more: builds the scene that the scripts look up (setting their
// [SerializeField] fields as Unity's scene loading does), runs a frame a command, turns commands
// into button presses and drags, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands: Load builds the scene, then each Run applies one command,
/// runs one frame and returns Print's picture of the screen.
/// </summary>
public class GamePlayer {
    /// <summary>
    /// Root whose direct children are the screens; Print lists the active ones in child order and
    /// Click looks for buttons anywhere beneath it.
    /// </summary>
    private readonly GameObject canvas;

    private GamePlayer(GameObject canvas) {
        this.canvas = canvas;
    }

    /// <summary>
    /// Reads commands until end of input or a line that trims to quit; each is echoed after "&gt; "
    /// so the output reads as command followed by screen.
    /// </summary>
    public static void Main() {
        GamePlayer player = Load();
        Console.Write(player.Print());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            Console.WriteLine("> " + line);
            Console.Write(player.Run(line));
        }
    }

    // Builds the scene on a phone-sized screen, loads it and runs its first frame.
    public static GamePlayer Load() {
        // Drag turns grid rows and columns into points on this 720 by 1280 screen, measured from
        // its centre.
        UnityEngine.Screen.width = 720;
        UnityEngine.Screen.height = 1280;
        // Starts released, so the first frame sees no press.
        Input.mouseButtonHeld = false;
        GameObject gameObject = new GameObject("Game");
        Game game = gameObject.AddComponent<Game>();
        gameObject.AddComponent<AdsManager>();
        GameObject canvas = new GameObject("Canvas");
        Canvas canvasComponent = canvas.AddComponent<Canvas>();

        MainUI mainUI = Child(canvas, "MainUI").AddComponent<MainUI>();
        AddButton(mainUI, "start", game.BeginGame);
        AddButton(mainUI, "help", game.OpenHelpUI);
        HelpUI helpUI = Child(canvas, "HelpUI").AddComponent<HelpUI>();
        AddButton(helpUI, "close", game.CloseHelpUI);

        // Template for level cells, kept outside the loaded roots so Engine never runs it;
        // SelPassUI.Init copies it once per level, and Instantiate rebinds this CellTouchEvent
        // listener to each copy's own PassSelcell. Its text and lock children are the ones
        // PassSelcell.InitInfo looks up.
        GameObject passPrefab = new GameObject("PassSelcell");
        PassSelcell passCell = passPrefab.AddComponent<PassSelcell>();
        passPrefab.AddComponent<Button>().onClick.AddListener(passCell.CellTouchEvent);
        Child(passPrefab, "text").AddComponent<Text>();
        Child(passPrefab, "lock");
        SelPassUI selPassUI = Child(canvas, "SelPassUI").AddComponent<SelPassUI>();
        ScrollRect scrollRect = Child(selPassUI.gameObject, "Scroll").AddComponent<ScrollRect>();
        // Fills the screen's private serialized fields by reflection, as scene loading would.
        Set(selPassUI, "cellPrefab", passCell);
        Set(selPassUI, "cellRoot", Child(scrollRect.gameObject, "Content"));
        Set(selPassUI, "scrollRect", scrollRect);
        AddButton(selPassUI, "menu", game.GotoMainUI);

        // Template for grid cells; Print reads each cell's right and bottom children to draw the
        // joins between cells.
        GameObject cellPrefab = new GameObject("BgGridCell");
        cellPrefab.AddComponent<Image>();
        BgGridCell gridCell = cellPrefab.AddComponent<BgGridCell>();
        Child(cellPrefab, "Text").AddComponent<Text>();
        foreach (string side in new[] { "top", "bottom", "left", "right" }) {
            Child(cellPrefab, side);
        }
        PlayUI playUI = Child(canvas, "PlayUI").AddComponent<PlayUI>();
        playUI.gameObject.AddComponent<Image>();
        GameObject grid = Child(playUI.gameObject, "BgGrid");
        grid.AddComponent<LineRenderer>();
        BgGrid bgGrid = grid.AddComponent<BgGrid>();
        Set(bgGrid, "cellPrefab", gridCell);
        Set(bgGrid, "canvas", canvasComponent);
        Set(playUI, "bgGrid", bgGrid);
        AddButton(playUI, "export", game.ExportPassEvent);
        AddButton(playUI, "back", game.GotoSelPassUI);
        // Game keeps these buttons in its fields; Print lists only those whose own object is
        // active.
        Set(game, "rewardBtn", AddButton(playUI, "ad", game.RewardEvent));
        Set(game, "answerNextbtn", AddButton(playUI, "hint", game.Answernext));
        Set(game, "resetAnswerbtn", AddButton(playUI, "reset", game.ResetAnswerEvent));
        Set(game, "selBgCellbtn", AddButton(playUI, "skin", game.OpenSelbgIconUI));

        ResultUI resultUI = Child(canvas, "ResultUI").AddComponent<ResultUI>();
        AddButton(resultUI, "next", game.GotoNextPlayUI);
        AddButton(resultUI, "select", game.GotoSelPassUI);

        // Template for skin slots, copied like the level cell; Print reads its wenhao and sel
        // children as locked and selected.
        GameObject iconPrefab = new GameObject("BgSelcell");
        iconPrefab.AddComponent<Image>();
        BgSelcell icon = iconPrefab.AddComponent<BgSelcell>();
        iconPrefab.AddComponent<Button>().onClick.AddListener(icon.CellTouchEvent);
        Child(iconPrefab, "wenhao").AddComponent<Image>();
        Child(iconPrefab, "text").AddComponent<Text>();
        Child(iconPrefab, "sel").AddComponent<Image>();
        BgHandleUI bgHandleUI = Child(canvas, "BgHandleUI").AddComponent<BgHandleUI>();
        Set(bgHandleUI, "iconPrefab", icon);
        Set(bgHandleUI, "bgCellRoot", Child(bgHandleUI.gameObject, "Root"));
        AddButton(bgHandleUI, "close", bgHandleUI.CloseClick);

        // Set matches names exactly, so these must be spelled as Game's fields are, bgHandelUI
        // included.
        Set(game, "mainUI", mainUI);
        Set(game, "playUI", playUI);
        Set(game, "selPassUI", selPassUI);
        Set(game, "resultUI", resultUI);
        Set(game, "helpUI", helpUI);
        Set(game, "bgHandelUI", bgHandleUI);
        // Only the Game object and the canvas become roots, so the templates get Awake only when
        // copied.
        Engine.LoadScene(gameObject, canvas);
        Engine.RunFrame();
        return new GamePlayer(canvas);
    }

    // One command, one frame after it, then the screen.
    public string Run(string command) {
        string said = "";
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click") {
            said = Click(words[1]);
        } else if (Regex.IsMatch(command.Trim(), @"^drag( +-?\d+,-?\d+)+$")) {
            Drag(words.Skip(1));
        } else {
            said = "commands: click NAME, drag R,C R,C ..., quit\n";
        }
        // A frame runs after every command, valid or not, so the printed screen shows the
        // command's effect.
        Engine.RunFrame();
        return said + Print();
    }

    public string Print() {
        Game game = Game.Instance;
        // First line: the game state and the names of the screens whose own object is active, in
        // the order Load created them.
        StringBuilder s = new StringBuilder("state " + game.GameState + ", screens:");
        foreach (Transform screen in canvas.transform) {
            s.Append(screen.gameObject.activeSelf ? " " + screen.gameObject.name : "");
        }
        s.AppendLine();
        if (game.SelPassUI.gameObject.activeSelf) {
            List<PassSelcell> passCells = All<PassSelcell>(game.SelPassUI.transform).ToList();
            foreach (PassSelcell cell in passCells) {
                s.Append("level" + cell.transform.Find("text").GetComponent<Text>().text + (Shown(cell, "lock") ? "(locked) " : " "));
            }
            float scroll = game.SelPassUI.transform.Find("Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition;
            // Scroll 1 is the top, so level = round((1 - scroll) × (count - 1)) + 1: with 10
            // cells, 0 gives level 10, and the 0.667 that SelPassUI sets for level 4 gives
            // round(3.0) + 1 = 4.
            s.AppendLine("| scrolled to level " + (Math.Round((1 - scroll) * (passCells.Count - 1)) + 1));
        }
        if (game.PlayUI.gameObject.activeSelf) {
            Sprite bg = game.PlayUI.GetComponent<Image>().sprite;
            // The skin is the background sprite's name, which Resources.Load takes from the file
            // name.
            s.Append("level " + game.PassId + ", skin " + (bg ? bg.name : "none") + ", buttons:");
            foreach (Button button in All<Button>(game.PlayUI.transform)) {
                s.Append(button.gameObject.activeSelf ? " " + NameOf(button) : "");
            }
            s.AppendLine();
            // Cells are read as a square grid, row by row in child order: 25 cells give size 5,
            // and cell (2,3) is index 13.
            List<BgGridCell> cells = All<BgGridCell>(game.PlayUI.transform).ToList();
            int size = (int)Math.Sqrt(cells.Count);
            for (int row = 0; row < size; row++) {
                StringBuilder line = new StringBuilder();
                StringBuilder joins = new StringBuilder();
                for (int col = 0; col < size; col++) {
                    BgGridCell cell = cells[row * size + col];
                    // Each cell takes two characters, its colour and a dash if its right join
                    // shows, so the join line below lines up under the cells.
                    line.Append(cell.IsBlack() ? '#' : 'o').Append(Shown(cell, "right") ? '-' : ' ');
                    joins.Append(Shown(cell, "bottom") ? '|' : ' ').Append(' ');
                }
                s.AppendLine(line.ToString().TrimEnd());
                s.Append(row < size - 1 ? joins.ToString().TrimEnd() + "\n" : "");
            }
        }
        if (game.BgHandelUI.IsShow()) {
            foreach (BgSelcell slot in All<BgSelcell>(game.BgHandelUI.transform)) {
                s.Append("slot" + slot.iconId + (Shown(slot, "wenhao") ? "(locked)" : "") + (Shown(slot, "sel") ? "(selected) " : " "));
            }
            s.AppendLine();
        }
        return s.ToString();
    }

    private string Click(string name) {
        // Names can repeat across screens, such as close on HelpUI and BgHandleUI; the first
        // button active in the hierarchy is pressed, so a hidden screen's button of the same name
        // never blocks it.
        List<Button> buttons = All<Button>(canvas.transform).Where(button => NameOf(button) == name).ToList();
        Button shown = buttons.FirstOrDefault(button => button.gameObject.activeInHierarchy);
        if (shown == null) {
            return (buttons.Count == 0 ? "no button " : "hidden, not pressed: ") + name + "\n";
        }
        shown.onClick.Invoke();
        return "";
    }

    // Holds the mouse down through the centres of the cells, one frame a point; the grid sits at
    // the centre of the screen and cell (0,0)'s rectangle has its top-left corner at its position.
    private void Drag(IEnumerable<string> points) {
        // The first cell in depth-first order is taken as cell (0,0), whose position and size
        // place every other cell.
        RectTransform first = (RectTransform)All<BgGridCell>(Game.Instance.PlayUI.transform).First().transform;
        foreach (string point in points) {
            int[] rowCol = point.Split(',').Select(int.Parse).ToArray();
            // With (0,0) at anchored position (-250, 250) and 100-unit cells, point 1,2 gives x =
            // 360 - 250 + 2.5 × 100 = 360 and y = 640 + 250 - 1.5 × 100 = 740; y falls as the row
            // grows because screen y runs upward.
            float x = UnityEngine.Screen.width / 2f + first.anchoredPosition.x + (rowCol[1] + 0.5f) * first.sizeDelta.x;
            float y = UnityEngine.Screen.height / 2f + first.anchoredPosition.y - (rowCol[0] + 0.5f) * first.sizeDelta.y;
            Input.mousePosition = new Vector3(x, y, 0);
            // The button stays held and one frame runs per point, so the game's Update sees each
            // position in turn as one unbroken drag.
            Input.mouseButtonHeld = true;
            Engine.RunFrame();
        }
        // Released without a frame of its own; the frame that Run runs next is the one that sees
        // the release.
        Input.mouseButtonHeld = false;
    }

    /// <summary>
    /// Copied cells share their template's name, so level cells and skin slots are named by id
    /// instead, such as level3 or slot0.
    /// </summary>
    private static string NameOf(Button button) {
        PassSelcell pass = button.GetComponent<PassSelcell>();
        BgSelcell slot = button.GetComponent<BgSelcell>();
        return pass ? "level" + pass.passId : slot ? "slot" + slot.iconId : button.gameObject.name;
    }

    /// <summary>
    /// Looks at the child's own active flag only, not its parents'.
    /// </summary>
    private static bool Shown(Component component, string child) {
        return component.transform.Find(child).gameObject.activeSelf;
    }

    /// <summary>
    /// Depth first, the root before its children, and inactive objects included, so callers filter
    /// for themselves.
    /// </summary>
    private static IEnumerable<T> All<T>(Transform root) where T : Component {
        T own = root.GetComponent<T>();
        return (own ? new[] { own } : new T[0]).Concat(root.Cast<Transform>().SelectMany(All<T>));
    }

    /// <summary>
    /// New children go last, so the order of Child calls is the order in which Print lists screens.
    /// </summary>
    private static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static Button AddButton(Component screen, string name, Action call) {
        Button button = Child(screen.gameObject, name).AddComponent<Button>();
        button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// Finds only non-public instance fields declared on the target's own class; private fields of
    /// a base class are not found.
    /// </summary>
    private static void Set(object target, string field, object value) {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
