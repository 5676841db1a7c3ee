/*
 * Moves the object back and forth on its own physics body while it drifts up and down. Each
 * direction is reversed by its own timer, and a horizontal reversal also mirrors the sprite
 * through Flip.
 */
using UnityEngine;


public class Bird : MonoBehaviour
{
    private float facing = 1;
    private float vertdir = 1;
    private float timerHorizontal;
    private float timerVertical;
    public float distanceInOneDirection;
    public float hightInOneDirection;
    void FixedUpdate()
    {
        timerHorizontal += Time.deltaTime;
        timerVertical += Time.deltaTime;
        // Reverses after distanceInOneDirection / 2 seconds, so a value of 6 gives a turn every 3
        // s.
        if (timerHorizontal >= distanceInOneDirection / 2)
        {
            Flip();
            timerHorizontal = 0;
        }
        if (timerVertical >= hightInOneDirection / 1)
        {
            vertdir *= -1;
            timerVertical = 0;
        }
        // Pushes while horizontal speed is at most 2. Above that, velocity is set to 2 in the
        // facing direction and to vertdir (±1) vertically.
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 2)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(facing * 50, vertdir));
        }
        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 2)
            GetComponent<Rigidbody2D>().velocity = new Vector2(2 * facing, vertdir);
    }
    private void Flip()
    {
        facing *= -1;

        Vector3 localScale = transform.localScale;
        localScale.x *= -1;
        transform.localScale = localScale;
    }
}
