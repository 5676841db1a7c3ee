/*
 * Patrolling enemy that works like Eraser but faster. It flips every distanceInOneDirection / 3
 * seconds, drives toward speed 3 with a force of 100, and dies when hit hard.
 */
using UnityEngine;

public class HedgeHog : MonoBehaviour {

    public float distanceInOneDirection;
    private float timer;
    private float facing = -1f;

	
	void FixedUpdate () {
        timer += Time.deltaTime;

        // e.g. a distance of 9 flips every 3 seconds, which covers about 9 units at speed 3.
        if (timer >= distanceInOneDirection / 3)
        {
            Flip();
            timer = 0f;
        }

        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 3f)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(facing * 100f, 0f));
        }

        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 3f)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(3f * facing, 0f);
        }
    }

    private void Flip()
    {
        facing *= -1f;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision with relative speed above 15 kills it: the Death trigger fires, the object
        // is removed after 1 second, and movement stops at once, so the death animation plays in
        // place.
        if(collision.relativeVelocity.magnitude > 15f)
        {
            GetComponent<Animator>().SetTrigger("Death");
            Destroy(gameObject, 1f);
            gameObject.GetComponent<HedgeHog>().enabled = false;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
        }
    }
}
