/*
 * Projectile that harms the player. Touching a player whose health is above 0 deals 10 damage and
 * removes it. Touching anything else starts a 3-second timer, after which it is destroyed.
 */
using UnityEngine;

public class Pin : MonoBehaviour {

    private float timer;
    private bool hit;


    void FixedUpdate()
    {
        if (hit)
            timer += Time.deltaTime;

        if (timer >= 3f)
        {
            timer = 0f;
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (other.GetComponent<PlayerHealth>().health > 0)
            {
                other.GetComponent<PlayerHealth>().TakeDamage(10f);
                Destroy(gameObject);
            }
        }
        else
        {
            hit = true;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        hit = true;
        if (col.gameObject.tag == "Dot")
        {
            // Stops further collisions with this dot only; the pin still counts as hit.
            Physics2D.IgnoreCollision(col.collider, GetComponent<Collider2D>());
        }
    }
}
