/*
 * Lets the player pick a crossword size and a difficulty mode, saves each choice in PlayerPrefs
 * and marks it by enabling one highlight Image per group. Awake restores both choices, and each
 * button press saves the new index and then calls the same Check method, so the saved value and
 * the highlight stay in step. The size index becomes the inherited mode, and the mode index sets
 * the inherited diagonal and inverse flags, so a later CallCrossword from Menu starts a game with
 * these settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralModeMenu : Menu
{
    [SerializeField] private Button easySizeBtn;
    [SerializeField] private Button normalSizeBtn;
    [SerializeField] private Button hardSizeBtn;
    [SerializeField] private Button easyModeBtn;
    [SerializeField] private Button normalModeBtn;
    [SerializeField] private Button hardModeBtn;
    [SerializeField] private Color defaultColor;
    [SerializeField] private Color selectedColor;

    [SerializeField] private Image selectedEasySize;
    [SerializeField] private Image selectedNormalSize;
    [SerializeField] private Image selectedHardSize;

    [SerializeField] private Image selectedEasyMode;
    [SerializeField] private Image selectedNormalMode;
    [SerializeField] private Image selectedHardMode;

    /// <summary>
    /// The highlight now shown in each group. The Check methods hide it before enabling the new
    /// one, so at most one highlight per group is on.
    /// </summary>
    private Image lastSizeButton;
    private Image lastModeButton;

    private void Awake()
    {
        // Seeded with the easy highlights so that the first Check call has something to disable. A
        // missing PlayerPrefs key reads as 0, which selects the easy entries.
        lastSizeButton = selectedEasySize;
        lastModeButton = selectedEasyMode;

        int size = PlayerPrefs.GetInt("CrosswordSize");
        int mode = PlayerPrefs.GetInt("Mode");

        CheckSelectedSizeButton(size);
        CheckSelectedModeButton(mode);
    }

    public void SizeButtonPressed(int index)
    {
        PlayerPrefs.SetInt("CrosswordSize", index);
        CheckSelectedSizeButton(index);
    }

    public void ModeButtonPressed(int index)
    {
        PlayerPrefs.SetInt("Mode", index);
        CheckSelectedModeButton(index);
    }

    private void CheckSelectedSizeButton(int index)
    {
        lastSizeButton.enabled = false;
        switch (index)
        {
            case 0:
                selectedEasySize.enabled = true;
                lastSizeButton = selectedEasySize;
                break;
            case 1:
                selectedNormalSize.enabled = true;
                lastSizeButton = selectedNormalSize;
                break;
            case 2:
                selectedHardSize.enabled = true;
                lastSizeButton = selectedHardSize;
                break;
        }

        // The size index, not a separate value, is what Menu passes to Generator as mode, and it
        // picks the easy, normal or hard grid. An index outside 0 to 2 hides the old highlight,
        // enables none, and is still stored as the mode.
        SetMode(index);
    }

    private void CheckSelectedModeButton(int index)
    {
        lastModeButton.enabled = false;
        // Mode 0 clears both flags, 1 sets diagonal only, and 2 sets both diagonal and inverse.
        // Any other index leaves the flags as they were.
        switch (index)
        {
            case 0:
                selectedEasyMode.enabled = true;
                lastModeButton = selectedEasyMode;
                SetDiagonal(false);
                SetInverse(false);
                break;
            case 1:
                selectedNormalMode.enabled = true;
                lastModeButton = selectedNormalMode;
                SetDiagonal(true);
                SetInverse(false);
                break;
            case 2:
                selectedHardMode.enabled = true;
                lastModeButton = selectedHardMode;
                SetDiagonal(true);
                SetInverse(true);
                break;
        }
    }
}
