/*
 * Runs the example game end to end through text. Before each test, the constructor points the
 * game's save and data folders into a fresh temporary folder and loads a GamePlayer. Each test
 * then feeds it command strings and checks the screen text it prints back. Dispose deletes that
 * folder afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads the example's scene on its own save and data folders and drives it with the
// example's commands; the tests of one class run one at a time, as the game's state is static.
public class GameTests : IDisposable {
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory().FullName;
    private GamePlayer player;

    public GameTests() {
        // Both paths are set before Load, so the game reads and writes only inside the temporary
        // folder.
        Application.persistentDataPath = Path.Combine(dir, "save");
        Application.dataPath = Path.Combine(dir, "Data");
        player = GamePlayer.Load();
    }

    public void Dispose() {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Commands run in order, and only the output of the last one is returned; with no commands,
    /// Last throws.
    /// </summary>
    private string Run(params string[] commands) {
        return commands.Select(player.Run).ToArray().Last();
    }

    // The drag along a level's stored path in the data file.
    private static string StoredPath(int level) {
        // A level's line is the grid size, then '#', then comma-separated cell keys with a
        // trailing comma.
        string[] pass = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "GameMode_001.txt"))[level - 1].Split('#');
        int size = int.Parse(pass[0]);
        // Each key becomes "row,col" by dividing by the size: "3#6,7," gives "drag 2,0 2,1".
        return "drag" + string.Concat(pass[1].TrimEnd(',').Split(',').Select(int.Parse).Select(key => " " + key / size + "," + key % size));
    }

    [Fact]
    public void StartOpensOnTheMainMenu() {
        Assert.Equal("state GameState_mainUI, screens: MainUI\n", player.Print());
    }

    [Fact]
    public void HelpOpensOverTheMenuAndCloses() {
        Assert.StartsWith("state GameState_mainUI, screens: MainUI HelpUI\n", Run("click help"));
        Assert.StartsWith("state GameState_mainUI, screens: MainUI\n", Run("click close"));
    }

    [Fact]
    public void BeginListsEveryLevelScrolledToTheFurthest() {
        Assert.Equal("state GameState_selPassUI, screens: SelPassUI\nlevel1 level2 level3 level4 level5 level6 | scrolled to level 6\n",
            Run("click start"));
    }

    [Fact]
    public void PlayShowsTheStartingColoursAndTheAdButtonsFromLevelFour() {
        // The board prints as rows of cells separated by blank lines.
        Assert.EndsWith("level 1, skin bg_0, buttons: export back\n# o #\n\n# o o\n\n# o o\n", Run("click start", "click level1"));
        // On level 1 the ad button is hidden, so clicking it changes nothing.
        Assert.StartsWith("hidden, not pressed: ad\n", Run("click ad"));
        Assert.Contains("level 4, skin bg_0, buttons: export back ad skin\n", Run("click back", "click level4"));
    }

    [Fact]
    public void DrawFlipsNeighboursUndoesAStepBackAndRefusesTheRest() {
        Run("click start", "click level2");
        Assert.EndsWith("o o o\n\no o o\n\no-# o\n", Run("drag 2,0 2,1"));
        string undone = Run("drag 2,0");
        Assert.EndsWith("o o o\n\no o o\n\no o o\n", undone);
        // Dragging from 0,0 or from the off-grid cell 3,0 leaves the screen exactly as it was.
        Assert.Equal(undone, Run("drag 0,0"));
        Assert.Equal(undone, Run("drag 3,0"));
        // The seven-cell path passes 1,0 and 1,1 twice; after it, a drag to 2,0 leaves the screen
        // the same, and the game stays in play.
        string twice = Run("drag 1,0 1,1 2,1 2,0 1,0 1,1 2,1");
        Assert.Equal(twice, Run("drag 2,0"));
        Assert.StartsWith("state GameState_playUI", twice);
    }

    [Fact]
    public void WinningOpensTheResultScreen() {
        Assert.StartsWith("state GameState_resultUI, screens: PlayUI ResultUI\n", Run("click start", "click level1", StoredPath(1)));
    }

    [Fact]
    public void NextPlaysTheFollowingLevelAndStaysOnTheLast() {
        Assert.Contains("level 2,", Run("click start", "click level1", StoredPath(1), "click next"));
        string won = Run("click back", "click level6", StoredPath(6));
        // After winning the sixth and last level, the mode's points read 7.
        Assert.Equal(7, GameData.GetPoints(GameMode.GameMode_001));
        // On the last level, next returns the same screen.
        Assert.Equal(won, Run("click next"));
    }

    [Fact]
    public void BackGoesToTheLevelSelectAndTheMenu() {
        Assert.StartsWith("state GameState_selPassUI, screens: SelPassUI\n", Run("click start", "click level1", "click back"));
        Assert.StartsWith("state GameState_mainUI, screens: MainUI\n", Run("click menu"));
    }

    [Fact]
    public void HintsAfterTheVideoPlayTheStoredPathStepByStep() {
        string start = Run("click start", "click level4");
        Assert.StartsWith("hidden, not pressed: hint\n", Run("click hint"));
        // Watching the video adds the hint and reset buttons to an otherwise unchanged screen.
        Assert.Equal(start.Replace("ad skin", "ad hint reset skin"), Run("click ad"));
        Assert.EndsWith("# # o o\n\n# o o #\n\n# o o #\n\n# o o o\n", Run("click hint"));
        string done = Run(Enumerable.Repeat("click hint", 13).ToArray());
        // After fourteen hints, the board text after the button line holds no 'o' cells.
        Assert.DoesNotContain("o", done.Split("skin\n")[1]);
        // Once the path is finished, a further hint changes nothing.
        Assert.Equal(done, Run("click hint"));
        Assert.Equal(start.Replace("ad skin", "ad hint reset skin"), Run("click reset"));
    }

    [Fact]
    public void APaidLevelKeepsItsHintsAndAnotherLevelHasNone() {
        Run("click start", "click level4", "click ad", "click back");
        Assert.Contains("buttons: export back ad hint reset skin\n", Run("click level4"));
        Assert.Contains("buttons: export back ad skin\n", Run("click back", "click level5"));
    }

    [Fact]
    public void SkinsUnlockByVideoAndBecomeTheBackground() {
        Assert.EndsWith("slot0(selected) slot1(locked) slot2(locked) slot3(locked) slot4(locked) slot5(locked) slot6(locked) slot7(locked) slot8(locked) slot9(locked) slot10(locked) slot11(locked) \n",
            Run("click start", "click level4", "click skin"));
        Assert.Contains("slot0(selected) slot1(locked) slot2(locked) slot3 slot4(locked)", Run("click slot3"));
        Assert.Contains("slot0 slot1(locked) slot2(locked) slot3(selected) slot4(locked)", Run("click slot3"));
        Assert.Contains("screens: PlayUI\nlevel 4, skin bg_3,", Run("click close"));
    }

    [Fact]
    public void TheSkinChoiceOutlivesARestart() {
        Run("click start", "click level4", "click skin", "click slot3", "click slot3");
        // Reloading with the same save folder shows which choices were written to disk.
        player = GamePlayer.Load();
        Assert.Contains("skin bg_3,", Run("click start", "click level4"));
        Assert.Contains("slot3(selected)", Run("click skin"));
    }

    [Fact]
    public void ExportAppendsTheDrawnPathBesideTheDataFolder() {
        Run("click start", "click level2", "drag 2,0 2,1", "click export", "drag 1,1", "click export");
        // The second export writes the whole drawn path so far: drag 1,1 continues from 2,1 and
        // adds key 1*3+1 = 4.
        Assert.Equal(new[] { "3#6,7,", "3#6,7,4," }, File.ReadAllLines(Path.Combine(dir, "passInfo.txt")));
    }
}
