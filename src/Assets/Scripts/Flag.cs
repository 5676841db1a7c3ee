/*
 * Ends a level when the player reaches the flag. It hides the game UI, shows the win screen, stops
 * the player's control, drawing and health scripts, and records progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Flag : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GameObject.FindGameObjectWithTag("GameUI").GetComponent<Canvas>().enabled = false;
            Instantiate(Resources.Load("UI/WinUI"));
            other.GetComponent<PlayerControl>().anim.SetTrigger("Win");
            other.GetComponent<PlayerControl>().enabled = false;
            other.GetComponent<DrawingScript>().enabled = false;
            other.GetComponent<PlayerHealth>().enabled = false;

            // Scene names must parse as integers; level[n] marks level n done, which LevelButton
            // reads to unlock level n+1, and Save writes it to disk straight away.
            int currentlevel = int.Parse(SceneManager.GetActiveScene().name);
            GameManager.control.level[currentlevel] = true;
            GameManager.control.lastlevel = currentlevel;
            GameManager.control.Save();
        }
    }
}
