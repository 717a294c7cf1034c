/*
 * Shows a random hint in the Text on this object every 2 seconds when the static enableHints is
 * set before Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hint_Populate_Data : MonoBehaviour
{

    public string[] hint_data;
    public int display_hintNumber;
    public int previousHint;

    public static bool enableHints;

    // Use this for initialization
    void Start()
    {
        if (enableHints)
            {
            previousHint = -1;
            StartCoroutine(showHint());
        }
    }

    IEnumerator showHint()
    {
        display_hintNumber = Random.Range(0, hint_data.Length);
        // A draw equal to the last hint is retried next frame, and each pass starts a fresh
        // coroutine.
        if (display_hintNumber != previousHint)
        {
			GetComponent<Text>().text = "Hint: " + hint_data[display_hintNumber];
            previousHint = display_hintNumber;
            yield return new WaitForSeconds(2);
            StartCoroutine(showHint());
         }else
        {
            yield return null;
            StartCoroutine(showHint());
        }
    }
}
