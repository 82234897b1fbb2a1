/*
 * Drives the game through Program.Run's text commands and checks the printed screens, the Console
 * output and PlayerPrefs. Engine state is static and shared, so before each test the constructor
 * captures Console, clears PlayerPrefs and calls Program.Start. It does these in that order so
 * prints are caught and level locks are saved afresh. Helpers replay command sequences and return
 * only the final screen. WinLevelOne is the shared setup that ends with the winner panel open.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests run one at a time over the engine's shared state.
public class GameTests
{
    readonly StringWriter printed = new StringWriter();

    public GameTests()
    {
        Console.SetOut(printed);
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    /// <summary>
    /// ToArray makes every command run in order; Last over the lazy Select could evaluate only the
    /// final command.
    /// </summary>
    static string Run(params string[] commands) => commands.Select(Program.Run).ToArray().Last();

    /// <summary>
    /// Unearned stars are inactive and left off the screen, so this lists only the earned ones in
    /// order.
    /// </summary>
    static string Stars(string screen) =>
        string.Join(" ", screen.Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith("star")));

    static string WinLevelOne(int lines)
    {
        Run("click Play", "click 1");
        // Each press at (0, 0) followed by a release draws one line and spends one attempt.
        for (int i = 0; i < lines; i++) Run("press 0 0", "release");
        // In the goal test the panel opens about 2 s after the goal and its stars at 2.2 s, so 2.5
        // s covers both.
        return Run("goal", "wait 2.5");
    }

    [Fact]
    public void StartShowsTheMainMenuWithMusic()
    {
        Assert.Equal("== Main Menu\n  Music (sound playing)\n  Menu\n    Play [button]\n    RateUs [button]\n    Exit [button]\n", Program.Start());
    }

    [Fact]
    public void RateUsOpensItsAddress()
    {
        Run("click RateUs");
        Assert.Contains("Opening URL \"\"", printed.ToString());
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        // Main reads click Exit, Quit sets hasQuit, and the loop stops before reading click Play.
        Console.SetIn(new StringReader("click Exit\nclick Play\n"));
        Program.Main();
        Assert.DoesNotContain("Level Select", printed.ToString());
    }

    [Fact]
    public void PlayOpensLevelSelectWithOnlyLevelOneUnlockedAndSavesTheLocks()
    {
        Assert.Contains("Buttons\n      ButtonPrefab [button]\n        Text: 1\n      ButtonPrefab [button, locked]\n        Text: 2\n"
            + "        LockedImage\n      ButtonPrefab [button, locked]\n        Text: 3\n        LockedImage\n", Run("click Play"));
        Assert.Equal(new[] { 1, 0, 0 }, new[] { "Level 1", "Level 2", "Level 3" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void LevelButtonsOpenUnlockedLevelsAndBackReturnsToTheMenu()
    {
        // Level 2 is locked, so its click is ignored and the scene stays Level Select.
        Assert.StartsWith("== Level Select", Run("click Play", "click 2"));
        Assert.StartsWith("== Main Menu", Run("click Back"));
        Assert.StartsWith("== Level 1", Run("click Play", "click 1"));
    }

    [Fact]
    public void DrawingSpendsAnAttemptAndKeepsPointsInsideTheArea()
    {
        // x = 9 lies outside the ±8 boundary, so no line is drawn and no attempt is spent.
        Assert.DoesNotContain("Line", Run("click Play", "click 1", "press 9 0", "release"));
        // (1.05, 1) is left out of the expected line, (20, -20) comes out as (8, -4), and the drag
        // after release adds nothing.
        string screen = Run("press 0 0", "drag 1 1", "drag 1.05 1", "drag 20 -20", "release", "drag 2 2");
        Assert.Contains("Attempts: 2\n", screen);
        Assert.Contains("Line line (0, 0) (1, 1) (8, -4)\n", screen);
        Vector2[] points = GameObject.all.Single(g => g.name == "Line" && g.activeSelf).GetComponent<EdgeCollider2D>().points;
        Assert.Equal("(0, 0) (1, 1) (8, -4)", string.Join(" ", points.Select(p => (Vector3)p)));
    }

    [Fact]
    public void AttemptsRunOutAfterTheThirdLine()
    {
        Run("click Play", "click 1", "press 0 0", "release", "press 1 1", "release");
        // The press at (5, 3) comes after the third line, so no fourth line appears.
        string screen = Run("press 2 2", "drag 3 3", "release", "press 5 3", "release");
        Assert.Contains("Attempts: 0\n", screen);
        Assert.EndsWith("Line line (2, 2) (3, 3)\n", screen);
        Assert.Equal(3, screen.Split("Line line").Length - 1);
    }

    [Fact]
    public void RollSetsThePlatformSpeed()
    {
        Assert.Contains("Platform speed 5", Run("click Play", "click 1", "click Roll"));
    }

    [Fact]
    public void GoalPlaysTheEffectThenOpensThePanelAndSavesTheScore()
    {
        Run("click Play", "click 1", "press 0 0", "release", "goal");
        // Timeline after the goal: the effect appears between 0.2 and 0.3 s, the panel between 1.9
        // and 2.0 s, and the stars by 2.2 s.
        Assert.DoesNotContain("LevelCompleteEffect", Run("wait 0.2"));
        string effect = Run("wait 0.1");
        Assert.Contains("Goal (sound playing)", effect);
        Assert.Contains("LevelCompleteEffect", effect);
        Assert.DoesNotContain("WinnerPanel", Run("wait 1.6"));
        Assert.Contains("WinnerPanel\n    Next [button]", Run("wait 0.1"));
        Assert.Contains("WinnerPanel\n    star1\n    star2\n    star3\n", Run("wait 0.2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level 2"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level 1_score"));
    }

    [Theory]
    [InlineData(1, "star1 star2 star3")]
    [InlineData(2, "star1 star2")]
    [InlineData(3, "star1")]
    public void StarsFollowTheScoreInThePanelAndLevelSelect(int lines, string stars)
    {
        Assert.Equal(stars, Stars(WinLevelOne(lines)));
        string screen = Run("click Select");
        Assert.Equal(stars, Stars(screen));
        Assert.Contains("ButtonPrefab [button]\n        Text: 2\n      ButtonPrefab", screen);
    }

    [Theory]
    [InlineData("Next", "Level 2")]
    [InlineData("Select", "Level Select")]
    [InlineData("Back", "Level Select")]
    public void PanelButtonsOpenTheirScene(string button, string scene)
    {
        WinLevelOne(1);
        Assert.StartsWith("== " + scene + "\n", Run("click " + button));
    }

    [Fact]
    public void NextWaitsForTheNextLevelToBeUnlocked()
    {
        WinLevelOne(1);
        // Relocks Level 2 after the win, so Next stays in Level 1.
        PlayerPrefs.SetInt("Level 2", 0);
        Assert.StartsWith("== Level 1", Run("click Next"));
    }

    [Fact]
    public void RefreshRestartsTheLevelWithoutTheOldLines()
    {
        WinLevelOne(1);
        string screen = Run("click Refresh");
        Assert.Contains("Attempts: 3", screen);
        Assert.DoesNotContain("Line", screen);
        Run("press 0 0", "release", "press 1 1", "release", "goal");
        Assert.Equal(3, PlayerPrefs.GetInt("Level 1_score"));
    }

    [Fact]
    public void HomeDropsTheMusicAndTheMenuStartsItAgain()
    {
        GameObject music = GameObject.FindGameObjectWithTag("Sound");
        WinLevelOne(1);
        Assert.StartsWith("== Main Menu", Run("click Home"));
        // Home must leave exactly one Sound object, a new one made by the menu.
        Assert.NotSame(music, GameObject.FindGameObjectsWithTag("Sound").Single());
    }

    [Fact]
    public void MusicOutlivesTheOtherSceneLoads()
    {
        GameObject music = GameObject.FindGameObjectWithTag("Sound");
        WinLevelOne(1);
        Run("click Select", "click 2");
        Assert.Same(music, GameObject.FindGameObjectsWithTag("Sound").Single());
    }
}
