/*
 * Drags this UI element with the mouse while the left button is held, showing the Hand image only
 * during the drag. Each frame it puts the element at the mouse's screen-pixel position, then
 * clamps its local position one axis at a time so the element, plus a 2.5-unit margin on each
 * side, stays inside ParentRT.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchScript : MonoBehaviour {
    public RectTransform ParentRT;
    public RectTransform MyRect;

    bool mouseDown;
    bool restrictX;
    bool restrictY;

    float fakeX;
    float fakeY;

    private float myWidth;
    private float myHeight;

    Image hand;
    Color inv;
    Color vis;

    void Start () {
        hand = GameObject.Find ("Hand").GetComponent<Image> ();
        inv = new Color32 (1, 1, 1, 0);
        vis = new Color32 (255, 255, 255, 255);
        hand.color = inv;

        // Half of MyRect's size plus 2.5; a 95-wide rect gives myWidth 50, so inside an 800-wide
        // parent x may range from -350 to 350.
        myWidth = (MyRect.rect.width + 5) / 2;
        myHeight = (MyRect.rect.height + 5) / 2;
    }

    public void OnClickDown () {
        mouseDown = true;
        hand.color = vis;
    }

    public void OnCLickUp () {
        mouseDown = false;
        hand.color = inv;
    }

    void Update () {

        // Presses and releases are polled every frame, so a drag starts wherever on screen the
        // button goes down.
        if (Input.GetMouseButtonDown (0)) {
            OnClickDown ();
        }

        if(Input.GetMouseButtonUp (0)) {
            OnCLickUp ();
        }
        if (mouseDown) {
            Vector3 mousePos = Input.mousePosition;
            transform.position = mousePos;


            if (transform.localPosition.x < -(ParentRT.rect.width / 2 - myWidth) || transform.localPosition.x > ParentRT.rect.width / 2 - myWidth) {
                restrictX = true;
            } else
                restrictX = false;

            if (transform.localPosition.y < -(ParentRT.rect.height / 2 - myHeight) || transform.localPosition.y > ParentRT.rect.height / 2 - myHeight) {
                restrictY = true;
            } else
                restrictY = false;


            if (restrictX) // if the transform tries exceeds any maximum of minimum X values
            {
                // The sign of the position picks which edge to snap to: with a limit of 350, x =
                // 400 becomes 350 and x = -400 becomes -350.
                if (transform.localPosition.x < 0) {
                    fakeX = -ParentRT.rect.width / 2 + myWidth;
                } else {
                    fakeX = ParentRT.rect.width / 2 - myWidth;
                }

                Vector3 restrictXPos = new Vector3 (fakeX, transform.localPosition.y, 0); //Then recalculate it to fit until black
                transform.localPosition = restrictXPos;
            }

            if (restrictY) // if the transform tries exceeds any maximum of minimum Y values
            {
                // Y is clamped after X and reads the already corrected position, so overshooting
                // past a corner ends exactly on that corner.
                if (transform.localPosition.y < 0) {
                    fakeY = -ParentRT.rect.height / 2 + myHeight;
                } else {
                    fakeY = ParentRT.rect.height / 2 - myHeight;
                }

                Vector3 restrictYPos = new Vector3 (transform.localPosition.x, fakeY, 0); //Then recalculate it to fit until black
                transform.localPosition = restrictYPos;
            }

        }
    }
}
