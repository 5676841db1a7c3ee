/*
 * Lives at most 15 seconds; touching a living player deals 10 damage and removes it.
 */
using UnityEngine;

public class TumbleWeed : MonoBehaviour {

    float timer;
    void FixedUpdate () {
        timer += Time.deltaTime;
        if (timer >= 15) {
            Destroy (gameObject);
        }
    }

    void OnTriggerEnter2D (Collider2D other) {
        // Players whose health is zero or less are skipped, so the weed isn't used up on them.
        if (other.tag == "Player" && other.GetComponent<PlayerHealth> ().health > 0) {
            other.GetComponent<PlayerHealth> ().TakeDamage (10);
            Destroy (gameObject);
        }
    }
}
