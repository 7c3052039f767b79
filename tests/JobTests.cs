/*
 * Checks the game end to end along the path a player uses. Each test starts with no saved
 * preferences and an empty captured console, calls Program.Start or Run, sends commands, then
 * asserts on scene objects, saved PlayerPrefs and counted output lines. Place fixes the next card
 * by writing CardsControler's private intDonne before clicking a column, which makes totals exact.
 * Parallel runs are turned off because the console, the scene list, the clock and the preferences
 * file are all shared static state.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the jobs of ../shared/JOBS.md through the player's scenes and wiring, one test a job, then
/// the card rules that they rest on. A test may choose the dealt card itself.
/// </summary>
public class JobTests
{
    /// <summary>
    /// This is the hover colour the tests expect; it is not Color.green, which is (0, 1, 0).
    /// </summary>
    private static readonly Color GreenColor = new Color(0, .5f, 0);

    /// <summary>
    /// xUnit creates a fresh class instance for each test, so this buffer holds only that test's
    /// output.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // File.Delete does not throw when the file is absent. Afterwards every PlayerPrefs.GetInt
        // returns 0 until a test saves a value.
        File.Delete("PlayerPrefs.txt");
        System.Console.SetOut(output);
    }

    /// <summary>
    /// Start reloads Menu and clears the object list while saved preferences remain, so a second
    /// Play in one test begins a new run, as in Job12.
    /// </summary>
    private static void Play(params string[] commands)
    {
        Program.Start();
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    /// <summary>
    /// Find returns null for inactive objects, so these helpers throw on a hidden one; for that
    /// reason Job07 checks the hidden tooltip with Find directly.
    /// </summary>
    private static Text Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    private static Image Image(string name)
    {
        return GameObject.Find(name).GetComponent<Image>();
    }

    private static bool Locked(string name)
    {
        return !GameObject.Find(name).GetComponent<Button>().enabled;
    }

    private static FieldInfo Field(string name)
    {
        return typeof(CardsControler).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    private static CardsControler Board()
    {
        return GameObject.Find("GameControler").GetComponent<CardsControler>();
    }

    /// <summary>
    /// Deals the card of that sprite index (index % 13: ace, 2 to 10, jack, queen, king), then
    /// clicks the column's button.
    /// </summary>
    private static void Place(int card, int column)
    {
        // The scored card comes from this value, but ImgDonne keeps the sprite dealt earlier.
        // Job09 shows this when the placed image matches the sprite shown before the Place calls.
        Field("intDonne").SetValue(Board(), card);
        Program.Command("click Button" + column);
    }

    private int Count(string text)
    {
        // Splitting gives one more piece than there are non-overlapping matches; for example, two
        // matches yield three pieces, and the count is 2.
        return output.ToString().Split(text).Length - 1;
    }

    [Fact]
    public void Job00_PlayerStartsAtMenuAndPrintsTheSceneAfterEachCommand()
    {
        // Menu prints after Start, after the hover and after the wait, three times in all; click
        // Nobody prints its error and returns before printing.
        Program.Run(new StringReader("hover BtnPlay\nclick Nobody\nwait 1\n"));
        Assert.Equal(3, Count("== Menu =="));
        Assert.Contains("TextToolTip \"Play\"", output.ToString());
        Assert.Equal(1, Count("no object to point at named Nobody"));
    }

    [Fact]
    public void Job01_MenuShowsVersionSavedHighScoreAndSoundIcon()
    {
        PlayerPrefs.SetInt("HighScore", 3150);
        PlayerPrefs.SetInt("MenuBtnSound", 1);
        Play();
        Assert.Equal("version : 1.0.0", Text("TextAppVersion").text);
        Assert.Equal("HighScore : 3150 pts", Text("TextHighScore").text);
        Assert.Equal("sound off", Image("BtnSound").sprite.name);
    }

    [Fact]
    public void Job02_PlayLoadsTheGame()
    {
        Play("click BtnPlay");
        Assert.Equal("Game", SceneManager.sceneName);
    }

    [Fact]
    public void Job03_ResetSavesZeros()
    {
        PlayerPrefs.SetInt("HighScore", 3150);
        PlayerPrefs.SetInt("Score", 105);
        PlayerPrefs.SetInt("TimeLeft", 30);
        Play("click BtnReset");
        Assert.Equal("HighScore : 0 pts", Text("TextHighScore").text);
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore") + PlayerPrefs.GetInt("Score") + PlayerPrefs.GetInt("TimeLeft"));
    }

    [Fact]
    public void Job04_SoundFlipsSavesAndSetsVolumesAndSceneLoadsMuteWhileOff()
    {
        Play();
        // With no saved sound setting, the music starts at volume 0. Each BtnSound click flips the
        // saved 0 or 1, and the volume follows it.
        Assert.Equal(0, GameObject.Find("Music").GetComponent<AudioSource>().volume);
        Program.Command("click BtnSound");
        Assert.Equal("sound off", Image("BtnSound").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("MenuBtnSound"));
        Assert.Equal(1, GameObject.Find("Music").GetComponent<AudioSource>().volume);
        Program.Command("click BtnSound");
        Assert.Equal("sound on", Image("BtnSound").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("MenuBtnSound"));
        Assert.Equal(0, GameObject.Find("Music").GetComponent<AudioSource>().volume);
        Program.Command("click BtnPlay");
        // With the setting back at 0, placing a card must print no sound line, since PlayOneShot
        // prints only when the volume is above 0.
        Program.Command("click Button0");
        Assert.Equal(0, Count("[sound]"));
    }

    [Fact]
    public void Job05_WebsiteOpensAndTurnsGreenWhileHovered()
    {
        Play("hover TextAppUrl");
        Assert.Equal(GreenColor, Text("TextAppUrl").color);
        Program.Command("leave TextAppUrl");
        Assert.Equal(Color.white, Text("TextAppUrl").color);
        Program.Command("click TextAppUrl");
        Assert.Equal(1, Count("[open url] www.cardstudio.example"));
    }

    [Fact]
    public void Job06_QuitEndsThePlayer()
    {
        // Quit stops Run before the second line is read, so the scene stays Menu.
        Program.Run(new StringReader("click BtnExit\nclick BtnPlay\n"));
        Assert.Equal(1, Count("[quit]"));
        Assert.Equal("Menu", SceneManager.sceneName);
    }

    [Fact]
    public void Job07_TooltipShowsBelowTheHoveredButtonUntilLeft()
    {
        Play("hover BtnExit");
        Assert.Equal(GreenColor, Image("BtnExit").color);
        Assert.Equal("Quit", Text("TextToolTip").text);
        Assert.Equal(Image("BtnExit").transform.position.y - 50, Text("TextToolTip").transform.position.y);
        Program.Command("leave BtnExit");
        Assert.Equal(Color.white, Image("BtnExit").color);
        Assert.Null(GameObject.Find("TextToolTip"));
    }

    [Fact]
    public void Job08_DealsOnlyCardsThatAreNotOnTheBoard()
    {
        Play("click BtnPlay");
        Assert.NotNull(Image("ImgDonne").sprite);
        // Arrays are references, so writing into the returned array fills the real board with
        // cards 0 to 24. Every later deal must then be 25 or more.
        int[,] board = (int[,])Field("arrayCards").GetValue(Board());
        for (int slot = 0; slot < 25; slot++)
        {
            board[slot / 5, slot % 5] = slot;
        }
        for (int deal = 0; deal < 50; deal++)
        {
            // Calling BtnPass directly skips Command's lock check, so it can pass 50 times even
            // though a clicked pass locks after one use.
            Board().BtnPass();
            Assert.True((int)Field("intDonne").GetValue(Board()) >= 25);
        }
    }

    [Fact]
    public void Job09_PlacingShowsTheCardPlaysTheSoundAndScoresTheColumn()
    {
        Play("click BtnSound", "click BtnPlay");
        Sprite shown = Image("ImgDonne").sprite;
        // Index 4 is a 5 and index 11 is a queen worth 10, giving 15.
        Place(4, 2);
        Place(11, 2);
        Assert.Same(shown, Image("ImgCards_2_0").sprite);
        Assert.Equal("15", Text("TextPoint2").text);
        Assert.Equal(2, Count("[sound] place"));
    }

    [Fact]
    public void Job10_TotalLightsItsLevelAndWinsAt105()
    {
        Play("click BtnPlay");
        // Each of the first four columns takes a king and an ace, 10 + 11 = 21, for 84 in all. A
        // king and a 3 bring the total to 97, which lights TextLevel8. A 5 makes 102, which lights
        // TextLevel3, and a 3 makes 105.
        for (int column = 0; column < 4; column++)
        {
            Place(12, column);
            Place(0, column);
        }
        Place(12, 4);
        Place(2, 4);
        Assert.Equal(Color.cyan, Text("TextLevel8").color);
        Place(4, 4);
        Assert.Equal(Color.cyan, Text("TextLevel3").color);
        Assert.Equal(Color.white, Text("TextLevel8").color);
        Place(2, 4);
        Assert.Equal("WinGame", SceneManager.sceneName);
        Assert.Equal(105, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void Job11_PassWorksOnceAGame()
    {
        // Clicking BtnSound first turns sound on, so the pass sound prints. The second pass stops
        // at Command's lock message.
        Play("click BtnSound", "click BtnPlay", "click ButtonPass");
        Assert.True(Locked("ButtonPass"));
        Program.Command("click ButtonPass");
        Assert.Equal(1, Count("[sound] pass"));
        Assert.Equal(1, Count("ButtonPass is locked"));
    }

    [Fact]
    public void Job12_CashInSavesScoreTimeAndOnlyAHigherHighScore()
    {
        // The numbers fit a high score of score times seconds left: 10 × 90 = 900 keeps the saved
        // 1000, while two kings with no wait give 20 × 120 = 2400.
        PlayerPrefs.SetInt("HighScore", 1000);
        Play("click BtnPlay");
        Place(12, 0);
        Program.Command("wait 30");
        Program.Command("click ButtonPoint");
        Assert.Equal("WinGame", SceneManager.sceneName);
        Assert.Equal(10, PlayerPrefs.GetInt("Score"));
        Assert.Equal(90, PlayerPrefs.GetInt("TimeLeft"));
        Assert.Equal(1000, PlayerPrefs.GetInt("HighScore"));
        Play("click BtnPlay");
        Place(12, 0);
        Place(12, 1);
        Program.Command("click ButtonPoint");
        Assert.Equal(2400, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void Job13_CountdownWarnsInTheLast20SecondsAndEndsTheGame()
    {
        // The game lasts 120 seconds, and after 60 the bar is half full. At 00:20 the bar and text
        // are both red; one second later the bar is green and the text black. By GameOver, 21
        // warnings have been counted.
        Play("click BtnSound", "click BtnPlay");
        Assert.Equal("02:00", Text("ProgressBarText").text);
        Program.Command("wait 60");
        Assert.Equal("01:00", Text("ProgressBarText").text);
        Assert.Equal(.5f, Image("ProgressBarColor").fillAmount);
        Assert.Equal(0, Count("[sound] warning"));
        Program.Command("wait 40");
        Assert.Equal("00:20", Text("ProgressBarText").text);
        Assert.Equal(Color.red, Image("ProgressBarColor").color);
        Assert.Equal(Color.red, Text("ProgressBarText").color);
        Program.Command("wait 1");
        Assert.Equal(Color.green, Image("ProgressBarColor").color);
        Assert.Equal(Color.black, Text("ProgressBarText").color);
        Program.Command("wait 19");
        Assert.Equal("GameOver", SceneManager.sceneName);
        Assert.Equal(21, Count("[sound] warning"));
    }

    [Fact]
    public void Job14_WinScreenCountsUpSpinsAndReturnsToTheMenuAfter8Seconds()
    {
        Play("click BtnPlay");
        // A king scores 10, and 90 seconds of waiting leaves 30, so the win screen counts up to
        // 300, adding 10 per 0.1 second frame. After 0.1 + 2.9 + 4.9 = 7.9 seconds the scene is
        // still WinGame; the next 0.1 seconds reach 8.
        Place(12, 0);
        Program.Command("wait 90");
        Program.Command("click ButtonPoint");
        Assert.Equal("Score : 0 pts", Text("TextHighScore").text);
        Program.Command("wait 0.1");
        Assert.Equal("Score : 10 pts", Text("TextHighScore").text);
        Program.Command("wait 2.9");
        Assert.Equal("Score : 300 pts", Text("TextHighScore").text);
        Assert.NotEqual(0, GameObject.Find("Trophy").transform.eulerAngles.z);
        Program.Command("wait 4.9");
        Assert.Equal("WinGame", SceneManager.sceneName);
        Program.Command("wait 0.1");
        Assert.Equal("HighScore : 300 pts", Text("TextHighScore").text);
    }

    [Fact]
    public void Job15_GameOverReturnsToTheMenuAfter5Seconds()
    {
        // Two kings make 20 and a 5 makes 25, which is over 21 and ends the game.
        Play("click BtnPlay");
        Place(12, 0);
        Place(12, 0);
        Place(4, 0);
        Assert.Equal("GameOver", SceneManager.sceneName);
        Program.Command("wait 4.9");
        Assert.Equal("GameOver", SceneManager.sceneName);
        Program.Command("wait 0.1");
        Assert.Equal("Menu", SceneManager.sceneName);
    }

    [Fact]
    public void CardsScoreByRankInEverySuit()
    {
        // Expected points by rank: ace 11, 2 to 10 at face value, and jack, queen and king 10
        // each.
        int[] values = { 11, 2, 3, 4, 5, 6, 7, 8, 9, 10, 10, 10, 10 };
        for (int card = 0; card < 52; card++)
        {
            Play("click BtnPlay");
            Place(card, 0);
            Assert.Equal(values[card % 13].ToString(), Text("TextPoint0").text);
        }
    }

    [Fact]
    public void ColumnLocksOnAHard21OrAFifthCardAndAnAceDropsOnlyWhileOver21()
    {
        Play("click BtnPlay");
        // Two aces make 22, so one drops to 1 for 12. A 9 then gives 21 with an ace still at 11,
        // so the column stays open.
        Place(0, 0);
        Place(0, 0);
        Place(8, 0);
        Assert.Equal("21", Text("TextPoint0").text);
        Assert.False(Locked("Button0"));
        // Ace, 5, 5 is 21 with the ace at 11. A king makes 31, the ace drops to 1, and the hard 21
        // locks the column.
        Place(0, 1);
        Place(4, 1);
        Place(4, 1);
        Place(12, 1);
        Assert.Equal("21", Text("TextPoint1").text);
        Assert.True(Locked("Button1"));
        // Four 2s make 8, and the still-open column takes a fifth card, a 3, for 11, which locks
        // it.
        for (int card = 0; card < 4; card++)
        {
            Place(1, 2);
        }
        Assert.False(Locked("Button2"));
        Place(2, 2);
        Assert.Equal("11", Text("TextPoint2").text);
        Assert.True(Locked("Button2"));
        // 9, ace, 9 is 29 until the ace drops to 1 for 19. A 5 then makes 24 with no ace left to
        // drop, which is GameOver.
        Place(8, 3);
        Place(0, 3);
        Place(8, 3);
        Assert.Equal("19", Text("TextPoint3").text);
        Place(4, 3);
        Assert.Equal("GameOver", SceneManager.sceneName);
    }
}
