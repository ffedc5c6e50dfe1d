/*
 * Destroys its GameObject the frame Z, X or C is pressed.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z) ||
           Input.GetKeyDown(KeyCode.X) ||
           Input.GetKeyDown(KeyCode.C))
        {
            Destroy(transform.gameObject);
        }
    }
}
