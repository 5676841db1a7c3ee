/*
 * Handles a single dot of a drawn line. Hard impacts ask the parent LineScript to play a sound,
 * and Block contacts are ignored from then on. On each Calculate, a dot touching Ground strips the
 * line's root of its hinge and body.
 */
using UnityEngine;

public class Dot : MonoBehaviour
{
    void OnEnable()
    {
        DrawingScript.Calculate += Recalculate;
    }
    void OnDisable()
    {
        DrawingScript.Calculate -= Recalculate;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > 10 && transform.GetComponentInParent<LineScript>() != null)
        {
            transform.GetComponentInParent<LineScript>().Sound();
        }
        if (collision.gameObject.tag == "Block")
        {
            // The first contact has already happened, so only later contacts between these two
            // colliders are skipped.
            Physics2D.IgnoreCollision(collision.collider, GetComponent<Collider2D>());
        }
    }

    void Recalculate()
    {
        // Any single dot within 0.1 of Ground anchors the whole line, because the components are
        // removed from the root.
        Collider2D[] other = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.1f);
        foreach (Collider2D col in other)
        {
            if (col.tag == "Ground")
            {
                if (transform.root.GetComponent<HingeJoint2D>() != null)
                {
                    Destroy(transform.root.GetComponent<HingeJoint2D>());
                }
                if (transform.root.GetComponent<Rigidbody2D>() != null)
                {
                    Destroy(transform.root.GetComponent<Rigidbody2D>());
                }
            }
        }

    }


}
