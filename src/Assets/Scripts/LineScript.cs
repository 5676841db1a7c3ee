/*
 * Sits on a drawn line's root. On each DrawingScript.Calculate event it sets the Rigidbody2D mass
 * to 0.05 per Dot-tagged transform in the hierarchy, and Sound plays the line's clip at most once
 * per 0.3 seconds.
 */
using UnityEngine;

public class LineScript : MonoBehaviour
{
    private float timer;

    void OnEnable()
    {
        DrawingScript.Calculate += CalculateMass;
    }

    void OnDisable()
    {
        DrawingScript.Calculate -= CalculateMass;
    }

    private void CalculateMass()
    {
        Transform[] children = GetComponentsInChildren<Transform>();
        int i = 0;
        foreach (Transform child in children)
        {
            if (child.tag == "Dot")
            {
                i += 1;
            }
        }
        if (GetComponent<Rigidbody2D>() != null)
        {
            // e.g. 40 dots give a mass of 2.
            GetComponent<Rigidbody2D>().mass = i * .05f;
        }
    }

    public void Sound()
    {
        // Calls within 0.3 seconds of the last played sound are dropped.
        if (Mathf.Abs(Time.time - timer) > .3f)
        {
            timer = Time.time;
            GetComponent<AudioSource>().Play();
        }
    }
}
