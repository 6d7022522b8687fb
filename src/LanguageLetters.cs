/*
 * Holds a character array set in the Inspector and returns that same array on every call.
 */
using UnityEngine;

public class LanguageLetters : MonoBehaviour
{
    [SerializeField] private char[] letters;

    public char[] GetLetters()
    {
        return letters;
    }
}
