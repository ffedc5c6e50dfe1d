/*
 * Orbits the camera around target, driven by CnControls touch axes, with two-finger pinch zoom.
 * Start takes the target's yaw and pitch and places a hidden marker under it; LateUpdate applies
 * drag and pinch, clamps distance, and rebuilds the camera pose from x, y and distance. Once both
 * axes have been idle for 5 seconds, the rotation eases toward the marker's rotation until input
 * resumes.
 */
using UnityEngine;
using CnControls;

public class RCCCameraOrbit : MonoBehaviour
{
    //The camera target.
    public Transform target;
    public float distance = 10.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -5.0f;
    public float yMaxLimit = 80.0f;

    public float heightKoef = 2;
    public float minDist = 10;
    public float maxDist = 50;

    private float x = 0.0f;
    private float y = 0.0f;

    private Transform transform;
    private Transform playerTransform;
    private Vector3 angles;
    private Transform startPosition;
    private Quaternion rotation;
    private Vector3 position;

    /// <summary>
    /// Starts true and is reset on every idle frame, so the first pressed frame after idle does not
    /// rotate.
    /// </summary>
    private bool isFirstTap = true;
    /// <summary>
    /// isCanSetPosition allows one pending 5-second timer per idle period; isSetPositionNow turns
    /// on easing and is cleared while input is active.
    /// </summary>
    private bool isCanSetPosition = true;
    private bool isSetPositionNow = true;

    private float xAxis;
    private float yAxis;

    // for pinch
    private Touch touchZero;
    private Touch touchOne;
    private Vector2 touchZeroPrevPos;
    private Vector2 touchOnePrevPos;
    private float prevTouchDeltaMag;
    private float touchDeltaMag;
    private float deltaMagnitudeDiff;
    // pinch

    public float k = 1;

    private int xK = 10;
    private int yK = 5;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void Start()
    {
        playerTransform = target;
        Init();
    }

    public void Init()
    {
        angles = playerTransform.rotation.eulerAngles;
        x = angles.y;
        // Adds heightKoef * 8 degrees of pitch: 16 with the default 2.
        y = angles.x + heightKoef * 8;

        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;

        CreateStartPositionObject();
        Invoke("SaveStartPosition", 1f);
    }

    /// <summary>
    /// An invisible cube with its collider off is parented to the player, keeping its world
    /// position, and turned to face the player; it then moves with the player and provides the rest
    /// rotation for SetPosition.
    /// </summary>
    private void CreateStartPositionObject()
    {
        startPosition = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
        startPosition.GetComponent<MeshRenderer>().enabled = false;
        startPosition.GetComponent<Collider>().enabled = false;
        startPosition.SetParent(playerTransform);
        startPosition.LookAt(playerTransform);
        startPosition.name = "CamStartPosition";
    }
    private void SaveStartPosition()
    {

    }

    void LateUpdate()
    {
        if (target)
        {
            rotation = transform.rotation;
            position = transform.position;
            if (Input.GetMouseButton(0))
            {
                if (isFirstTap)
                {
                    isFirstTap = false;
                }
                else
                {
                    // With full deflection and the default xSpeed, a one-finger drag changes yaw
                    // by 5 degrees per frame (250 × 0.02).
                    if (Input.touchCount < 2)
                    {
                        xAxis = Mathf.Clamp(CnInputManager.GetAxis("HorizontalTouch"), -1f, 1f);
                        yAxis = Mathf.Clamp(CnInputManager.GetAxis("VerticalTouch"), -1f, 1f);

                        x += xAxis * xSpeed * 0.02f;
                        y += -yAxis * ySpeed * 0.02f;

                        y = ClampAngle(y, yMinLimit, yMaxLimit);
                    }
                    // --------------- 2 FINGER TOUCH -------------- //
                    else if (Input.touchCount == 2)
                    {
                        // Store both touches.
                        touchZero = Input.GetTouch(0);
                        touchOne = Input.GetTouch(1);

                        // Find the position in the previous frame of each touch.
                        touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                        touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                        // Find the magnitude of the vector (the distance) between the touches in each frame.
                        prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                        touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                        // Find the difference in the distances between each frame.
                        deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                        // Fingers closing by 20 pixels increase distance by 10.
                        distance += deltaMagnitudeDiff * 0.5f;
                    }
                }
            }

            distance = Mathf.Clamp(distance, minDist, maxDist);

            // Idle means both touch axes are within 0.1 of zero. SetPosition is called on each
            // idle frame but acts only once the timer has set isSetPositionNow.
            if (Mathf.Abs(CnInputManager.GetAxis("HorizontalTouch")) <= 0.1f && Mathf.Abs(CnInputManager.GetAxis("VerticalTouch")) <= 0.1f)
            {
                SetPosition();
                isFirstTap = true;
                if (isCanSetPosition)
                {
                    isCanSetPosition = false;
                    Invoke("StartSetPosition", 5f);
                }
            }
            else
            {
                // Any input cancels easing and lets the next idle period start a new timer.
                isSetPositionNow = false;
                isCanSetPosition = true;
            }

            // x and y hold either the drag result or the eased angles from SetPosition, so the
            // pose is always rebuilt from them.
            rotation = Quaternion.Euler(y, x, 0);
            position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position + (Vector3.up * heightKoef);

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    void StartSetPosition()
    {
        isSetPositionNow = true;
    }

    /// <summary>
    /// Moves a fraction deltaTime × k of the remaining angle each frame; with k 1 at 60 fps that is
    /// about 1.7%. x and y are then read back from eulerAngles, which lie in [0, 360).
    /// </summary>
    void SetPosition()
    {
        if (isSetPositionNow)
        {
            if (!transform)
            {
                transform = GetComponent<Transform>();
            }

            transform.rotation = Quaternion.Lerp(transform.rotation, startPosition.rotation, Time.deltaTime * k);
            x = transform.rotation.eulerAngles.y;
            y = transform.rotation.eulerAngles.x;
        }
    }

    /// <summary>
    /// Wraps by at most one turn before clamping: -370 becomes -10, then clamps to min.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }
}
