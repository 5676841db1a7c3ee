/*
 * Spawns an unrotated copy of prefab at this position each time more than timePeriod seconds have
 * accumulated.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
    public GameObject prefab;
    public float timePeriod;
    float timer;

    void FixedUpdate () {
        timer += Time.deltaTime;
        if (timer > timePeriod) {
            Instantiate (prefab, transform.position, Quaternion.identity);
            timer = 0;
        }
    }
}
