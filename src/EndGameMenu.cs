using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the result of a game, and the bonus of the rewarded video.
/// </summary>
public class EndGameMenu : MonoBehaviour
{
    [SerializeField] private Text coinsText;
    [SerializeField] private Image[] stars;
    [SerializeField] private GameObject noAdsMessage;
    [SerializeField] private Plugins plugins;

    private int coins;

    public void Open(int stars, int coins)
    {
        this.coins = coins;
        gameObject.SetActive(true);
        noAdsMessage.SetActive(false);
        coinsText.text = coins + string.Empty;
        GameManager.ShowStars(this.stars, stars);
    }

    /// <summary>
    /// The video doubles the coins won: they are added once more.
    /// </summary>
    public void AddCoins()
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + coins);
        coinsText.text = coins * 2 + string.Empty;
        plugins.UpdateCoinsText();
    }

    public void NoAds()
    {
        noAdsMessage.SetActive(true);
    }
}
