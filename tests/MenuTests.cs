/*
 * Checks the start menu through Commands: each test clears PlayerPrefs and calls Commands.Start,
 * then clicks buttons and reads the show output, stored prefs and live objects. The difficulty
 * button cycles Medium, Hard, Easy and back, and each choice is stored on the click. One test
 * starts the program twice as a child process to see that the choice is kept across runs. Other
 * tests check that Options and Back swap the two menus and that Play counts a game and shows the
 * tutorial unless the stored tutorial flag is off.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public MenuTests()
    {
        PlayerPrefs.DeleteAll();
        Commands.Start();
    }

    [Fact]
    public void MenuOpensWithMediumMarkedWhenNoneIsStored()
    {
        string screen = Commands.Run("show");

        Assert.Contains("DifficultyMedium (image)", screen);
        Assert.DoesNotContain("DifficultyEasy", screen);
        Assert.DoesNotContain("DifficultyHard", screen);
        Assert.Equal("Menu", GameEngine.Instance.location);
    }

    [Fact]
    public void DifficultyGoesRoundAndIsStoredAtOnce()
    {
        // From the default Medium (1) each click moves on: Hard is 2, Easy 0, then Medium 1 again,
        // and the new marker is the last thing in the show output.
        foreach(var (level, name) in new[] { (2, "Hard"), (0, "Easy"), (1, "Medium") })
        {
            Commands.Run("click StartMenu DifficultyClicked");

            Assert.Equal(level, PlayerPrefs.GetInt(Defs.keyDifficulty, -1));
            Assert.EndsWith("Difficulty" + name + " (image)", Commands.Run("show"));
        }
    }

    [Fact]
    public void DifficultySurvivesARestart()
    {
        // Both child processes run in the same new temporary folder, so the prefs file the first
        // run leaves is read by the second; one click takes the default Medium to Hard.
        string folder = Directory.CreateTempSubdirectory().FullName;

        StartProgram(folder, "click StartMenu DifficultyClicked");
        string screen = StartProgram(folder, "show");

        Assert.Contains("DifficultyHard (image)", screen);
        Assert.DoesNotContain("DifficultyMedium", screen);
    }

    static string StartProgram(string folder, string input)
    {
        // Runs the built program with dotnet in the given folder, feeds it one command line and
        // returns everything it prints.
        var start = new ProcessStartInfo("dotnet", typeof(Commands).Assembly.Location)
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        using Process process = Process.Start(start);
        process.StandardInput.WriteLine(input);
        // Input is closed so the child gets end of input after the one command, and output is read
        // to its end before waiting, so a full output pipe cannot block the child.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    [Fact]
    public void OptionsOpensAndBackReturns()
    {
        Commands.Run("click StartMenu OptionsClicked");

        Assert.NotNull(GameObject.Find("OptionsMenu"));
        Assert.Null(GameObject.Find("StartMenu"));

        Commands.Run("click OptionsMenu BackClicked");

        Assert.NotNull(GameObject.Find("StartMenu"));
        Assert.Null(GameObject.Find("OptionsMenu"));
    }

    [Fact]
    public void PlayCountsTheGameAndShowsTheTutorialFirst()
    {
        Commands.Run("click StartMenu PlayClicked");

        // Play raises the games played count from 0 to 1 and shows the tutorial's Continue button
        // before the player exists.
        Assert.Equal(1, PlayerPrefs.GetInt(Defs.keyGamesPlayed, 0));
        Assert.Contains("ContinueButton: Continue", Commands.Run("show"));

        Commands.Run("click MenuTutorial ContinueClicked");

        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void PlayWithoutTheTutorialLoadsTheGameAtOnce()
    {
        // With the tutorial flag off, Play creates the player without a Continue click.
        GameEngineStorage.Instance.plist.setBool(Defs.keyNeedTutorial, false);

        Commands.Run("click StartMenu PlayClicked");

        Assert.NotNull(GameObject.Find("Player"));
    }
}
