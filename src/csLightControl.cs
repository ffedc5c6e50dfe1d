/*
 * After Delay seconds, lowers the light's intensity by Down per second and clamps it at zero.
 */
using UnityEngine;

public class csLightControl : MonoBehaviour
{


    public Light _lihgt;
    public float Delay = 0.5f;
    public float Down = 1f;

    float _time;

    void Update()
    {

        _time += Time.deltaTime; 
        if (_time > Delay)
        {
            if (_lihgt.intensity > 0)
            {
                // With Down set to 1, an intensity of 2 reaches zero two seconds after Delay.
                _lihgt.intensity -= Time.deltaTime * Down;
            }

            if (_lihgt.intensity <= 0)
            {

                _lihgt.intensity = 0;

            }

        }

    }
}
