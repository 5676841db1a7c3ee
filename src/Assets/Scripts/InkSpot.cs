/*
 * Pins a drawn line to this spot. When a dot of a line whose root has a Rigidbody2D touches it, a
 * HingeJoint2D is added to the root at the spot's position, so the line swings around it.
 * Recalculate runs the same check on each DrawingScript.Calculate event for a dot within 0.1
 * units. The HingeJoint2D check gives a line at most one hinge.
 */
using UnityEngine;

public class InkSpot : MonoBehaviour
{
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
        if (other.tag == "Dot" && other.transform.root.GetComponent<Rigidbody2D>() != null && other.transform.root.GetComponent<HingeJoint2D>() == null)
        {
            HingeJoint2D joint = other.transform.root.gameObject.AddComponent<HingeJoint2D>();
            // With no connected body, connectedAnchor is a world point; anchor below is the same
            // point in the root's local space, so both ends of the joint start together.
            joint.connectedAnchor = new Vector2(transform.position.x, transform.position.y);
            joint.enableCollision = true;
            joint.anchor = new Vector2(other.transform.root.InverseTransformPoint(transform.position).x, other.transform.root.InverseTransformPoint(transform.position).y);
        }
    }

    void Recalculate()
    {
        Collider2D other = Physics2D.OverlapCircle(new Vector2(transform.position.x, transform.position.y), .1f);
        if (other != null && other.tag == "Dot" && other.transform.root.GetComponent<Rigidbody2D>() != null && other.transform.root.GetComponent<HingeJoint2D>() == null)
        {
            HingeJoint2D joint = other.transform.root.gameObject.AddComponent<HingeJoint2D>();
            joint.connectedAnchor = new Vector2(transform.position.x, transform.position.y);
            joint.enableCollision = true;
            // Uses the same anchor set-up as the trigger path, so a hinge made either way behaves
            // the same.
            joint.anchor = new Vector2(other.transform.root.InverseTransformPoint(transform.position).x, other.transform.root.InverseTransformPoint(transform.position).y);
        }
    }
}
