/*
 * Every 10 seconds it fires the Animator's "Action" trigger and plays its sound, then restarts the
 * count.
 */
using UnityEngine;

public class Volcano : MonoBehaviour {
    float timer;

    void FixedUpdate () {
        timer += Time.deltaTime;
        if (timer >= 10) {
            Burst ();
        }
    }

    void Burst () {
        GetComponent<Animator> ().SetTrigger ("Action");
        GetComponent<AudioSource> ().Play ();
        timer = 0;
    }
}
