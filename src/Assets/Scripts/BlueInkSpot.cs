/*
 * Turns any drawn line that touches this spot into a blue, fixed line. It does this on trigger
 * contact and again whenever DrawingScript raises Calculate, giving the line's root a BlueLine and
 * removing the root's Rigidbody2D.
 */
using UnityEngine;

public class BlueInkSpot : MonoBehaviour
{

    void OnEnable()
    {
        // The event is static, so each enable subscribes and each disable unsubscribes, which
        // keeps disabled spots from reacting.
        DrawingScript.Calculate += Recalculate;

    }
    void OnDisable()
    {
        DrawingScript.Calculate -= Recalculate;

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Dot" && other.transform.root.GetComponent<Rigidbody2D>() != null)
        {
            if (other.transform.root.GetComponentInChildren<BlueLine>() == null)
            {
                other.transform.root.gameObject.AddComponent<BlueLine>();

            }
            Destroy(other.transform.root.GetComponent<Rigidbody2D>());

        }
    }
    void Recalculate()
    {
        // Runs the same check as the trigger, but through a 0.1-radius overlap test at the spot's
        // centre, so it catches a dot already lying there without a new contact.
        Collider2D other = Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y), 0.1f);
        if (other != null && other.tag == "Dot" && other.transform.root.GetComponent<Rigidbody2D>() != null)
        {
            if (other.transform.root.GetComponentInChildren<BlueLine>() == null)
            {
                other.transform.root.gameObject.AddComponent<BlueLine>();

            }
            Destroy(other.transform.root.GetComponent<Rigidbody2D>());
        }

    }
}
