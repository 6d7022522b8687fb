using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game screen: loading, the stars by time, the selection of words on the grid and the end of
/// a game.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField] private Generator generator;
    [SerializeField] private GameObject loading;
    [SerializeField] private Image[] stars;

    // One selection line per grid size. The line starts at its own position and ends at its end.
    [SerializeField] private Transform[] lines;
    [SerializeField] private Transform[] lineEnds;
    [SerializeField] private Color[] colors;

    [SerializeField] private Text wordsFindedText;
    [SerializeField] private AudioSource foundSound;
    [SerializeField] private int coins;
    [SerializeField] private EndGameMenu endGameMenu;
    [SerializeField] private EndGameMenu endGameMenuGeneral;

    private bool levelGame;
    private bool counting;
    private float time;
    private int timeTo3Stars;
    private int timeTo2Stars;
    private int timeTo1Star;

    private int actualLine;
    private int colorIndex;
    private int startX;
    private int startY;
    private int endX;
    private int endY;

    private void Update()
    {
        if (counting)
        {
            time += Time.deltaTime;
            ShowStars(stars, GetStars());
        }
    }

    /// <summary>
    /// Shows the first count images of stars and hides the rest.
    /// </summary>
    public static void ShowStars(Image[] stars, int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = i < count;
        }
    }

    private int GetStars()
    {
        if (time <= timeTo3Stars)
        {
            return 3;
        }

        if (time <= timeTo2Stars)
        {
            return 2;
        }

        return time <= timeTo1Star ? 1 : 0;
    }

    public void ShowLoading()
    {
        loading.SetActive(true);
    }

    public void HideObjects()
    {
        loading.SetActive(false);
    }

    /// <summary>
    /// A level game: the stars fall as the time passes each limit, in seconds.
    /// </summary>
    public void SetStarsTime(int timeTo3Stars, int timeTo2Stars, int timeTo1Star)
    {
        this.timeTo3Stars = timeTo3Stars;
        this.timeTo2Stars = timeTo2Stars;
        this.timeTo1Star = timeTo1Star;

        levelGame = true;
        counting = true;
        time = 0;
        ShowStars(stars, 3);

        // OptionsMenu reopens the levels menu when the player comes back.
        PlayerPrefs.SetInt("PlayingLevels", 1);
    }

    public void HideStars()
    {
        levelGame = false;
        counting = false;
        ShowStars(stars, 0);
    }

    public void SetActualLine(int mode)
    {
        actualLine = mode;
    }

    public void LetterDown(Letter letter)
    {
        startX = endX = letter.GetXPos();
        startY = endY = letter.GetYPos();

        lines[actualLine].position = generator.GetCrosswordLetterTransformPosition(startX, startY);
        lineEnds[actualLine].position = lines[actualLine].position;
        lines[actualLine].gameObject.SetActive(true);
    }

    /// <summary>
    /// Entering a letter without a press, as a pointer hovering does, moves nothing.
    /// </summary>
    public void LetterEnter(Letter letter)
    {
        if (lines[actualLine].gameObject.activeSelf)
        {
            endX = letter.GetXPos();
            endY = letter.GetYPos();
            lineEnds[actualLine].position = letter.GetTransform().position;
        }
    }

    public void LetterUp()
    {
        lines[actualLine].gameObject.SetActive(false);

        if (generator.CheckWord(startX, endX, startY, endY, colors[colorIndex % colors.Length]))
        {
            colorIndex++;
        }
    }

    public void UpdateWordsFindedText(int wordsFinded, int total, bool wordFound)
    {
        wordsFindedText.text = wordsFinded + "/" + total;

        if (wordFound)
        {
            foundSound.Play();
        }
    }

    /// <summary>
    /// Adds the coins won and the game played, saves a level's stars when better than before and
    /// opens the end menu.
    /// </summary>
    public void EndGame(float multiplier, string id)
    {
        counting = false;

        int coinsWon = (int)(coins * multiplier);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + coinsWon);
        PlayerPrefs.SetInt("GamesPlayed", PlayerPrefs.GetInt("GamesPlayed", 0) + 1);

        if (levelGame)
        {
            int starsWon = GetStars();
            if (starsWon > PlayerPrefs.GetInt(id, 0))
            {
                PlayerPrefs.SetInt(id, starsWon);
            }

            endGameMenu.Open(starsWon, coinsWon);
        }
        else
        {
            endGameMenuGeneral.Open(0, coinsWon);
        }
    }

    /// <summary>
    /// Loads the scene again, so that the menus start clean and read the new figures.
    /// </summary>
    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }
}
