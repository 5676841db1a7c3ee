/*
 * Starts its Boom animation when the player or a line hits it hard. It also damages the player and
 * breaks blocks entering its trigger, and removes itself once boom is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bomb : MonoBehaviour {
    public bool boom = false;
    /// <summary>
    /// Nothing in this class sets boom, so destruction waits until boom is set from outside.
    /// </summary>
    void FixedUpdate()
    {
        if (boom)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player" || collision.collider.tag == "Dot")
        {
            // Contacts from the player or a line at 7.5 or less relative speed do nothing.
            if (collision.relativeVelocity.magnitude > 7.5f)
            {
                GetComponent<Animator>().SetTrigger("Boom");
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.tag == "Player" && other.GetComponent<PlayerHealth>().health > 0f)
        {
            other.GetComponent<PlayerHealth>().TakeDamage(15f);
        }
        if (other.GetComponent<BreakableBlock>() != null)
        {
            other.GetComponent<BreakableBlock>().Break();
        }
    }
}
