/*
 * Removes its own GameObject a quarter second after it starts.
 */
using UnityEngine;

public class Sparks : MonoBehaviour {
    void Start () {
        Destroy (gameObject, .25f);
    }
}
