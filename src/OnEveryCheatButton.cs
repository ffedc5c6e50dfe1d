/*
 * Keeps its object active only in development builds and deactivates it on Start otherwise.
 */
using UnityEngine;

public class OnEveryCheatButton : MonoBehaviour
{

    void Start()
    {
        gameObject.SetActive(Debug.isDebugBuild);
    }
}
