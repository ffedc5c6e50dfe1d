/*
 * Collects every collider under this object once in Awake so Change can move them all to a given
 * layer together.
 */
using UnityEngine;

public class ChangeLayer : MonoBehaviour
{
    private Collider[] colliders;

    private void Awake()
    {
        colliders = GetComponentsInChildren<Collider>();
    }

    public void Change(int value)
    {
        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].gameObject.layer = value;
        }
    }
}
