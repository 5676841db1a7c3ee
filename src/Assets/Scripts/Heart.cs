/*
 * Health pickup: on player contact it adds 50 health, plays its clip through PlayerHealth's audio
 * source and destroys itself; PlayerHealth.Update clamps the total to 100.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    public AudioClip collectedClip;

	void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<PlayerHealth>().health += 50f;
            other.GetComponent<PlayerHealth>().audioSource.clip = collectedClip;
            other.GetComponent<PlayerHealth>().audioSource.Play();
            Destroy(gameObject);
        }
    }
}
