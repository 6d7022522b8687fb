/*
 * Shows the sound toggle and, on Start, reopens the levels menu when PlayingLevels is 1. Sound is
 * stored as an int where 1 means muted and 0 or missing means on. ChangeSound flips the value,
 * updates the icon and has Plugins enable or disable its AudioSources.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    [SerializeField] private Sprite soundOn;
    [SerializeField] private Sprite soundOff;
    [SerializeField] private Image soundImage;

    [SerializeField] private Plugins plugins;
    [SerializeField] private GameObject levelsMenu;

    private void Start()
    {
        CheckSoundButton();

        if(PlayerPrefs.GetInt("PlayingLevels") == 1)
        {
            levelsMenu.SetActive(true);
            // The object is activated before the Open trigger is set, and the Animator must be on
            // levelsMenu itself.
            levelsMenu.GetComponent<Animator>().SetTrigger("Open");
        }
    }

    public void ChangeSound()
    {
        int value = PlayerPrefs.GetInt("Sound", 0);

        if (value == 0)
        {
            value = 1;
        }
        else
        {
            value = 0;
        }

        PlayerPrefs.SetInt("Sound", value);

        CheckSoundButton();
        plugins.CheckSounds();
    }

    private void CheckSoundButton()
    {
        int value = PlayerPrefs.GetInt("Sound", 0);

        if (value == 1)
        {
            soundImage.sprite = soundOff;
        }
        else
        {
            soundImage.sprite = soundOn;
        }
    }
}
