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
        Transform[] lines = GetComponentsInChildren<Transform>();
        int i = 0;
        foreach (Transform line in lines)
        {
            if (line.tag == "Dot")
            {
                i += 1;
            }
        }
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().mass = i * .05f;
        }
    }

    public void Sound()
    {
        if (Mathf.Abs(Time.time - timer) > .3f)
        {
            timer = Time.time;
            GetComponent<AudioSource>().Play();
        }
    }
}
