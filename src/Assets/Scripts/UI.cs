/*
 * Handles menu and in-game buttons: pausing, restarting, moving between scenes and restoring the
 * last checkpoint. Scene changes go through two coroutines that play the attached AudioSource,
 * wait half a second of scaled time, then load by name or build index. Callers set Time.timeScale
 * to 1 first, since at 0 that wait would never end. The GameUI canvas is hidden while pause or
 * tutorial panels are up and shown again when they close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour {
    void Start () {
        // Only the GameUI-tagged instance hides these five children at start; other instances
        // leave their children as they are.
        if (gameObject.tag == "GameUI") {
            transform.FindChild ("Left").gameObject.SetActive (false);
            transform.FindChild ("Right").gameObject.SetActive (false);
            transform.FindChild ("Jump").gameObject.SetActive (false);
            transform.FindChild ("Draw").gameObject.SetActive (false);
            transform.FindChild ("Pause").gameObject.SetActive (false);
        }
    }
    public void Quit () {
        Application.Quit ();
    }

    public void Restart () {
        // Restores normal time first so a restart from the pause screen can finish its delayed
        // load.
        Time.timeScale = 1;

        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        StartCoroutine (LoadLevel (SceneManager.GetActiveScene ().name, .5f));
    }

    public void PauseUnpause () {

        // Any nonzero time scale counts as running; pausing freezes time, hides the game canvas
        // and spawns the PauseUI prefab from Resources.
        if (Time.timeScale != 0) {
            GameObject.FindGameObjectWithTag ("GameUI").GetComponent<AudioSource> ().Play ();


            Time.timeScale = 0;
            GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = false;
            Instantiate (Resources.Load ("UI/PauseUI"));
        } else if (!GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().drawmodeProp) {
            Time.timeScale = 1;

            GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = true;
            GameObject.FindGameObjectWithTag ("GameUI").GetComponent<AudioSource> ().Play ();
            Destroy (GameObject.FindWithTag ("PauseUI"), .5f);
        }
    }

    public void MainMenu () {
        Time.timeScale = 1;

        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }
        Screen.fullScreen = true;

        StartCoroutine (LoadLevelByIndex (0, .5f));
    }

    public void LoadLevel (int level) {
        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        Time.timeScale = 1;
        StartCoroutine (LoadLevelByIndex (level, .5f));
    }

    /// <summary>
    /// Overload by scene name; both overloads route through the delayed coroutines with the same
    /// half-second wait.
    /// </summary>
    public void LoadLevel (string level) {
        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        Time.timeScale = 1;
        StartCoroutine (LoadLevel (level, .5f));
    }

    public void Next () {
        // Scene "10" leads back to StartScene; any other scene loads the next build index, so
        // index 4 goes to 5.
        if (SceneManager.GetActiveScene ().name != "10") {
            LoadLevel (SceneManager.GetActiveScene ().buildIndex + 1);
        }

        if (SceneManager.GetActiveScene ().name == "10") {
            LoadLevel ("StartScene");
        }
    }


    public void Play () {
        Screen.fullScreen = true;

        // When level[1] is false and the active scene is neither tutorial, the keyboard tutorial
        // loads instead of a level.
        if (!GameManager.control.level[1] && SceneManager.GetActiveScene () != SceneManager.GetSceneByName ("TutorialKeyBoard") && SceneManager.GetActiveScene () != SceneManager.GetSceneByName ("TutorialTouch")) {
            HowTo ();
            Time.timeScale = 1;
        } else {
            Time.timeScale = 1;

            if (GameManager.control.lastlevel != 10) {
                // Levels are loaded by name: lastlevel 3 loads scene "4", while lastlevel 10 goes
                // to the "Levels" scene instead.
                StartCoroutine (LoadLevel ((GameManager.control.lastlevel + 1).ToString (), .5f));
            }

            if (GameManager.control.lastlevel == 10) {
                StartCoroutine (LoadLevel ("Levels", .5f));
            }
        }

        // From either tutorial scene the same next-level choice is made.
        if (SceneManager.GetActiveScene () == SceneManager.GetSceneByName ("TutorialKeyBoard")) {
            if (GameManager.control.lastlevel != 10) {
                StartCoroutine (LoadLevel ((GameManager.control.lastlevel + 1).ToString (), .5f));
            }

            if (GameManager.control.lastlevel == 10) {
                StartCoroutine (LoadLevel ("Levels", .5f));
            }
        }

        if (SceneManager.GetActiveScene () == SceneManager.GetSceneByName ("TutorialTouch")) {
            if (GameManager.control.lastlevel != 10) {
                StartCoroutine (LoadLevel ((GameManager.control.lastlevel + 1).ToString (), .5f));
            }

            if (GameManager.control.lastlevel == 10) {
                StartCoroutine (LoadLevel ("Levels", .5f));
            }
        }



    }

    public void HowTo () {
        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        StartCoroutine (LoadLevel ("TutorialKeyBoard", .5f));
        Time.timeScale = 1;
    }

    public void LoadCheckPoint () {
        // Only active objects tagged CheckPoint are found here.
        GameObject[] checkPoints = GameObject.FindGameObjectsWithTag ("CheckPoint");

        bool foundLastCheckPoint = false;

        foreach (GameObject cp in checkPoints) {
            // If several checkpoints are flagged, the last one found wins; position, ink, erasers
            // and health are all copied from it.
            if (cp.GetComponent<Checkpoint> ().isLastCheckpoint) {
                foundLastCheckPoint = true;
                GameObject.FindGameObjectWithTag ("Player").transform.position = cp.transform.position;
                GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().ink = cp.GetComponent<Checkpoint> ().ink;
                GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().erasers = cp.GetComponent<Checkpoint> ().erasers;
                GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth> ().health = cp.GetComponent<Checkpoint> ().health;
            }
        }

        // With no flagged checkpoint the whole scene reloads.
        if (!foundLastCheckPoint) {
            Restart ();
        }
    }


    IEnumerator LoadLevel (string level, float _delay) {
        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        yield return new WaitForSeconds (_delay);
        SceneManager.LoadScene (level);
    }

    IEnumerator LoadLevelByIndex (int level, float _delay) {
        if (GetComponent<AudioSource> () != null) {
            GetComponent<AudioSource> ().Play ();
        }

        yield return new WaitForSeconds (_delay);
        SceneManager.LoadScene (level);
    }
}
