/*
 * Empty MonoBehaviour: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class Artillery : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
