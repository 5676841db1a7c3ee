/*
 * Makes a drawn line float upward. It tints every Dot in the hierarchy dark green, reapplying the
 * tint on each DrawingScript.Calculate event, and while the root has a Rigidbody2D it pushes the
 * line up toward a vertical speed of 2.
 */
using UnityEngine;

public class GreenLine : MonoBehaviour
{
    void OnEnable()
    {
        DrawingScript.Calculate += Recalculate;
        // Recolors at once when added, instead of waiting for the next event.
        Recalculate();
    }

    void OnDisable()
    {
        DrawingScript.Calculate -= Recalculate;
    }

    void Recalculate()
    {
        Transform[] children = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.tag == "Dot")
            {
                child.GetComponent<SpriteRenderer>().color = new Color32(3, 113, 10, 255);
            }
        }

    }

    void FixedUpdate()
    {
        if (transform.root.GetComponent<Rigidbody2D>() != null)
        {
            if (Mathf.Abs(transform.root.GetComponent<Rigidbody2D>().velocity.y) < 2f)
            {
                // The force scales with mass, so the upward acceleration is about 50 units/s²
                // whatever the line's length.
                transform.root.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f,  transform.root.GetComponent<Rigidbody2D>().mass * 50f));
            }
            else
            {
                // Any vertical speed of magnitude 2 or more, including falling at 2 or faster, is
                // replaced with rising at exactly 2.
                transform.root.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.root.GetComponent<Rigidbody2D>().velocity.x, 2f);
            }
        }
    }
}
