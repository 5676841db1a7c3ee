/*
 * Patrols back and forth and destroys any drawn line it touches. FixedUpdate flips direction on a
 * timer and drives the Rigidbody2D toward a horizontal speed of 2. OnTriggerEnter2D deletes the
 * whole line hierarchy and spawns sparks along it.
 */
using UnityEngine;

public class Eraser : MonoBehaviour {

    public float distanceInOneDirection;
    private float timer;
    private float facing = -1f;

	
	void FixedUpdate () {
        timer += Time.deltaTime;

        // The timer counts seconds, so each walk lasts distanceInOneDirection / 2 seconds; e.g. 6
        // gives a flip every 3 seconds, about 6 units at speed 2.
        if (timer >= distanceInOneDirection / 2)
        {
            Flip();
            timer = 0f;
        }

        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 2f)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(facing * 50f, 0f));
        }

        // Clamps to exactly 2 in the facing direction and also zeroes vertical velocity.
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 2f)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(2f * facing, 0f);
        }
    }

    private void Flip()
    {
        facing *= -1f;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Dot")
        {
            Transform[] children = other.transform.root.GetComponentsInChildren<Transform>();
            Vector3 dotPos = Vector3.zero;
            foreach (Transform child in children)
            {
                // The 0.5 is a squared distance, so sparks appear only at dots more than about
                // 0.71 units from the last dot that spawned sparks, which thins the effect on
                // dense lines.
                if(child.tag == "Dot" && Vector3.SqrMagnitude(dotPos - child.transform.position) > .5f)
                {
                    dotPos = child.transform.position;
                    Instantiate(Resources.Load("Sparks"), child.transform.position, Quaternion.identity);
                }
            }
            Destroy(other.transform.root.gameObject);
        }
    }
}
