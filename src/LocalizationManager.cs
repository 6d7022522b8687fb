/*
 * Holds the active language's UI strings and level word pools, chosen by a language code stored in
 * PlayerPrefs under LANG. A serialized flag picks between two sets of level pools, UI objects and
 * category menus, while the UI string pools are shared by both. Awake applies the saved code and
 * toggles the matching objects. SwitchMode saves a new code, marks the first run as done and
 * reapplies it. Each change raises the static onChangeLanguage event, so LocalizationItem labels
 * reload through GetWord, and Menu reads level pools through GetLevel.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public delegate void ChangeLanguage();
    /// <summary>
    /// The event is static, so subscribers attach without a reference to the instance. Handlers
    /// stay attached until they remove themselves.
    /// </summary>
    public static event ChangeLanguage onChangeLanguage;

    [SerializeField] private bool canarias;

    [SerializeField] private WordPool engLocalization;
    [SerializeField] private WordPool spaLocalization;
    [SerializeField] private WordPool itaLocalization;
    [SerializeField] private WordPool gerLocalization;
    [SerializeField] private WordPool frLocalization;

    [SerializeField] private WordPool[] engLevels;
    [SerializeField] private WordPool[] spaLevels;
    [SerializeField] private WordPool[] itaLevels;
    [SerializeField] private WordPool[] gerLevels;
    [SerializeField] private WordPool[] frLevels;

    [SerializeField] private WordPool[] engLevelsCanarias;
    [SerializeField] private WordPool[] spaLevelsCanarias;
    [SerializeField] private WordPool[] itaLevelsCanarias;
    [SerializeField] private WordPool[] gerLevelsCanarias;
    [SerializeField] private WordPool[] frLevelsCanarias;

    [SerializeField] private GameObject languagePopup;

    [SerializeField] private GameObject[] canariasElements;
    [SerializeField] private GameObject[] defaultElements;

    [SerializeField] private CategoriesMenu[] categoriesNormal;
    [SerializeField] private CategoriesMenu[] categoriesCanarias;
    private WordPool actualLocalization;
    private WordPool[] actualLevels;

    private void Awake()
    {
        // ENG is used when no language has been saved yet.
        string lang = PlayerPrefs.GetString("LANG", "ENG");

        if (canarias)
        {
            SetLanguageCanarias(lang);
            ActivateObjects(canariasElements, defaultElements);
        }
        else
        {
            // Here objects are enabled before the language is set. Any LocalizationItem on them
            // first reads ERROR from GetWord and is corrected by the event SetLanguage raises. In
            // the other branch they read the already set language when they are enabled.
            ActivateObjects(defaultElements, canariasElements);
            SetLanguage(lang);
        }
    }

    private void ActivateObjects(GameObject[] objectsToActivate, GameObject[] objectsToDeactivate)
    {
        // Deactivation runs first, so an object listed in both arrays ends up active.
        for (int i = 0; i < objectsToDeactivate.Length; i++)
        {
            objectsToDeactivate[i].SetActive(false);
        }

        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            objectsToActivate[i].SetActive(true);
        }
    }

    public void SwitchMode(string lang)
    {
        PlayerPrefs.SetString("LANG", lang);
        // Marks the language choice as made; Plugins.Awake shows the language popup only while
        // this key is 0.
        PlayerPrefs.SetInt("FirstTime", 1);

        if (!canarias)
        {
            SetLanguage(lang);
        }
        else
        {
            SetLanguageCanarias(lang);
        }

        languagePopup.SetActive(false);
    }

    public void SetLanguage(string lang)
    {
        // An unknown code leaves the previous strings and levels in place, but the change event is
        // still raised.
        switch (lang)
        {
            case "ENG":
                actualLocalization = engLocalization;
                actualLevels = engLevels;
                break;
            case "SPA":
                actualLocalization = spaLocalization;
                actualLevels = spaLevels;
                break;
            case "GER":
                actualLocalization = gerLocalization;
                actualLevels = gerLevels;
                break;
            case "ITA":
                actualLocalization = itaLocalization;
                actualLevels = itaLevels;
                break;
            case "FRA":
                actualLocalization = frLocalization;
                actualLevels = frLevels;
                break;
        }

        // The event is raised only when there is a subscriber, because invoking a null event
        // throws.
        if (onChangeLanguage != null)
        {
            onChangeLanguage();
        }
    }

    public void SetLanguageCanarias(string lang)
    {
        switch (lang)
        {
            case "ENG":
                actualLocalization = engLocalization;
                actualLevels = engLevelsCanarias;
                break;
            case "SPA":
                actualLocalization = spaLocalization;
                actualLevels = spaLevelsCanarias;
                break;
            case "GER":
                actualLocalization = gerLocalization;
                actualLevels = gerLevelsCanarias;
                break;
            case "ITA":
                actualLocalization = itaLocalization;
                actualLevels = itaLevelsCanarias;
                break;
            case "FRA":
                actualLocalization = frLocalization;
                actualLevels = frLevelsCanarias;
                break;
        }

        if (onChangeLanguage != null)
        {
            onChangeLanguage();
        }
    }

    public WordPool GetLevel(int index)
    {
        return actualLevels[index];
    }

    /// <summary>
    /// Returns ERROR until a language has been applied.
    /// </summary>
    public string GetWord(int index)
    {
        if (actualLocalization != null)
        {
            return actualLocalization.GetWordByIndex(index);
        }

        return "ERROR";
    }

    public CategoriesMenu[] GetCategories()
    {
        if (canarias)
        {
            return categoriesCanarias;
        }

        return categoriesNormal;
    }
}
