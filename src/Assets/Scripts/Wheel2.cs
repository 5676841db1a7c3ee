/*
 * Once activated, turns at dir times 30 degrees per second for angle/30 seconds; angle 90 with dir
 * 1 turns about 90 degrees over three seconds.
 */
using UnityEngine;

public class Wheel2 : MonoBehaviour {
    public int wheelID;
    public float angle;
    public bool activated;
    public float dir;
    float timer;

    void FixedUpdate () {
        if (activated && timer < angle / 30) {
            timer += Time.deltaTime;
            transform.Rotate (new Vector3 (0, 0, dir * 30 * Time.deltaTime));
        }
    }
}
