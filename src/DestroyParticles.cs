/*
 * Each time it is enabled, emits 20 particles and then deactivates its object once the system's
 * duration has passed.
 */
using UnityEngine;

public class DestroyParticles : MonoBehaviour
{
    private float lifeTime;
    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        lifeTime = ps.duration;
    }

    private void OnEnable()
    {
        ps.Emit(20);

        Invoke("Deactivate", lifeTime);
    }

    private void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
