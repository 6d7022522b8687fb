/*
 * Shows one localized string, looked up by its item index, and reloads it whenever
 * LocalizationManager raises its language change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationItem : MonoBehaviour
{
    [SerializeField] private int item;
    [SerializeField] private LocalizationManager localizationManager;
    [SerializeField] private Text text;

    private void OnEnable()
    {
        // The handler is only attached while the label is enabled, so any change made while it was
        // disabled is picked up by this read.
        LocalizationManager.onChangeLanguage += ReloadText;
        text.text = localizationManager.GetWord(item);
    }

    private void OnDisable()
    {
        LocalizationManager.onChangeLanguage -= ReloadText;
    }

    private void ReloadText()
    {
        text.text = localizationManager.GetWord(item);
    }
}
