/*
 * Base menu that launches a crossword with settings from the Inspector, which subclasses can
 * change through the protected setters. CallCrossword enables the game object and fetches the word
 * pool at wordPoolIndex for the active language. It then starts the Generator, counts the game in
 * TotalGames and lets Plugins decide on an ad. A navigable menu plays its Out animation on Escape
 * and clears PlayingLevels.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    [SerializeField] private int wordPoolIndex;
    [SerializeField] private LocalizationManager localizationManager;
    [SerializeField] private Generator generator;
    [SerializeField] private int mode;
    [SerializeField] private bool generalMode;
    [SerializeField] private bool diagonal;
    [SerializeField] private bool inverse;

    [SerializeField] private Animator anim;

    [SerializeField] private GameObject gameManager;

    [SerializeField] private bool isNavigable;

    [SerializeField] private int timeTo3Stars;
    [SerializeField] private int timeTo2Stars;
    [SerializeField] private int timeTo1Star;
    [SerializeField] private string id;

    [SerializeField] private Plugins plugins;

    public void CallCrossword()
    {
        gameManager.SetActive(true);
        // The pool is looked up at call time, so a language switched after the menu was set up
        // still applies.
        generator.StartGame(mode, localizationManager.GetLevel(wordPoolIndex), generalMode, diagonal, inverse, timeTo3Stars, timeTo2Stars, timeTo1Star, id);
        int games = PlayerPrefs.GetInt("TotalGames", 0);
        games++;
        // TotalGames must be increased before CheckSkipableAd, which reads it and resets it to 0
        // once it reaches 3.
        PlayerPrefs.SetInt("TotalGames", games);

        plugins.CheckSkipableAd();
    }

    private void Update()
    {
        if (isNavigable && Input.GetKeyDown(KeyCode.Escape))
        {
            anim.SetTrigger("Out");
            // Clearing PlayingLevels stops OptionsMenu from reopening the levels menu on its next
            // Start.
            PlayerPrefs.SetInt("PlayingLevels", 0);
        }
    }

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }

    protected void SetMode(int mode)
    {
        this.mode = mode;
    }

    protected void SetDiagonal(bool diagonal)
    {
        this.diagonal = diagonal;
    }

    protected void SetInverse(bool inverse)
    {
        this.inverse = inverse;
    }

    protected string GetId()
    {
        return id;
    }

    protected bool IsNavigable()
    {
        return isNavigable;
    }

    protected string GetCategoryName()
    {
        // The category name is the name of the GameObject that holds the level's WordPool.
        return localizationManager.GetLevel(wordPoolIndex).gameObject.name;
    }
}
