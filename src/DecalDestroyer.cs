/*
 * Waits lifeTime seconds in a coroutine Start, then destroys its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecalDestroyer : MonoBehaviour
{
    public float lifeTime = 5.0f;

    System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(this.gameObject);
    }
}
