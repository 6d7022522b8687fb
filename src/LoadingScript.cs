/*
 * Cycles loadingText through the states strings, moving one step every 0.3 seconds and wrapping to
 * the first after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour
{
    [SerializeField] private Text loadingText;
    [SerializeField] private string[] states;

    private float timer;
    private int currentState;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= .3f)
        {
            currentState++;
            if (currentState == states.Length)
            {
                currentState = 0;
            }

            loadingText.text = states[currentState];
            // Subtracting rather than zeroing keeps the leftover time, so the steps stay 0.3
            // seconds apart on average even when frames are uneven.
            timer -= .3f;
        }
    }
}
