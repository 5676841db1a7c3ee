/*
 * Plays a lightning sound and the Action animation at random intervals. The first comes after
 * 15–30 s, and later ones come 10–20 s apart, each interval picked in Lightning.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Cloud : MonoBehaviour {
    float timer;
    float period;

    void Start()
    {
        period = Random.Range(15f, 30f);
    }
    void FixedUpdate()
    {
        timer += Time.deltaTime;
        if (timer >= period)
        {
            Lightning();

        }
    }

    void Lightning()
    {
        GetComponent<AudioSource>().Play();
        GetComponent<Animator>().SetTrigger("Action");
        timer = 0;
        period = Random.Range(10f, 20f);


    }
}
