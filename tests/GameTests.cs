/*
 * Drives the game through Program's text commands and checks both the screens it returns and the
 * lines the stubs print to the console. The constructor resets the static state that outlives a
 * test (PlayerPrefs, the ad stub's settings and the console writer) and then starts the game.
 * Helpers read the word list from the scene's labels and find each word in the active grid by
 * trying every pair of start and end cells, so a test can find all words without knowing the
 * random draw. Tests run one at a time because they share this static state and Scene.current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, from cleared PlayerPrefs with a language chosen,
/// and plays it with the example's commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects every stub print: sounds, ads, opened links and shares. It is never cleared during
    /// a test, so any count taken from it is a total since the test began.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // These are static, so without this reset a test would inherit the previous test's coins,
        // ratings and ad settings.
        PlayerPrefs.DeleteAll();
        // Set together with the fresh prefs; the first test clears them all again and then gets
        // the language screen.
        PlayerPrefs.SetInt("FirstTime", 1);
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(output);
        // False starts the plain build; Start(true) gives the Canarias build, as a Language test
        // shows.
        Program.Start(false);
    }

    /// <summary>
    /// Non-empty label texts of the current scene; in a game these are the words to find.
    /// </summary>
    private static List<string> Words => Scene.current.labels.Select(l => l.text).Where(t => t.Length > 0).ToList();

    /// <summary>
    /// Runs the commands in order and returns only the screen after the last one.
    /// </summary>
    private static string Run(params string[] commands) => commands.Select(Program.Run).ToList().Last();

    private static void Has(string text, params string[] parts) => Assert.All(parts, p => Assert.Contains(p, text));

    /// <summary>
    /// Counts entries of the form two spaces, the name, one digit and ": star", e.g. "  Star 2:
    /// star"; a star whose sprite has another name is not counted.
    /// </summary>
    private static int Stars(string screen, string name) => Regex.Matches(screen, "  " + name + " \\d: star").Count;

    /// <summary>Every start and end cell (x1, y1, x2, y2) that reads the word in the grid in play.</summary>
    private static List<int[]> Places(string word)
    {
        // Single makes the helper fail unless exactly one grid object is active.
        Crossword grid = Scene.current.grids.Single(g => g.gameObject.activeSelf);
        int n = grid.GetCrosswordSize();
        // Each i from 0 to n^4-1 is split into base-n digits: with n = 6, i = 7 gives {1, 1, 0,
        // 0}, a drag from (1, 1) to (0, 0). CheckCrossword takes both x values before both y
        // values, hence the argument order.
        return Enumerable.Range(0, n * n * n * n).Select(i => new[] { i % n, i / n % n, i / n / n % n, i / n / n / n })
            .Where(p => grid.CheckCrossword(p[0], p[2], p[1], p[3]) == word).ToList();
    }

    /// <summary>
    /// Uses the first place found; the drag command takes the same x1 y1 x2 y2 order.
    /// </summary>
    private static string Drag(string word) => Run("drag " + string.Join(" ", Places(word)[0]));

    /// <summary>
    /// Words is read once before any drag, so the list stays fixed; the screen after the last word
    /// is returned.
    /// </summary>
    private static string FindAll() => Words.Select(Drag).ToList().Last();

    [Fact]
    public void Language_FirstStartAsksThenEveryTextFollowsTheChoice()
    {
        // Clearing the prefs that the constructor set brings back the first-start language
        // question.
        PlayerPrefs.DeleteAll();
        Assert.StartsWith("[Main menu, Language]", Program.Start(false));

        string screen = Run("lang SPA");

        Assert.StartsWith("[Main menu]", screen);
        Has(screen, "Title: BUSCA PALABRAS", "Play: JUGAR");
        // A new start keeps Spanish, so the choice was saved.
        Assert.StartsWith("[Main menu]\n  Title: BUSCA PALABRAS", Program.Start(false));
    }

    [Fact]
    public void Language_CanariasBuildShowsItsElementsAndPools()
    {
        Has(Program.Start(true), "Banner: CANARY ISLANDS");
        Run("level 1");
        // Every word in play must come from the Canarias pool.
        Assert.Subset(new HashSet<string> { "TENERIFE", "LANZAROTE", "GOMERA", "HIERRO", "PALMA", "TEIDE", "VOLCANO" }, Words.ToHashSet());
        Assert.DoesNotContain("Banner", Program.Start(false));
    }

    [Fact]
    public void Language_UnknownCodeKeepsTheWordsAndNoLanguageShowsError()
    {
        // SwitchMode picks Spanish; an unknown code set afterwards leaves the Spanish texts in
        // place.
        Scene.current.localization.SwitchMode("SPA");
        Scene.current.localization.SetLanguage("XXX");
        Has(Program.Show(), "Title: BUSCA PALABRAS");

        PlayerPrefs.SetString("LANG", "GER");
        // A saved code with no language behind it shows the error title.
        Has(Program.Start(false), "Title: ERROR");
    }

    [Fact]
    public void LevelGame_GridHoldsTheLevelsWordsLongestFirstAmongLetters()
    {
        string screen = Run("level 1");

        Has(output.ToString(), "Loading text: Loading");
        Has(screen, "Found: 0/4");
        // With no time spent, the clock shows all three stars.
        Assert.Equal(3, Stars(screen, "Star"));

        // ELEPHANT is longer than the grid side: a draw of it must be replaced, not left out.
        for (int game = 0; game < 5; game++, Run("retry"))
        {
            // The loop's step runs retry after each check, so five separate draws are tested.
            Assert.Equal(4, Words.Distinct().Count());
            Assert.Subset(new HashSet<string> { "CAT", "DOG", "HORSE", "MOUSE", "LION", "TIGER", "ZEBRA", "EAGLE" }, Words.ToHashSet());
            // OrderByDescending is stable, so words of equal length keep their order; the check
            // only needs the lengths never to grow along the list.
            Assert.Equal(Words.OrderByDescending(w => w.Length), Words);
            // Each word must be readable somewhere in the grid.
            Assert.All(Words, w => Assert.NotEmpty(Places(w)));
            // Every active cell shows exactly one character.
            Assert.All(Scene.current.ActiveCells().Cast<Letter>(), l => Assert.Single(l.GetComponent<UnityEngine.UI.Text>().text));
        }
    }

    [Theory]
    [InlineData(29, 3)]
    [InlineData(31, 2)]
    [InlineData(61, 1)]
    [InlineData(91, 0)]
    public void LevelGame_StarsByTimeAtEachLimit(int seconds, int stars)
    {
        // The wait is one second short of the test's number: for 31 it waits 30 seconds and must
        // already show 2 stars, while for 29 it waits 28 and keeps 3.
        Assert.Equal(stars, Stars(Run("level 1", "wait " + (seconds - 1)), "Star"));
        // Finding every word must keep the count: the end screen shows the stars the clock had.
        Assert.Equal(stars, Stars(FindAll(), "End star"));
    }

    [Fact]
    public void GeneralGame_MarksAndRemembersTheChoiceAndPlaysWithoutStars()
    {
        string screen = Run("size 1", "mode 2");

        Has(screen, "8x8 selected: tick", "diagonal and reversed selected: tick");
        // Only the chosen options carry a tick.
        Assert.DoesNotContain("6x6 selected", screen);
        Assert.DoesNotContain("plain selected", screen);
        // A fresh start keeps both ticks, so the choices were saved.
        Has(Program.Start(false), "8x8 selected: tick", "diagonal and reversed selected: tick");

        // A general game shows no clock stars.
        Assert.Equal(0, Stars(Run("play"), "Star"));
        // GetLength(0) is the grid side: 8 for size 1.
        Assert.Equal(8, Scene.current.ActiveCells().GetLength(0));
        Assert.StartsWith("[Game, General end]", FindAll());
    }

    [Fact]
    public void Directions_PlainModeLiesRightOrDownAndHardModeUsesTheOthers()
    {
        Run("size 2", "play");
        // In plain mode each word needs one place that runs along a single row or column, with x2
        // >= x1 and y2 >= y1.
        Assert.All(Words, w => Assert.Contains(Places(w), p => p[2] >= p[0] && p[3] >= p[1] && (p[0] == p[2] || p[1] == p[3])));

        Run("menu", "mode 2", "play");
        bool reversed = false, diagonal = false;
        // Draws are random, so up to ten games are played until both a reversed word and a
        // diagonal word have turned up.
        for (int game = 0; game < 10 && !(reversed && diagonal); game++, Run("retry"))
        {
            // A word counts as reversed only if every place of it runs toward lower x, or toward
            // lower y within one column; a word that also reads forwards somewhere does not count.
            reversed |= Words.Any(w => Places(w).All(p => p[2] < p[0] || (p[2] == p[0] && p[3] < p[1])));
            // A word counts as diagonal only if none of its places keeps x or y fixed.
            diagonal |= Words.Any(w => Places(w).All(p => p[2] != p[0] && p[3] != p[1]));
        }

        Assert.True(reversed && diagonal);
    }

    [Fact]
    public void FindWord_ColoursItsLabelOnceAndIgnoresCrookedAndWrongDrags()
    {
        Run("level 1");
        string word = Words[0];

        Has(Drag(word), "Found: 1/4", word + " RGBA(1.000, 0.000, 0.000, 1.000)");
        Has(output.ToString(), "sound: Found sound");
        // Finding the same word again leaves the count at 1.
        Has(Drag(word), "Found: 1/4");
        // From (0, 0) to (1, 2) is no straight row, column or diagonal, so nothing is found.
        Has(Run("drag 0 0 1 2"), "Found: 1/4");
        // A drag onto a single cell finds nothing either.
        Has(Run("drag 0 0 0 0"), "Found: 1/4");
        // The second word found gets a different colour, green.
        Has(Drag(Words[1]), Words[1] + " RGBA(0.000, 0.600, 0.000, 1.000)");
    }

    [Fact]
    public void Finish_CountsTheGameAddsCoinsAndSavesBetterStars()
    {
        // colours holds the stars saved for this level; it is set to 1 so that the 2 stars won
        // below must replace it.
        PlayerPrefs.SetInt("colours", 1);
        Run("level 2", "wait 61");

        string screen = FindAll();

        Assert.StartsWith("[Game, Level end]", screen);
        Has(screen, "Coins won: 30");
        Assert.Equal(2, Stars(screen, "End star"));
        Assert.Equal(30, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
        Assert.Equal(2, PlayerPrefs.GetInt("colours"));

        // A much slower replay must not lower the saved 2.
        Run("retry", "wait 200");
        FindAll();
        Assert.Equal(2, PlayerPrefs.GetInt("colours"));
    }

    [Theory]
    [InlineData(0, 0, 10)]
    [InlineData(1, 1, 25)]
    [InlineData(2, 2, 40)]
    public void Finish_CoinsByModeAndDirections(int size, int mode, int coins)
    {
        Run("size " + size, "mode " + mode, "play");
        // Bigger grids with harder directions pay more: 10, 25 and 40.
        Has(FindAll(), "Coins won: " + coins);
    }

    [Fact]
    public void Retry_RestartsTheSameGameWithANewDraw()
    {
        string before = Run("level 1");
        FindAll();

        // Retry goes straight into a new game, without passing through the menu.
        string screen = Run("retry");

        Assert.StartsWith("[Game]", screen);
        Has(screen, "Found: 0/4");
        Assert.DoesNotContain("RGBA(1.000, 0.000", screen);
        // Compares each screen from the first run of six spaces and a 0 onward, where the draw
        // shows; a new random draw could match the old one only by chance.
        Assert.NotEqual(before.Substring(before.IndexOf("      0")), screen.Substring(screen.IndexOf("      0")));
    }

    [Fact]
    public void Menu_AfterALevelReopensTheLevelsWithTheNewTotals()
    {
        Run("level 1");
        FindAll();

        string screen = Run("menu");

        Assert.StartsWith("[Main menu, Levels menu]", screen);
        // The totals include the game just won: 10 coins and 3 stars from level 1.
        Has(screen, "Coins: 10", "Stars: 3", "Level 1: Animals");
        Assert.Equal(3, Stars(screen, "Level 1 star"));
    }

    [Fact]
    public void Back_ClosesTheLevelsMenuForGood()
    {
        Assert.StartsWith("[Main menu, Levels menu]", Run("level 1", "menu"));
        // back closes the levels menu, and a new start no longer reopens it.
        Assert.StartsWith("[Main menu]", Run("back"));
        Assert.StartsWith("[Main menu]", Program.Start(false));
    }

    [Fact]
    public void Sound_SwapsTheIconAndMutesTheFoundSound()
    {
        Has(Run("sound"), "Sound: sound off");
        Run("level 1");
        Drag(Words[0]);
        // While muted, the found sound prints nothing, so no "sound:" line appears at all.
        Assert.DoesNotContain("sound:", output.ToString());

        Has(Run("menu", "sound"), "Sound: sound on");
        Run("level 1");
        Drag(Words[0]);
        Has(output.ToString(), "sound: Found sound");
    }

    [Theory]
    [InlineData(4, 0, 0, false)]
    [InlineData(5, 0, 0, true)]
    [InlineData(5, 1, 0, false)]
    [InlineData(5, 0, 1, false)]
    public void Rate_AsksAfterFiveGamesUnlessRatedOrPutOff(int games, int rated, int later, bool asks)
    {
        PlayerPrefs.SetInt("GamesPlayed", games);
        PlayerPrefs.SetInt("AppRated", rated);
        PlayerPrefs.SetInt("RateLater", later);
        // Only five games played with neither a rating nor a put-off brings up the request.
        Assert.Equal(asks, Program.Start(false).Contains("Rate"));
    }

    [Fact]
    public void Rate_StarsLightUpAndOnlyAHighRateOpensTheStore()
    {
        PlayerPrefs.SetInt("GamesPlayed", 5);
        Program.Start(false);

        string screen = Run("star 4");

        // Lit stars have a red value of 1 and unlit ones 0, so star 4 lights stars 1 to 4.
        Assert.Equal(4, Regex.Matches(screen, "Rate star \\d: RGBA\\(1").Count);
        Has(screen, "Rate star 5: RGBA(0");
        // With four stars, rate opens the store link and closes the request.
        Assert.DoesNotContain("Rate", Run("rate"));
        Has(output.ToString(), "open: https://store.example/word-search");
        // Once rated, a new start does not ask again.
        Assert.DoesNotContain("Rate", Program.Start(false));

        // AppRated is cleared to get the question back; a rating of 3 must not open the store, so
        // the output still holds one open line.
        PlayerPrefs.SetInt("AppRated", 0);
        Program.Start(false);
        Run("star 3", "rate");
        Assert.Single(Regex.Matches(output.ToString(), "open:"));
    }

    [Fact]
    public void Rate_LaterLastsUntilTheGameQuits()
    {
        PlayerPrefs.SetInt("GamesPlayed", 5);
        Program.Start(false);
        Run("later");
        Assert.DoesNotContain("Rate", Program.Start(false));

        // Quitting clears the put-off, so the next start asks again.
        Engine.Send("OnApplicationQuit");
        Has(Program.Start(false), "Rate");
    }

    [Fact]
    public void Share_SharesTheLanguagesTextWithTheLink()
    {
        PlayerPrefs.SetString("LANG", "SPA");
        Program.Start(false);
        Run("level 1");
        FindAll();

        Run("share");

        Has(output.ToString(), "¡Encuentra las palabras conmigo! https://store.example/word-search");
    }

    [Fact]
    public void Ads_EveryThirdGameShowsTheVideoOnceThreeAreFinished()
    {
        // Expected totals of ad lines after each round in the never-cleared output; the first
        // three rounds set GamesPlayed to 2 and the rest to 3.
        int[] ads = { 0, 0, 0, 1, 1, 1, 2 };
        for (int game = 0; game < ads.Length; game++)
        {
            PlayerPrefs.SetInt("GamesPlayed", game < 3 ? 2 : 3);
            Run("play", "menu");
            // With three games played, the video shows on round 4 and again on round 7.
            Assert.Equal(ads[game], Regex.Matches(output.ToString(), "ad: video").Count);
        }
    }

    [Fact]
    public void Ads_RewardedVideoDoublesTheCoinsOrSaysThereIsNone()
    {
        Run("level 1");
        FindAll();
        // A finished video doubles the 10 coins won to 20 and saves them.
        Has(Run("bonus"), "Coins won: 20");
        Assert.Equal(20, PlayerPrefs.GetInt("Coins"));

        Advertisement.result = ShowResult.Failed;
        Has(Run("bonus"), "No video text: NO VIDEO AVAILABLE");
        Run("retry");
        FindAll();
        Advertisement.ready = false;
        Has(Run("bonus"), "No video text: NO VIDEO AVAILABLE");
        // 10 from the first game, 10 from its bonus and 10 from the second game: a failed or
        // unready video adds nothing.
        Assert.Equal(30, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void Loading_CyclesItsStatesWhileItStays()
    {
        Run("level 1");
        // Opens the loading screen directly, without a level change.
        Scene.current.gameManager.ShowLoading();

        // Each 0.3-second frame moves the text on one state; the newline in the check rules out
        // any extra dots.
        Engine.Frame(0.3f);
        Has(Program.Show(), "Loading text: Loading.\n");
        Engine.Frame(0.3f);
        Has(Program.Show(), "Loading text: Loading..\n");
    }
}
