/*
 * Handles ads, sharing, the store link, sound switching, the rate prompt and the coin and star
 * counters. Awake applies the sound setting and shows the language popup on a first run. It shows
 * the rate menu after at least five games, unless the app is rated or rating was postponed since
 * the last pause or quit. Rewarded ads report back to one of two EndGameMenus, chosen by the flag
 * given to ShowRewardedAd. Skippable ads are spaced by PlayerPrefs counters and shown by a
 * coroutine that waits until an ad is ready.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Plugins : MonoBehaviour
{
    [SerializeField] private string url;
    [SerializeField] private EndGameMenu endGameMenu;
    [SerializeField] private EndGameMenu endGameMenuGeneral;

    [SerializeField] private AudioSource[] sounds;
    [SerializeField] private GameObject RateMenu;

    [SerializeField] private Text coinsText;
    [SerializeField] private Text starsText;
    [SerializeField] private LocalizationManager LocalizationManager;
    [SerializeField] private int shareTextIndex;

    [SerializeField] private GameObject languagePopup;

    private bool laterRate;
    private bool stars;
    /// <summary>
    /// True while ShowSkipableAd is waiting, so that CheckSkipableAd starts no second coroutine.
    /// </summary>
    private bool skipableAdPending;

    private CategoriesMenu[] categories;

    private void Awake()
    {
        CheckSounds();

        if(PlayerPrefs.GetInt("FirstTime", 0) == 0)
        {
            languagePopup.SetActive(true);
        }

        if (PlayerPrefs.GetInt("AppRated", 0) == 0 && PlayerPrefs.GetInt("RateLater", 0) != 1 && PlayerPrefs.GetInt("GamesPlayed", 0) >= 5)
        {
            this.RateMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Needs at least 3 GamesPlayed and 3 crosswords started since the last ad. For example,
    /// TotalGames 3 shows an ad and goes back to 0; an ad still waiting to show is not asked again.
    /// </summary>
    public void CheckSkipableAd()
    {
        int games = PlayerPrefs.GetInt("GamesPlayed", 0);

        if (games >= 3)
        {
            int totalGames = PlayerPrefs.GetInt("TotalGames", 0);
            if (totalGames >= 3)
            {
                if (!skipableAdPending)
                {
                    StartCoroutine(ShowSkipableAd());
                }
                // The counter is reset even when an ad is already waiting.
                PlayerPrefs.SetInt("TotalGames", 0);
            }
        }
    }

    private void Start()
    {
        Screen.fullScreen = false;

        UpdateCoinsText();
        UpdateStarsText();
    }

    private void OnApplicationPause()
    {
        // RateLater lasts only until the app is paused or closed, after which Awake can show the
        // rate menu again.
        PlayerPrefs.SetInt("RateLater", 0);
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("RateLater", 0);
    }

    public void UpdateCoinsText()
    {
        coinsText.text = PlayerPrefs.GetInt("Coins", 0) + string.Empty;
    }

    private void UpdateStarsText()
    {
        // The star total is the sum of CheckStars over the category menus of the active set.
        categories = LocalizationManager.GetCategories();

        int count = 0;

        for (int i = 0; i < categories.Length; i++)
        {
            count += categories[i].CheckStars();
        }

        starsText.text = count + string.Empty;
    }

    public void GenerateNotification()
    {
        NativeShare nativeShare = new NativeShare();
        nativeShare.SetSubject("Sopa de Letras");
        nativeShare.SetTitle("Sopa de letras");
        // The shared text is the localized string at shareTextIndex followed by the url.
        nativeShare.SetText(LocalizationManager.GetWord(shareTextIndex) + " " + url);
        nativeShare.Share();
    }

    public void OpenLinkToAppStore()
    {
        Application.OpenURL(url);
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    public void ShowRewardedAd(bool stars)
    {
        // Stored so that HandleShowResult, which the ad calls back later, knows which end menu to
        // reward.
        this.stars = stars;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            if (stars)
            {
                endGameMenu.NoAds();
            }
            else
            {
                endGameMenuGeneral.NoAds();
            }
        }
    }

    /// <summary>
    /// Finished grants coins and Failed reports no ads to the chosen menu. Skipped matches no case,
    /// so neither is called.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (stars)
                {
                    endGameMenu.AddCoins();
                }
                else
                {
                    endGameMenuGeneral.AddCoins();
                }

                break;

            case ShowResult.Failed:
                if (stars)
                {
                    endGameMenu.NoAds();
                }
                else
                {
                    endGameMenuGeneral.NoAds();
                }
                break;
        }
    }

    public void CheckSounds()
    {
        // A Sound value of 1 disables every AudioSource and any other value enables them all,
        // matching OptionsMenu's icon.
        if(PlayerPrefs.GetInt("Sound", 0) == 1)
        {
            for (int i = 0; i < sounds.Length; i++)
            {
                sounds[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < sounds.Length; i++)
            {
                sounds[i].enabled = true;
            }
        }
    }

    public void RateLater()
    {
        laterRate = false;
        PlayerPrefs.SetInt("RateLater", 1);
    }

    private IEnumerator ShowSkipableAd()
    {
        skipableAdPending = true;
        // Polls every 0.25 seconds until the video placement is ready, then clears the pending
        // flag and shows the ad.
        while (!Advertisement.IsReady("video"))
        {
            yield return new WaitForSeconds(.25f);
        }

        skipableAdPending = false;
        Advertisement.Show("video");
    }
}
