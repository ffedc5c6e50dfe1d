/*
 * Keeps a camera orbiting its target at yaw x, pitch y and a distance, rebuilding its pose and
 * turning the target to match every LateUpdate. While the mouse button or a touch is held,
 * CnControls axes change pitch (and yaw when RotateByPlayer is set), and a two-finger pinch
 * changes distance and orthographic size together; the scroll wheel also changes distance. When
 * nothing is pressed and RotateByPlayer is off, yaw turns by itself until the camera is within 42
 * degrees of the transform passed to RotateCameraToEnemy. If no such transform was given,
 * RotateByPlayer switches on instead.
 */
using UnityEngine;
using CnControls;

public class CameraOrbit : MonoBehaviour
{

    private Camera curCam;

    public bool RotateByPlayer = false;

    private PlayerCameraControl playerCameraControl;
    //The camera target.
    public Transform target;

    public float distance = 50f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -5.0f;
    public float yMaxLimit = 80.0f;

    public float heightKoef = 2;
    public float curSize = 15;
    public float minDist = 10;
    public float maxDist = 50;

    private float x = 0.0f;
    private float y = 0.0f;

    private Transform transform;
    private Transform playerTransform;
    private Vector3 angles;
    private Transform startPosition;
    private Rigidbody playerRigidbody;
    private Quaternion rotation;
    private Vector3 position;

    private bool isFirstTap = false;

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
    private float preXEuler;
    // pinch

    private Vector2?[] oldTouchPositions = new Vector2?[2];

    private Vector2 oldTouchVector;
    private float oldTouchDistance;

    public Camera camera;

    public float zoomSpeed = 0.3f;

    Vector3 tempV3Rot;

    Transform battelStartAngle;

    public void Awake()
    {
        curCam = GetComponent<Camera>();
        transform = GetComponent<Transform>();

        // angles still holds its default zero vector here, so x starts at 0 and y at heightKoef *
        // 20, which is 40 degrees with the default 2.
        x = angles.y;
        y = angles.x + heightKoef * 20;

        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    void Start()
    {
        y = ClampAngle(y, yMinLimit, yMaxLimit);

        rotation = Quaternion.Euler(y, x, 0);
        // Rotating (0, 0, -distance) by Euler(y, x, 0) puts the camera distance units behind the
        // target along its view direction, raised by heightKoef.
        position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position + (Vector3.up * heightKoef);

        curCam.orthographicSize = curSize;
        transform.rotation = rotation;
        transform.position = position;

        // The target copies the camera rotation, then its pitch is zeroed so it faces the camera's
        // heading on the ground plane.
        target.rotation = rotation;

        tempV3Rot = target.localEulerAngles;
        tempV3Rot.x = 0;
        target.localEulerAngles = tempV3Rot;
    }
    void Update()
    {
    }

    public void LateUpdate()
    {
        if (target)
        {
            if (Input.GetMouseButton(0))
            {
                if (isFirstTap)
                {
                    isFirstTap = false;
                }
                else
                {
                    if (RotateByPlayer)
                        xAxis = -Mathf.Clamp(CnInputManager.GetAxis("Horizontal"), -1f, 1f);
                    yAxis = -Mathf.Clamp(CnInputManager.GetAxis("Vertical"), -1f, 1f);

                    // Axis values in [-1, 1] are scaled by speed and 0.03 per frame: full vertical
                    // deflection with ySpeed 120 moves pitch by 3.6 degrees.
                    x += xAxis * xSpeed * 0.03f;
                    y += -yAxis * ySpeed * 0.03f;

                    y = ClampAngle(y, yMinLimit, yMaxLimit);

                    // --------------- 2 FINGER TOUCH -------------- //
                    if (Input.touchCount == 2)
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

                        // deltaMagnitudeDiff is positive when the fingers close, so pinching in
                        // pushes the camera out; with zoomSpeed 0.3, a 20-pixel close adds 6 to
                        // both distance and curSize.
                        distance += deltaMagnitudeDiff * zoomSpeed;
                        curSize += deltaMagnitudeDiff * zoomSpeed;
                    }
                }
            }
            else
            {
                // With no stop reference the auto-turn cannot run, so control passes to the
                // player; this also keeps the Quaternion.Angle call below from reading a null
                // transform.
                if (battelStartAngle == null)
                {
                    RotateByPlayer = true;
                }
                if (!RotateByPlayer)
                {
                    if (Quaternion.Angle(transform.rotation, battelStartAngle.rotation) < 42)
                    {
                        RotateByPlayer = true;
                    }
                    // With the default xSpeed, yaw turns by -7.5 degrees per frame; the frame that
                    // first comes within 42 degrees still applies its step.
                    xAxis = -Mathf.Clamp(1, -1, 1);
                    x += xAxis * xSpeed * 0.03f;

                }
            }

            // Clamping happens before the scroll step, so a scroll can leave distance outside
            // [minDist, maxDist] for that frame; one notch up subtracts 4.
            distance = Mathf.Clamp(distance, minDist, maxDist);
            curSize = Mathf.Clamp(curSize, minDist, maxDist);
            if (Input.mouseScrollDelta.y != 0)
            {
                distance -= Input.mouseScrollDelta.y * 100 * 0.04f;
            }

            rotation = Quaternion.Euler(y, x, 0);
            position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position + (Vector3.up * heightKoef);

            curCam.orthographicSize = curSize;
            transform.rotation = rotation;
            transform.position = position;

            target.rotation = rotation;
            tempV3Rot = target.localEulerAngles;
            // The target takes the camera's yaw, but its pitch comes from preXEuler instead of
            // from the camera.
            tempV3Rot.x = preXEuler;
            target.localEulerAngles = tempV3Rot;
        }
    }

    /// <summary>
    /// Wraps the angle by at most one turn, then clamps: 370 becomes 10, while 800 becomes 440 and
    /// then clamps to max.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Only stores the reference; auto-turning toward it also needs RotateByPlayer to be false.
    /// </summary>
    public void RotateCameraToEnemy(Transform target)
    {
        battelStartAngle = target;
    }
}
