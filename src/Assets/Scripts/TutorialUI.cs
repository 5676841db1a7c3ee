/*
 * While this tutorial panel exists the player's DrawingScript and PlayerControl stay disabled.
 * GotIt shows the game canvas again, plays any attached sound and destroys the panel half a second
 * later; OnDisable, which Unity calls on destruction, re-enables both components.
 */
using UnityEngine;

public class TutorialUI : MonoBehaviour {
    void Start () {
        GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().enabled = false;
        GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerControl> ().enabled = false;
    }

    public void GotIt () {
        GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = true;

        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        Destroy (gameObject, .5f);
    }

    void OnDisable () {
        GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().enabled = true;
        GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerControl> ().enabled = true;
    }
}
