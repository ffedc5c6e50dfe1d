/*
 * Turns this object every frame to face the main camera.
 */
using UnityEngine;

public class Looking : MonoBehaviour {
    void Update()
    {
        gameObject.transform.LookAt(Camera.main.transform);
    }
}
