/*
 * Turns pointer input into drawn lines and erasures. Shift toggles a paused draw mode, in which
 * pressing and dragging the mouse, or touching, lays dots 0.15 apart under a container object and
 * merges any other line the pointer crosses into it. A right click or double tap destroys whole
 * lines for one eraser. Ink (0–100, costing 0.035 per dot) and the eraser count feed the UI each
 * frame, and leaving draw mode raises the static Calculate event that dots, blue lines and ink
 * spots listen to.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawingScript : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned as the root of each new line.
    /// </summary>
    public GameObject container;
    public GameObject dot;
    Image inkBar;
    Text erCount;
    /// <summary>
    /// The line being extended. Null means the next press starts a new line or picks an existing
    /// one.
    /// </summary>
    GameObject cont;
    /// <summary>
    /// World position of the last dot placed, from which the next dot is stepped.
    /// </summary>
    Vector3 position;
    bool drawmode;
    /// <summary>
    /// Set while a UI button is held, through UIButtonPressed and UIButtonReleased, to keep clicks
    /// on buttons from drawing or erasing.
    /// </summary>
    bool UIBut;
    /// <summary>
    /// Public so that Checkpoint can read it; Start sets it to 100.
    /// </summary>
    [HideInInspector]
    public float ink;
    [HideInInspector]
    public int erasers;

    public bool drawmodeProp    {
        get { return drawmode; }
    }

    // Use this for initialization
    void Start()
    {
        drawmode = false;
        UIBut = false;
        ink = 100;
        erasers = 5;
        // Expects a GameUI-tagged object with Ink and ErasersCount children.
        inkBar = GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("Ink").GetComponent<Image>();
        erCount = GameObject.FindGameObjectWithTag("GameUI").transform.FindChild("ErasersCount").GetComponent<Text>();
        Application.targetFrameRate = 300;
    }

    public delegate void CalcDelegate();
    /// <summary>
    /// Static, so one raise reaches subscribers on every object; only ButtonReleased raises it.
    /// </summary>
    public static event CalcDelegate Calculate;

    void Update()
    {
        // Clamping happens before this frame's spending, so a frame can leave ink below zero. For
        // example, 0.02 ink and a 10-dot drag gives -0.33, which is set back to 0 the next frame.
        if (ink > 100)
        {
            ink = 100;
        }
        if (ink < 0)
        {
            ink = 0;
        }
        erCount.text = erasers.ToString() + "x";
        // Maps 0–100 onto the bar's 0–1 fill, so 35 ink gives 0.35.
        inkBar.fillAmount = ink / 100;
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            DrawMode();
        }

        // Drawing happens while time is paused, so new dots are not moved by physics until draw
        // mode ends.
        if (drawmode && !UIBut && ink > 0f)
        {
            if (Input.GetMouseButton(0))
            {

                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    cont = null;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // Physics.Raycast only hits 3D colliders, so a press counts only where one
                    // lies under the pointer. Its hit point is then used for 2D queries.
                    if (Physics.Raycast(ray, out hit))
                    {
                        // A Dot within 0.17 of the press picks the line to continue; if there are
                        // several, the last one found wins.
                        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.17f);

                        if (cols != null)
                        {
                            foreach (Collider2D col in cols)
                            {
                                if (col.tag.Equals("Dot"))
                                {
                                    cont = col.transform.root.gameObject;
                                }
                            }
                        }
                        if (cont == null)
                        {
                            // Otherwise a new container is made at the press point, unparented so
                            // it is a root that later root lookups find.
                            cont = Instantiate(container, hit.point, Quaternion.identity);
                            cont.transform.SetParent(null);
                        }
                        GameObject clone = Instantiate(dot, hit.point, Quaternion.identity);
                        ink -= 0.035f;
                        clone.transform.parent = cont.transform;
                        position = hit.point;
                    }
                }
                else if (cont != null)
                {
                    // Holding the button after the press extends cont toward the pointer.
                    RaycastHit hit;

                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Steps 0.15 toward the pointer until within √0.05 ≈ 0.22 of it. With the
                        // last dot at x 0 and the pointer at x 1, this places six dots from 0.15
                        // through 0.90, costing 0.21 ink. Each step is shorter than the stop
                        // distance, so the loop always ends short of the pointer.
                        while (Vector3.SqrMagnitude(hit.point - position) >= 0.05f)
                        {
                            // Tested at the pointer, not at the new dot, and repeated on each
                            // step.
                            Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.17f);

                            if (cols != null)
                            {
                                foreach (Collider2D col in cols)
                                {
                                    // Once reparented, the other line's root becomes cont, so this
                                    // test skips its dots on later steps and the line is merged
                                    // only once.
                                    if (col.tag.Equals("Dot") && col.transform.root != cont.transform)
                                    {

                                        // The merged line loses its own joint, body, LineScript
                                        // and audio, then moves as a child of cont.
                                        if (col.transform.root.GetComponent<HingeJoint2D>() != null)
                                        {
                                            Destroy(col.transform.root.GetComponent<HingeJoint2D>());
                                        }
                                        if (col.transform.root.GetComponent<Rigidbody2D>() != null)
                                        {
                                            Destroy(col.transform.root.GetComponent<Rigidbody2D>());
                                        }
                                        if (col.transform.root.GetComponent<LineScript>() != null)
                                        {
                                            Destroy(col.transform.root.GetComponent<LineScript>());
                                        }
                                        if (col.transform.root.GetComponent<AudioSource>() != null)
                                        {
                                            Destroy(col.transform.root.GetComponent<AudioSource>());

                                        }
                                        col.transform.root.SetParent(cont.transform);

                                    }
                                }
                            }

                            Vector3 pos = position + 0.15f * Vector3.Normalize(hit.point - position);
                            GameObject clone = Instantiate(dot, pos, Quaternion.identity);
                            ink -= 0.035f;
                            clone.transform.parent = cont.transform;
                            position = pos;
                        }
                    }


                }
            }
            // Touch handles only the Began phase, so each touch adds dots in one straight run from
            // the last dot to the touch point instead of tracing the finger.
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                    if (Physics.Raycast(ray, out hit))
                    {
                        // Queried once, before the loop, at the touch point.
                        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.17f);
                        // With no line in progress, the touch starts a new line with a single dot.
                        // Unlike a mouse press, it does not look for an existing line to continue.
                        if (cont == null)
                        {
                            cont = Instantiate(container, hit.point, Quaternion.identity);
                            cont.transform.SetParent(null);
                            GameObject clone = Instantiate(dot, hit.point, Quaternion.identity);
                            ink -= 0.035f;
                            
                            clone.transform.parent = cont.transform;
                            position = hit.point;
                        }
                        else
                        {


                            // Uses the same stepping as the mouse path, but stops within √0.1 ≈
                            // 0.32 of the touch.
                            while (Vector3.SqrMagnitude(hit.point - position) >= 0.1f)
                            {


                                if (cols != null)
                                {
                                    foreach (Collider2D col in cols)
                                    {
                                        if (col.tag.Equals("Dot") && col.transform.root != cont.transform)
                                        {

                                            if (col.transform.root.GetComponent<HingeJoint2D>() != null)
                                            {
                                                Destroy(col.transform.root.GetComponent<HingeJoint2D>());
                                            }
                                            if (col.transform.root.GetComponent<Rigidbody2D>() != null)
                                            {
                                                Destroy(col.transform.root.GetComponent<Rigidbody2D>());
                                            }
                                            if (col.transform.root.GetComponent<LineScript>() != null)
                                            {
                                                Destroy(col.transform.root.GetComponent<LineScript>());
                                            }
                                            if (col.transform.root.GetComponent<AudioSource>() != null)
                                            {
                                                Destroy(col.transform.root.GetComponent<AudioSource>());
                                            }
                                            col.transform.root.SetParent(cont.transform);

                                        }
                                    }
                                }

                                Vector3 pos = position + 0.15f * Vector3.Normalize(hit.point - position);
                                GameObject clone = Instantiate(dot, pos, Quaternion.identity);
                                ink -= 0.035f;
                                clone.transform.parent = cont.transform;
                                position = pos;
                            }
                        }
                    }


                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // Lifting the finger ends the line, so the next touch starts a fresh one.
                    cont = null;
                }
            }

        }
        // Erasing is not limited to draw mode and needs at least one eraser.
        if (!UIBut && erasers > 0)
        {
            if (Input.GetMouseButtonDown(1))
            {
                bool hitDot = false;
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // A tighter 0.1 radius than the 0.17 used to pick lines while drawing.
                    Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.1f);

                    if (cols != null)
                    {
                        foreach (Collider2D col in cols)
                        {
                            if (col.tag.Equals("Dot"))
                            {
                                hitDot = true;
                                Transform[] children = col.transform.root.GetComponentsInChildren<Transform>();

                                // Sparks go only at dots more than √0.5 ≈ 0.71 from the last
                                // spark, which along a straight line of dots 0.15 apart is every
                                // fifth dot. Because the search starts from the world origin, a
                                // first dot within 0.71 of it gets no spark.
                                Vector3 dotPos = Vector3.zero;

                                foreach (Transform t in children)
                                {
                                    if (t.tag == "Dot" && Vector3.SqrMagnitude(dotPos - t.transform.position) > 0.5f)
                                    {
                                        dotPos = t.transform.position;
                                        Instantiate(Resources.Load("Sparks"), t.transform.position, Quaternion.identity);
                                    }
                                }

                                // Removes the whole line. Destroy takes effect at frame end, so
                                // other dots of the same line still found in cols repeat the
                                // sparks.
                                Destroy(col.transform.root.gameObject);
                            }
                        }
                    }
                }
                // However many dots or lines were hit, one click spends one eraser.
                if (hitDot)
                {
                    erasers--;
                }
            }
            if (Input.touchCount == 1)
            {
                // tapCount stays 2 through every frame of the second tap, so this block runs on
                // each of those frames. Once the line is gone, later frames find no dot and spend
                // nothing.
                if (Input.GetTouch(0).tapCount == 2)
                {
                    bool hitDot = false;
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    if (Physics.Raycast(ray, out hit))
                    {
                        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(hit.point.x, hit.point.y), 0.1f);
                        if (cols != null)
                        {
                            foreach (Collider2D col in cols)
                            {
                                if (col.tag.Equals("Dot"))
                                {
                                    hitDot = true;

                                    Transform[] children = col.transform.root.GetComponentsInChildren<Transform>();

                                    Vector3 dotPos = Vector3.zero;

                                    foreach (Transform t in children)
                                    {
                                        if (t.tag == "Dot" && Vector3.SqrMagnitude(dotPos - t.transform.position) > 0.5f)
                                        {
                                            dotPos = t.transform.position;
                                            Instantiate(Resources.Load("Sparks"), t.transform.position, Quaternion.identity);
                                        }
                                    }


                                    Destroy(col.transform.root.gameObject);
                                }
                            }
                        }
                    }
                    if (hitDot)
                    {
                        erasers--;
                    }
                }

            }
        }

    }

    /// <summary>
    /// Entering draw mode requires that time is not already stopped; it then pauses the game and
    /// tints two overlay images (alpha 50 and 65 of 255). Leaving raises Calculate first, while
    /// still paused, then resumes at timeScale 1 and clears both overlays.
    /// </summary>
    public void DrawMode()
    {
        if (!drawmode)
        {
            if (Time.timeScale != 0)
            {
                drawmode = true;
                Time.timeScale = 0;
                GameObject.Find("DrawModeImage").GetComponent<Image>().color = new Color32(255, 255, 255, 50);
                GameObject.Find("DrawModeImage1").GetComponent<Image>().color = new Color32(255, 255, 255, 65);
            }
        }
        else
        {
            ButtonReleased();
            drawmode = false;
            Time.timeScale = 1;
            GameObject.Find("DrawModeImage").GetComponent<Image>().color = Color.clear;
            GameObject.Find("DrawModeImage1").GetComponent<Image>().color = Color.clear;
        }
    }

    /// <summary>
    /// A null check is needed because an event with no subscribers is null.
    /// </summary>
    public void ButtonReleased()
    {
        if (Calculate != null)
        {
            Calculate();
        }
    }
    /// <summary>
    /// Blocks drawing and erasing in Update until UIButtonReleased clears the flag.
    /// </summary>
    public void UIButtonPressed()
    {
        UIBut = true;
    }

    public void UIButtonReleased()
    {
        UIBut = false;
    }

}
