/*
 * Damages a player with positive health on every physics step the player stays inside this
 * trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Damage : MonoBehaviour {

    public float damage = 10;
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Player" && other.GetComponent<PlayerHealth>().health>0)
		{
			other.GetComponent<PlayerHealth>().TakeDamage(damage);
		}
	}
}
