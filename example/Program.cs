using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads the scene, turns each typed command into the call that the scene's
/// button or event trigger makes, runs the frames and prints what the screen shows.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.1f;
    private const int FramesPerCommand = 3;

    public static void Main(string[] args)
    {
        Console.WriteLine(Start(args.Contains("canarias")));

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Run(line));
        }

        Engine.Send("OnApplicationQuit");
    }

    /// <summary>Registers the scene's builder and loads the scene, as the player does at start.</summary>
    public static string Start(bool canarias)
    {
        Engine.sceneBuilder = () => Scene.current = new Scene(canarias);
        SceneManager.LoadScene(0);
        Frames(FramesPerCommand);
        return Show();
    }

    /// <summary>Taps what the command names, runs the frames and returns what the screen shows.</summary>
    public static string Run(string command)
    {
        if (!Tap(Scene.current, command.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
        {
            return "nothing on the screen answers to '" + command.Trim() + "'";
        }

        if (Scene.current.loading.activeSelf)
        {
            Console.WriteLine(Show());
        }

        Frames(FramesPerCommand);
        return Show();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    private static bool Tap(Scene scene, string[] words)
    {
        int[] numbers = words.Skip(1).Select(w => int.TryParse(w, out int n) ? n : -1).ToArray();
        int number = numbers.Length == 1 ? numbers[0] : -1;
        bool inGame = scene.game.activeSelf;
        bool rating = scene.rate.gameObject.activeSelf;
        EndGameMenu end = scene.levelEnd.gameObject.activeSelf ? scene.levelEnd : scene.generalEnd.gameObject.activeSelf ? scene.generalEnd : null;
        CategoriesMenu[] levels = scene.localization.GetCategories();
        Letter[,] cells = scene.ActiveCells();

        switch (words.FirstOrDefault())
        {
            case "lang" when scene.popup.activeSelf && words.Length == 2 && scene.languages.Contains(words[1]):
                scene.localization.SwitchMode(words[1]);
                return true;
            case "level" when !inGame && number >= 1 && number <= levels.Length:
                levels[number - 1].CallCrossword();
                return true;
            case "size" when !inGame && number >= 0 && number <= 2:
                scene.general.SizeButtonPressed(number);
                return true;
            case "mode" when !inGame && number >= 0 && number <= 2:
                scene.general.ModeButtonPressed(number);
                return true;
            case "play" when !inGame && words.Length == 1:
                scene.general.CallCrossword();
                return true;
            case "drag" when inGame && end == null && cells != null && numbers.Length == 4 && numbers.All(n => n >= 0 && n < cells.GetLength(0)):
                scene.gameManager.LetterDown(cells[numbers[0], numbers[1]]);
                scene.gameManager.LetterEnter(cells[numbers[2], numbers[3]]);
                scene.gameManager.LetterUp();
                return true;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0:
                Frames((int)Math.Round(seconds / FrameTime));
                return true;
            case "retry" when inGame && cells != null:
                end?.gameObject.SetActive(false);
                scene.generator.ResetGame();
                return true;
            case "menu" when inGame:
                scene.gameManager.ReturnToMenu();
                return true;
            case "back" when words.Length == 1:
                Engine.Press(KeyCode.Escape);
                return true;
            case "sound" when !inGame:
                scene.options.ChangeSound();
                return true;
            case "star" when rating && number >= 1 && number <= 5:
                scene.rate.Rate(number);
                return true;
            case "rate" when rating:
                scene.rate.FinalRate();
                return true;
            case "later" when rating:
                scene.rate.RateLater();
                return true;
            case "share" when end != null:
                scene.plugins.GenerateNotification();
                return true;
            case "video" when end != null:
                scene.plugins.ShowAd();
                return true;
            case "bonus" when end != null:
                scene.plugins.ShowRewardedAd(end == scene.levelEnd);
                return true;
        }

        return false;
    }

    /// <summary>
    /// The open windows, then every shown text and image in them, then the grid in play. The game
    /// screen covers the menus.
    /// </summary>
    public static string Show()
    {
        Scene scene = Scene.current;
        int bottom = scene.game.activeSelf ? scene.windows.IndexOf(scene.game) : 0;
        List<GameObject> open = scene.windows.Skip(bottom).Where(w => w.activeSelf).ToList();
        StringBuilder screen = new StringBuilder("[" + string.Join(", ", open.Select(w => w.name)) + "]\n");

        foreach (Behaviour part in Engine.Shown<Behaviour>().Where(p => open.Contains(Root(p.gameObject))))
        {
            if (part is Text text && text.text.Length > 0 && part.GetComponent<Letter>() == null)
            {
                screen.AppendLine("  " + part.gameObject.name + ": " + text.text + (scene.labels.Contains(text) ? " " + text.color : string.Empty));
            }
            else if (part is Image image)
            {
                screen.AppendLine("  " + part.gameObject.name + ": " + (image.sprite != null ? image.sprite.name : image.color.ToString()));
            }
        }

        Letter[,] cells = scene.ActiveCells();
        if (cells != null && open.Contains(scene.game))
        {
            IEnumerable<int> range = Enumerable.Range(0, cells.GetLength(0));
            screen.AppendLine("      " + string.Join(" ", range.Select(x => x % 10)));
            foreach (int y in range)
            {
                screen.AppendLine($"  {y,3} " + string.Join(" ", range.Select(x => cells[x, y].GetComponent<Text>().text)));
            }
        }

        return screen.ToString();
    }

    private static GameObject Root(GameObject gameObject)
    {
        return gameObject.transform.parent == null ? gameObject : Root(gameObject.transform.parent.gameObject);
    }
}
