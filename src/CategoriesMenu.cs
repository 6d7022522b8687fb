using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level of the levels menu: its category name and the stars saved for it.
/// </summary>
public class CategoriesMenu : Menu
{
    [SerializeField] private Text categoryName;
    [SerializeField] private Image[] stars;

    private void OnEnable()
    {
        LocalizationManager.onChangeLanguage += ReloadName;
        ReloadName();
    }

    private void OnDisable()
    {
        LocalizationManager.onChangeLanguage -= ReloadName;
    }

    private void ReloadName()
    {
        categoryName.text = GetCategoryName();
    }

    /// <summary>
    /// The stars that GameManager saved under this level's id, 0 when none.
    /// </summary>
    public int CheckStars()
    {
        int count = PlayerPrefs.GetInt(GetId(), 0);
        GameManager.ShowStars(stars, count);
        return count;
    }
}
