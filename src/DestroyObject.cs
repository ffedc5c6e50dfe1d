/*
 * On each enable, destroys the object after delay seconds or, with isNeedDeactivate set, only
 * deactivates it so it can be enabled again.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public bool isNeedDeactivate;
    public float delay = 4.0f;

	void OnEnable ()
    {
        if (!isNeedDeactivate)
        {
            Destroy(gameObject, delay);
        }
        else
        {
            Invoke("Deactivate", delay);
        }
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
