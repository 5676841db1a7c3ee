using UnityEngine;

public class LineDestroyer : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Dot")
        {
            Transform[] lines = other.transform.root.GetComponentsInChildren<Transform>();
            Vector3 dotPos = Vector3.zero;
            foreach (Transform line in lines)
            {
                if (line.tag == "Dot" && Vector3.SqrMagnitude(dotPos - line.transform.position) > .5f)
                {
                    dotPos = line.transform.position;
                    Instantiate(Resources.Load("Sparks"), line.transform.position, Quaternion.identity);
                }
            }
            Destroy(other.transform.root.gameObject);
        }
    }
}
