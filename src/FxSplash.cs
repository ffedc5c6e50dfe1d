/*
 * On collision, hides the mesh, stops the trail and plays the splash. It then destroys the object
 * two seconds later so the splash can finish.
 */
using UnityEngine;

public class FxSplash : MonoBehaviour
{
    Rigidbody rb;
    public ParticleSystem Ps_Splash;
    public ParticleSystem Ps_Trail;
    private MeshRenderer mh;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        mh = GetComponent<MeshRenderer>();
    }

    private void OnCollisionEnter(Collision collision)
    {

        mh.enabled = false;
        Ps_Trail.Stop();
        Ps_Splash.Play();
        Invoke("DestroyFx", 2f);

    }
    void DestroyFx()
    {

        Destroy(gameObject);

    }

}
