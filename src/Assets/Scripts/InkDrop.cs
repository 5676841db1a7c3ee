/*
 * Ink pickup: on player contact it adds 50 to DrawingScript.ink, plays its clip through
 * PlayerHealth's audio source and destroys itself.
 */
using UnityEngine;

public class InkDrop : MonoBehaviour
{
    public AudioClip collectedClip;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<DrawingScript>().ink += 50f;
            other.GetComponent<PlayerHealth>().audioSource.clip = collectedClip;
            other.GetComponent<PlayerHealth>().audioSource.Play();
            Destroy(gameObject);
        }
    }
}
