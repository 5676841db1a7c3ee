/*
 * Kill zone: a player entering it hides the game UI, is destroyed and brings up the failure
 * screen, and any object on layer 11 that enters is destroyed.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            GameObject.FindGameObjectWithTag("GameUI").GetComponent<Canvas>().enabled = false;
            Destroy(other.gameObject);
            Instantiate(Resources.Load("UI/FailedUI"));
        }

        if(other.gameObject.layer == 11) Destroy(other.gameObject);
    }

}
