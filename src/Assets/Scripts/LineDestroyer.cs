/*
 * Destroys any drawn line that touches this trigger, the same way Eraser does. Sparks appear at
 * dots spaced more than about 0.71 units apart, then the root is removed with all its dots.
 */
using UnityEngine;

public class LineDestroyer : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Dot")
        {
            Transform[] children = other.transform.root.GetComponentsInChildren<Transform>();
            Vector3 dotPos = Vector3.zero;
            foreach (Transform child in children)
            {
                if (child.tag == "Dot" && Vector3.SqrMagnitude(dotPos - child.transform.position) > .5f)
                {
                    dotPos = child.transform.position;
                    Instantiate(Resources.Load("Sparks"), child.transform.position, Quaternion.identity);
                }
            }
            Destroy(other.transform.root.gameObject);
        }
    }
}
