using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A square grid of Text cells. Places the words in the allowed directions and fills the other
/// cells with random letters of the language.
/// </summary>
public class Crossword : MonoBehaviour
{
    private const int PlaceTries = 200;

    [SerializeField] private Matrix[] matrix;
    [SerializeField] private Generator generator;
    [SerializeField] private int maxWords;

    private char[,] grid;
    private bool diagonal;
    private bool inverse;

    public void SetDiagonal(bool diagonal)
    {
        this.diagonal = diagonal;
    }

    public void SetInverse(bool inverse)
    {
        this.inverse = inverse;
    }

    /// <summary>
    /// Places each word at a random cell in a random allowed direction, crossing others only on the
    /// same letter. A word with no place after PlaceTries tries is left out of the returned list.
    /// </summary>
    public List<string> FillCrossword(List<string> words)
    {
        CleanCrossword();

        // Right and down always; down-right and up-right with diagonal; each one reversed with
        // inverse.
        List<int[]> directions = new List<int[]> { new[] { 1, 0 }, new[] { 0, 1 } };
        if (diagonal)
        {
            directions.Add(new[] { 1, 1 });
            directions.Add(new[] { 1, -1 });
        }

        if (inverse)
        {
            int count = directions.Count;
            for (int i = 0; i < count; i++)
            {
                directions.Add(new[] { -directions[i][0], -directions[i][1] });
            }
        }

        List<string> placed = new List<string>();
        foreach (string word in words)
        {
            for (int i = 0; i < PlaceTries; i++)
            {
                int[] direction = directions[Random.Range(0, directions.Count)];
                int x = Random.Range(0, GetCrosswordSize());
                int y = Random.Range(0, GetCrosswordSize());

                if (Fits(word, x, y, direction[0], direction[1]))
                {
                    for (int j = 0; j < word.Length; j++)
                    {
                        grid[y + j * direction[1], x + j * direction[0]] = word[j];
                    }

                    placed.Add(word);
                    break;
                }
            }
        }

        char[] letters = generator.GetLetters();
        for (int y = 0; y < GetCrosswordSize(); y++)
        {
            for (int x = 0; x < GetCrosswordSize(); x++)
            {
                if (grid[y, x] == '\0')
                {
                    grid[y, x] = letters[Random.Range(0, letters.Length)];
                }

                matrix[y].GetLine()[x].text = grid[y, x].ToString();
            }
        }

        return placed;
    }

    private bool Fits(string word, int x, int y, int directionX, int directionY)
    {
        for (int i = 0; i < word.Length; i++)
        {
            int cellX = x + i * directionX;
            int cellY = y + i * directionY;

            if (cellX < 0 || cellY < 0 || cellX >= GetCrosswordSize() || cellY >= GetCrosswordSize())
            {
                return false;
            }

            if (grid[cellY, cellX] != '\0' && grid[cellY, cellX] != word[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The letters from the start cell to the end cell when both lie on one row, column or
    /// 45-degree diagonal; otherwise an empty string. X is the column and y the row.
    /// </summary>
    public string CheckCrossword(int startX, int endX, int startY, int endY)
    {
        int distanceX = System.Math.Abs(endX - startX);
        int distanceY = System.Math.Abs(endY - startY);

        if (distanceX != 0 && distanceY != 0 && distanceX != distanceY)
        {
            return string.Empty;
        }

        string word = string.Empty;
        for (int i = 0; i <= System.Math.Max(distanceX, distanceY); i++)
        {
            word += grid[startY + i * System.Math.Sign(endY - startY), startX + i * System.Math.Sign(endX - startX)];
        }

        return word;
    }

    public void CleanCrossword()
    {
        grid = new char[GetCrosswordSize(), GetCrosswordSize()];

        for (int y = 0; y < GetCrosswordSize(); y++)
        {
            for (int x = 0; x < GetCrosswordSize(); x++)
            {
                matrix[y].GetLine()[x].text = string.Empty;
            }
        }
    }

    public Vector3 GetLetterTransformPosition(int x, int y)
    {
        return matrix[y].GetLine()[x].transform.position;
    }

    public int GetMaxWords()
    {
        return maxWords;
    }

    public int GetCrosswordSize()
    {
        return matrix.Length;
    }
}
