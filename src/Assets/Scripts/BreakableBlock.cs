/*
 * Frees a block from its parent when it is hit harder than breakvel. The freed block gains a
 * Rigidbody2D, falls, and is destroyed 3 seconds later.
 */
using UnityEngine;

public class BreakableBlock : MonoBehaviour
{
    public float breakvel = 10;

    void FixedUpdate()
    {
        if (transform.parent == null && GetComponent<Rigidbody2D>() == null)
        {
            gameObject.AddComponent<Rigidbody2D>();
            Destroy(gameObject, 3);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > breakvel)
        {
            Break();
        }
    }

    public void Break()
    {
        // Detaches every child of the root, not only this block, so sibling blocks lose their
        // parent as well.
        transform.root.DetachChildren();
        transform.parent = null;
        Destroy(gameObject, 3);
    }
}
