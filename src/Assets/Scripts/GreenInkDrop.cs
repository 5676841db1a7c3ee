/*
 * Turns a drawn line green when one of its dots touches this drop, by adding GreenLine to the
 * line's root. It also rechecks on each DrawingScript.Calculate event, catching a dot lying within
 * 0.1 units when the event fires.
 */
using UnityEngine;

public class GreenInkDrop : MonoBehaviour {

    void OnEnable()
    {
        DrawingScript.Calculate += Recalculate;
    }

    void OnDisable()
    {
        DrawingScript.Calculate -= Recalculate;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The null check keeps a line from getting a second GreenLine.
        if (other.tag == "Dot" && other.transform.root.GetComponentInChildren<GreenLine>() == null)
            other.transform.root.gameObject.AddComponent<GreenLine>();
    }

    void Recalculate()
    {
        Collider2D other = Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y), .1f);
        if (other != null && other.tag == "Dot" && other.transform.root.GetComponentInChildren<GreenLine>() == null)
            other.transform.root.gameObject.AddComponent<GreenLine>();
    }
}
