/*
 * Turns a drawn line red: a Dot-tagged collider touching this drop gets RedLine added to its root,
 * at most once per root. The collider is found by trigger contact or, on each
 * DrawingScript.Calculate event, by a small overlap check.
 */
using UnityEngine;

public class RedInkDrop : MonoBehaviour {
    private void OnEnable () {
        DrawingScript.Calculate += Recalculate;
    }

    /// <summary>
    /// Unsubscribing matters because the event is reached through the type and would otherwise keep
    /// calling a disabled or destroyed drop.
    /// </summary>
    private void OnDisable () {
        DrawingScript.Calculate -= Recalculate;
    }

    private void OnTriggerEnter2D (Collider2D other) {
        if (other.tag == "Dot" && other.transform.root.GetComponentInChildren<RedLine> () == null) {
            other.transform.root.gameObject.AddComponent<RedLine> ();
        }
    }

    private void Recalculate () {
        // OverlapCircle returns a single collider, so only one line near the drop is checked per
        // event.
        Collider2D other = Physics2D.OverlapCircle (new Vector2 (transform.position.x, transform.position.y), 0.1f);

        if (other != null && other.tag == "Dot" && other.transform.root.GetComponentInChildren<RedLine> () == null) {
            other.transform.root.gameObject.AddComponent<RedLine> ();
        }
    }
}
