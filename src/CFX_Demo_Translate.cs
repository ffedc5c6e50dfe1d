/*
 * Moves this object along direction (in its own space) at speed units per second.
 * CFX_AutoStopLoopedEffect disables it when the effect stops.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
    public float speed = 30f;
    public Vector3 direction = Vector3.forward;

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);
    }
}
