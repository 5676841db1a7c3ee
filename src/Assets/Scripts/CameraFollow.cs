/*
 * Keeps the camera chasing target each physics step with a small upward offset. It also lets the
 * player zoom the orthographic view by pinching, only while the player's body has no horizontal
 * speed, or by scrolling.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

	//VARIABLES
	float interpVelocity;
	public GameObject target;
	Vector3 offset = new Vector3 (0, 0.15f, 0);
	Vector3 targetPos;
    public float orthoZoomSpeed = 0.05f;
    /// <summary>
    /// Body of the Player-tagged object found in Start. It only gates pinch zoom, while following
    /// uses target.
    /// </summary>
    Rigidbody2D rb;
    private Camera mycamera;
	// Use this for initialization
	void Start ()
	{
        rb = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
        mycamera = GetComponent<Camera> ();
		targetPos = transform.position;
	}

	void FixedUpdate()
	{
		if (target)
		{
			Vector3 posNoZ = transform.position;
			// Giving the probe the target's z leaves targetDirection flat, so the camera keeps its
			// own depth.
			posNoZ.z = target.transform.position.z;

			Vector3 targetDirection = (target.transform.position - posNoZ);

			interpVelocity = targetDirection.magnitude * 15f;

			// The step is distance × 15 × deltaTime, so a distance of 4 at a 0.02 s step gives 1.2
			// units.
			targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime); 

			// Lerping halfway moves the camera half of that step plus half the offset on each
			// call.
			transform.position = Vector3.Lerp( transform.position, targetPos + offset, 0.5f);
		}
	}
    void Update()
    {

        if (Input.touchCount == 2)
        {
            // The check is for exact zero, so any horizontal drift of the player disables
            // pinching.
            if (rb.velocity.x == 0)
            {
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                if (mycamera.orthographic)
                {
                    // A positive difference, from fingers moving together, enlarges
                    // orthographicSize and shows more of the scene.
                    mycamera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
                    // Keep the orthographic size between 6 and 12.
                    mycamera.orthographicSize = Mathf.Max(mycamera.orthographicSize, 6);
                    if (mycamera.orthographicSize > 12)
                    {
                        mycamera.orthographicSize = 12;
                    }
                }
            }
        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0) // forward
        {
            mycamera.orthographicSize -= orthoZoomSpeed;
            mycamera.orthographicSize = Mathf.Max(mycamera.orthographicSize, 6);
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0) // back
        {
            mycamera.orthographicSize += orthoZoomSpeed;
            // Scrolling back allows sizes up to 14, above the pinch limit of 12.
            mycamera.orthographicSize = Mathf.Min(mycamera.orthographicSize, 14);
        }
    }

}
