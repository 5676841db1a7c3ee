/*
 * Gives the player 5 more erasers and plays collectedClip through the player's own audio source,
 * then destroys this pickup.
 */
using UnityEngine;

public class CollectibleEraser : MonoBehaviour {

	public AudioClip collectedClip;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
            other.GetComponent<DrawingScript>().erasers += 5;
            other.GetComponent<PlayerHealth>().audioSource.clip=collectedClip;
            other.GetComponent<PlayerHealth>().audioSource.Play();
			Destroy (gameObject);
		}
	}

}
