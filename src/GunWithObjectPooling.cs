/*
 * Keeps a fixed pool of maximumInstanceCount projectiles created inactive in Awake at a far-off
 * stack position. Bullets are parented under the game controller's bulletsParent and other
 * projectiles under the gun. Shoot gives the first inactive instance the weapon end and power and
 * returns its GameObject, or returns null when every instance is active.
 */
using UnityEngine;

public class GunWithObjectPooling : MonoBehaviour 
{
	public ProjectileWithObjectPooling prefab;

	public static Vector3 stackPosition = new Vector3(-9999, -9999, -9999);
	public ProjectileWithObjectPooling[] instances;
    
	private Transform transform;
    private ProjectileWithObjectPooling instance;

	public bool isBullet = true;
	public int maximumInstanceCount = 10;
	/// <summary>
	/// Fixed at 10 and passed unchanged to every projectile this gun fires.
	/// </summary>
	private float power = 10f;
    
	private void Awake()
	{
		transform = GetComponent<Transform>();

		instances = new ProjectileWithObjectPooling[maximumInstanceCount];
		for (int i = 0; i < maximumInstanceCount; i++)
		{
            if(isBullet)
                instances[i] = Instantiate(prefab, stackPosition, Quaternion.identity, GameController.instance.bulletsParent);
			else
                instances[i] = Instantiate(prefab, stackPosition, Quaternion.identity, transform);
            instances[i].gameObject.SetActive(false);
		}
	}
	
	public GameObject Shoot(Transform weaponEnd)
	{
		instance = GetNextAvailiableInstance();
		
		if (instance != null)
		{
			instance.Initialize(weaponEnd,power);
            return instance.gameObject;
		}
       return null;
    }
	
	private ProjectileWithObjectPooling GetNextAvailiableInstance()
	{
		for (int i = 0; i < maximumInstanceCount; i++)
		{
			if (!instances[i].gameObject.activeSelf)
			{
				return instances[i];
			}
		}
		return null;
	}
}
