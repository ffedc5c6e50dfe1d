/*
 * Pans the camera across the map by a one-finger or mouse drag, moving it opposite to the drag
 * along its own axes. Afterwards, while the press lasts, any coordinate outside the limits is
 * nudged back by 20 units per frame.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
    Transform m_transform;
    Vector2?[] oldTouchPositions = new Vector2?[2];
    Vector2 oldTouchVector;
    float oldTouchDistance;
    public float modif = 20;

    public float limitZMax = 3402f;
    public float limitZMin = 770f;

    public float limitXMax = 5289f;
    public float limitXMin = 2049f;

    public float limitYMax = 220f;
    public float limitYMin = 50f;


    // Use this for initialization
    void Start()
    {
        m_transform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Releasing clears the stored position, so the next press starts without a jump.
        if (Input.touchCount == 0 && !Input.GetMouseButton(0))
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if (Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            // The first frame of a press, or one following two stored touches, only records the
            // position.
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                if (Input.touchCount > 0)
                    oldTouchPositions[0] = Input.GetTouch(0).position;
                else
                    oldTouchPositions[0] = Input.mousePosition;
                oldTouchPositions[1] = null;
            }
            else
            {
                Vector2 newTouchPosition;
                if (Input.touchCount > 0)
                    newTouchPosition = Input.GetTouch(0).position;
                else
                    newTouchPosition = Input.mousePosition;

                // Pixel movement becomes world movement through orthographicSize / pixelHeight ×
                // modif: with size 15, height 1080 and modif 20, a 100-pixel drag moves about 27.8
                // units.
                m_transform.position += m_transform.TransformDirection((Vector3)((oldTouchPositions[0].Value - newTouchPosition) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight * modif));

                oldTouchPositions[0] = newTouchPosition;
            }

            Vector3 updPos = m_transform.position;

            // Limits are tested on localPosition but corrected in world position, by 20 units per
            // frame rather than a hard clamp, so the camera can stay outside for several frames.
            if (m_transform.localPosition.z > limitZMax)
            {
                updPos.z = m_transform.position.z - 20;
            }
            else if (m_transform.localPosition.z < limitZMin)
            {
                updPos.z = m_transform.position.z + 20;
            }

            if (m_transform.localPosition.x > limitXMax)
            {
                updPos.x = m_transform.position.x - 20;
            }
            else if (m_transform.localPosition.x < limitXMin)
            {
                updPos.x = m_transform.position.x + 20;
            }

            if (m_transform.localPosition.y > limitYMax)
            {
                updPos.y = m_transform.position.y - 20;
            }
            else if (m_transform.localPosition.y < limitYMin)
            {
                updPos.y = m_transform.position.y + 20;
            }

            m_transform.position = updPos;
        }

    }
}
