/*
 * A component whose Start and Update callbacks are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class StoryUIController : MonoBehaviour
{
    void Start()
    {
           
    }

    void Update()
    {
        
    }
}
