/*
 * Places a pooled projectile at a muzzle transform's position and rotation, then reactivates it
 * and every child captured in Awake.
 */
using UnityEngine;

public class ProjectileWithObjectPooling : MonoBehaviour
{
	private GameObject[] childsGOs;
	private Transform transform;

	void Awake(){
		transform = GetComponent<Transform>();

		childsGOs = new GameObject[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{
			childsGOs[i] = transform.GetChild(i).gameObject;
		}
	}

    public void Initialize(Transform parent, float speed)
    {
		if(transform == null){
			transform = GetComponent<Transform>();
		}
        transform.position = parent.position;
        transform.rotation = parent.rotation;

        // Activating before the loop matters: for a never-activated instance this runs Awake,
        // which fills childsGOs.
        gameObject.SetActive(true);

		for (int i = 0; i < childsGOs.Length; i++)
		{
			childsGOs[i].SetActive(true);
		}
    }
}
