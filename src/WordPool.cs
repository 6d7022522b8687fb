/*
 * Stores an array of strings set in the Inspector or by SetWords. It serves both as a level's word
 * list and as a table of UI strings read by index.
 */
using UnityEngine;

public class WordPool : MonoBehaviour
{
    [SerializeField] private string[] words;

    public string[] GetWords()
    {
        return words;
    }

    public void SetWords(string[] words)
    {
        this.words = words;
    }

    public string GetWordByIndex(int index)
    {
        return words[index];
    }
}
