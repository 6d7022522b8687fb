/*
 * Star rating dialog. Rate lights the first rate stars white, turns the rest black and remembers
 * the value. FinalRate opens the store link only for a rating above 3, then sets AppRated so
 * Plugins.Awake stops showing the dialog. RateLater postpones the dialog through Plugins.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateMenu : MonoBehaviour
{
    [SerializeField] private Image[] stars;
    [SerializeField] private Plugins plugins;

    private int lastRate;

    public void Rate(int rate)
    {
        CleanStars();

        for (int i = 0; i < rate; i++)
        {
            stars[i].color = Color.white;
        }

        lastRate = rate;
    }

    private void CleanStars()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].color = Color.black;
        }
    }

    public void FinalRate()
    {
        // For example, four or five stars open the store link, while three or fewer only close the
        // dialog.
        if (lastRate > 3)
        {
            plugins.OpenLinkToAppStore();
        }

        PlayerPrefs.SetInt("AppRated", 1);
        gameObject.SetActive(false);
    }

    public void RateLater()
    {
        plugins.RateLater();
        gameObject.SetActive(false);
    }
}
