/*
 * Caps spin at 30 degrees per second either way: 45 becomes 30, -50 becomes -30.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
    void FixedUpdate () {
        if (Mathf.Abs (GetComponent<Rigidbody2D> ().angularVelocity) > 30f) {
            GetComponent<Rigidbody2D> ().angularVelocity = Mathf.Sign (GetComponent<Rigidbody2D> ().angularVelocity) * 30f;
        }
    }
}
