/*
 * Holds a grid cell's Transform and its x and y indices, all set in the Inspector, and exposes
 * them through getters.
 */
using UnityEngine;

public class Letter : MonoBehaviour
{
    /// <summary>
    /// This serialized field hides the inherited Component.transform, so GetTransform returns this
    /// assigned value.
    /// </summary>
    [SerializeField] private Transform transform;
    [SerializeField] private int xPos;
    [SerializeField] private int yPos;

    public Transform GetTransform()
    {
        return transform;
    }

    public int GetXPos()
    {
        return xPos;
    }

    public int GetYPos()
    {
        return yPos;
    }
}
