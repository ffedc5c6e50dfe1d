/*
 * When any collider enters its trigger, takes an effect from the particle pool, shows it one unit
 * above, and destroys itself.
 */
using UnityEngine;

public class DestroyableObject : MonoBehaviour
{
    private GameObject tempGO;
    private Vector3 tempRot;
    private void OnTriggerEnter(Collider other)
    {
        tempGO = GameController.instance.locationController.destroyParticlesPool.Shoot(transform );
        // Shoot may return null; in that case no effect is shown, but the object is still
        // destroyed.
        if (tempGO != null)
        {
            tempGO.transform.position = transform.position + Vector3.up * 1;
            tempGO.SetActive(true);
        }

        Destroy(gameObject);
    }
}
