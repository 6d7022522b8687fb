/*
 * Builds and runs one word-search round. It picks words from a WordPool, hands them to one of
 * three Crossword grids, lists them in the words labels and checks the player's selections against
 * them. StartGame stores its arguments so ResetGame can replay the same setup. It then shows
 * loading, sets the score multiplier and the star display, and starts a coroutine that activates
 * the grid for the mode and calls Generate. CheckWord compares the string read from the grid with
 * the placed words and ends the game through GameManager once every word is found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Generator : MonoBehaviour
{
    [SerializeField] private Crossword easyMode;
    [SerializeField] private Crossword normalMode;
    [SerializeField] private Crossword hardMode;

    [SerializeField] private Text[] words;

    [SerializeField] private LanguageLetters letters;
    [SerializeField] private GameManager gameManager;

    /// <summary>
    /// Words already found this round. It stops the same word from being counted twice.
    /// </summary>
    private List<string> findedWords = new List<string>();
    private List<string> currentWordPool;

    private Crossword targetCrossword;

    private int wordsFinded = 0;
    private float multiplier;

    private string crossWordId;

    private bool load;

    //Game Configuration
    private int mode;
    private WordPool wordPool;
    private bool generalMode;
    private bool diagonal;
    private bool inverse;
    private int timeTo3Stars;
    private int timeTo2Stars;
    private int timeTo1Star;
    private string id;

    public void StartGame(int mode, WordPool wordPool, bool generalMode, bool diagonal, bool inverse, int timeTo3Stars, int timeTo2Stars, int timeTo1Star, string id)
    {
        // Saved first so that ResetGame can call StartGame again with the same settings.
        SetDataToReset(mode, wordPool, generalMode, diagonal, inverse, timeTo3Stars, timeTo2Stars, timeTo1Star, id);

        crossWordId = id;
        gameManager.ShowLoading();

        CalculateMultiplier(mode, diagonal, inverse);

        if (generalMode)
        {
            gameManager.HideStars();
        }
        else
        {
            gameManager.SetStarsTime(timeTo3Stars, timeTo2Stars, timeTo1Star);
        }

        // The grid is chosen and filled inside the coroutine, so targetCrossword and
        // currentWordPool are only set once it has run.
        StartCoroutine(StartGameBackground(mode, wordPool, diagonal, inverse));
    }

    public void ResetGame()
    {
        // Clears the labels, the counters and the grid before regenerating. This relies on
        // targetCrossword from an earlier StartGame.
        ResetWords();
        wordsFinded = 0;
        findedWords.Clear();
        targetCrossword.CleanCrossword();
        StartGame(mode, wordPool, generalMode, diagonal, inverse, timeTo3Stars, timeTo2Stars, timeTo1Star, id);
    }

    public Vector3 GetCrosswordLetterTransformPosition(int xIndex, int yIndex)
    {
        return targetCrossword.GetLetterTransformPosition(xIndex, yIndex);
    }

    private void ResetWords()
    {
        for (int i = 0; i < words.Length; i++)
        {
            words[i].color = Color.black;
            words[i].text = string.Empty;
        }
    }

    private void SetDataToReset(int mode, WordPool wordPool, bool generalMode, bool diagonal, bool inverse, int timeTo3Stars, int timeTo2Stars, int timeTo1Star, string id)
    {
        this.mode = mode;
        this.wordPool = wordPool;
        this.generalMode = generalMode;
        this.diagonal = diagonal;
        this.inverse = inverse;
        this.timeTo3Stars = timeTo3Stars;
        this.timeTo2Stars = timeTo2Stars;
        this.timeTo1Star = timeTo1Star;
        this.id = id;
    }

    /// <summary>
    /// Takes a base value by mode and adds 0.5 each for diagonal and inverse. For example, mode 2
    /// with both flags gives 3 + 0.5 + 0.5 = 4. A mode outside 0 to 2 keeps the previous base
    /// before the additions.
    /// </summary>
    private void CalculateMultiplier(int mode, bool diagonal, bool inverse)
    {
        switch(mode)
        {
            case 0:
                multiplier = 1f;
                break;
            case 1:
                multiplier = 2f;
                break;
            case 2:
                multiplier = 3f;
                break;
        }

        if (diagonal)
        {
            multiplier += 0.5f;
        }

        if (inverse)
        {
            multiplier += 0.5f;
        }
    }

    private IEnumerator StartGameBackground(int mode, WordPool wordPool, bool diagonal, bool inverse)
    {
        // Only the first game since this component was created waits 0.1 seconds, which leaves
        // time for the loading screen shown by StartGame. Later games continue at once.
        if (!load)
        {
            load = true;
            yield return new WaitForSeconds(.1f);
        }

        gameManager.SetActualLine(mode);

        // The cases differ only in the grid picked: mode 0, 1 and 2 map to easyMode, normalMode
        // and hardMode. The chosen grid is activated and given the flags before words are placed.
        switch (mode)
        {
            case 0:
                targetCrossword = easyMode;
                targetCrossword.gameObject.SetActive(true);
                targetCrossword.SetDiagonal(diagonal);
                targetCrossword.SetInverse(inverse);
                Generate(wordPool);
                break;
            case 1:
                targetCrossword = normalMode;
                targetCrossword.gameObject.SetActive(true);
                targetCrossword.SetDiagonal(diagonal);
                targetCrossword.SetInverse(inverse);
                Generate(wordPool);
                break;
            case 2:
                targetCrossword = hardMode;
                targetCrossword.gameObject.SetActive(true);
                targetCrossword.SetDiagonal(diagonal);
                targetCrossword.SetInverse(inverse);
                Generate(wordPool);
                break;
        }

        gameManager.HideObjects();
        gameManager.UpdateWordsFindedText(wordsFinded, currentWordPool.Count, false);
    }

    /// <summary>
    /// Copies the pool's words so SelectWords can remove entries from the copy without changing the
    /// WordPool. The grid then places them, and the list it returns replaces the chosen one. That
    /// returned list is what the labels and CheckWord use.
    /// </summary>
    private void Generate(WordPool wordPool)
    {
        currentWordPool = new List<string>();
        List<string> wordPoolList = new List<string>(wordPool.GetWords());

        currentWordPool = SelectWords(currentWordPool, wordPoolList);

        currentWordPool = targetCrossword.FillCrossword(currentWordPool);

        ShowWords();
    }

    private void ShowWords()
    {
        // Label i shows word i, so that CheckWord can color words[i] when currentWordPool[i]
        // matches.
        for (int i = 0; i < currentWordPool.Count; i++)
        {
            words[i].text = currentWordPool[i];
        }
    }

    /// <summary>
    /// Reads the letters between the two grid points as a string and looks for an exact match, and
    /// the first equal entry decides the result. It returns true only for a newly found word, and
    /// false for a repeat or a miss.
    /// </summary>
    public bool CheckWord(int startX, int endX, int startY, int endY, Color color)
    {
        string checkResult = targetCrossword.CheckCrossword(startX, endX, startY, endY);

        for (int i = 0; i < currentWordPool.Count; i++)
        {
            if (checkResult.Equals(currentWordPool[i]))
            {
                if (!findedWords.Contains(checkResult))
                {
                    words[i].color = color;
                    wordsFinded++;

                    gameManager.UpdateWordsFindedText(wordsFinded, currentWordPool.Count, true);
                    findedWords.Add(checkResult);

                    // When the found count equals the number of placed words, the game ends with
                    // this round's multiplier and id.
                    if (wordsFinded == currentWordPool.Count)
                    {
                        gameManager.EndGame(multiplier, crossWordId);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Draws words at random up to the grid's word limit, skipping duplicates and words longer than
    /// the grid size. It then sorts the chosen words longest first.
    /// </summary>
    private List<string> SelectWords(List<string> crosswordPool, List<string> wordPoolList)
    {
        int max = 0;
        // max is the smaller of the pool size and the grid limit. For example, 20 words and a
        // limit of 8 give a max of 8.
        if (wordPoolList.Count < targetCrossword.GetMaxWords())
        {
            max = wordPoolList.Count;
        }
        else
        {
            max = targetCrossword.GetMaxWords();
        }

        for (int i = 0; i < max; i++)
        {
            int index = Random.Range(0, wordPoolList.Count);
            string word = wordPoolList[index];

            // A rejected word does not count, because i is decremented so that another draw is
            // made. Every draw removes its word from the copy, so the loop ends. If the copy runs
            // out, i jumps to max and fewer than max words may be chosen.
            if (word.Length > targetCrossword.GetCrosswordSize())
            {
                i--;
            }
            else if (!crosswordPool.Contains(word))
            {
                crosswordPool.Add(word);
            }
            else
            {
                i--;
            }

            wordPoolList.RemoveAt(index);

            if (wordPoolList.Count == 0)
            {
                i = max;
            }
        }

        // A bubble sort by length, longest first, that stops early after a pass with no swaps.
        // Each pass moves the shortest remaining word to the end. For example, cat, horse, ox
        // becomes horse, cat, ox in the first pass; the second pass makes no swap and returns.
        for (int i = 0; i < max; i++)
        {
            bool changes = false;

            for (int j = 0; j < crosswordPool.Count - (i + 1); j++)
            {
                if (crosswordPool[j].Length < crosswordPool[j + 1].Length)
                {
                    string temp = crosswordPool[j];

                    crosswordPool[j] = crosswordPool[j + 1];
                    crosswordPool[j + 1] = temp;

                    changes = true;
                }
            }

            if (!changes)
            {
                return crosswordPool;
            }
        }

        return crosswordPool;
    }

    /// <summary>
    /// Returns the character array held by the assigned LanguageLetters.
    /// </summary>
    public char[] GetLetters()
    {
        return letters.GetLetters();
    }
}
