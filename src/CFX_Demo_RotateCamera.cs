/*
 * Orbits this object around rotationCenter about the world up axis at speed degrees per second.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
    public Transform rotationCenter; //Where the camera will rotate
    public float speed = 30f; //How fast the camera is rotating
    /// <summary>
    /// This flag is static, so one assignment pauses or resumes every instance.
    /// </summary>
    public static bool rotating = true;

    void Update()
    {
        //If the boolean is true, rotate the Camera
        if (rotating == true)
        {
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
        }
    }
}
