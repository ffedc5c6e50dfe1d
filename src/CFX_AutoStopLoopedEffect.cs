/*
 * Stops the particle system, including child systems, effectDuration seconds after each enable. It
 * also disables a CFX_Demo_Translate on the same object if one exists.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f; //How long the effect should last
    private float RTimer; //Real timer
    void OnEnable()
    {
        // Resetting the timer here means each re-enable runs the full duration again.
        RTimer = effectDuration; //the real timer is set to the effect duration's amount
    }
    void Update()
    {
        //Checks, if the Real timer is more then 0. If so, it subtracts the delta time from it.
        if (RTimer > 0)
        {
            RTimer -= Time.deltaTime;
            // The stop runs once, since the outer check fails once the timer reaches zero.
            if (RTimer <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate trans = gameObject.GetComponent<CFX_Demo_Translate>();
                if (trans != null) trans.enabled = false;
            }
        }
    }
}
