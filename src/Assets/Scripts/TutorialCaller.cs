/*
 * When the player enters, spawns the Resources prefab "UI/" plus type, hides the game canvas and
 * removes itself so it fires once.
 */
using UnityEngine;

public class TutorialCaller : MonoBehaviour {
    public string type;

    void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "Player") {
            Instantiate (Resources.Load ("UI/" + type));
            GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = false;
            Destroy (gameObject);
        }
    }
}
