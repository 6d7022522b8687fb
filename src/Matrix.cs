using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so a row of Text cells can be edited in the inspector inside another component.
/// </summary>
[System.Serializable]
public class Matrix
{
    public Text[] line;

    public Text[] GetLine()
    {
        return line;
    }
}
