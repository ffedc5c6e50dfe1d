/*
 * Flies an aircraft bot level toward its target's position, then, once within 5 units, switches to
 * circling with a fixed roll. Every frame it also spins its propellers and damages itself on
 * anything just ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Plane : MonoBehaviour {
	public float speed = 20f;
	private Vector3 getedTargetRotation = new Vector3(0f, 0f, -20f); 

	private Bot bot;
	private Transform transform;
	private int rotateModif;

	public Transform[] propellerTransforms;
	private Vector3[] propellerRotations;
	public Vector3 propellerRotationVector;
	
	private WaitForSeconds checkDelay = new WaitForSeconds(1f);

	private Vector3 tempV3;
	public bool isGetTarget;
	private Vector3 rotationE;

	void Awake(){
		transform = GetComponent<Transform>();
		bot = GetComponent<Bot>();

		// A random sign, -1 or 1, fixed for this plane's lifetime, sets which way it circles and
		// rolls.
		rotateModif = Random.Range(0, 2) == 0 ? -1 : 1;

		// Propeller angles are accumulated in this array and written out each frame, not read back
		// from the transforms.
		propellerRotations = new Vector3[propellerTransforms.Length];
		for (int i = 0; i < propellerRotations.Length; i++)
		{
			propellerRotations[i] = propellerTransforms[i].localEulerAngles;
		}
	}

	void Start() {

	}

    void Update() {
		RotatePropellers();

		if(bot.target){
			if(!isGetTarget){
				tempV3 = bot.target.position;
				// Replacing the target's height with the plane's own keeps the approach level.
				tempV3.y = transform.position.y;
				transform.position += (tempV3- transform.position).normalized * speed * Time.deltaTime;
				transform.LookAt(tempV3);

				if((transform.position - tempV3).magnitude < 5f){
					isGetTarget = true;
				}
			}else{
				transform.position += transform.forward * speed * Time.deltaTime;

				rotationE = transform.eulerAngles;
				rotationE.x = 0f;
				rotationE.z = rotateModif * getedTargetRotation.z;
				// Yaw turns speed degrees per second, so at the default 20 a full circle takes 18
				// seconds; roll is held at 20 degrees with the same sign.
				rotationE.y += rotateModif * speed * Time.deltaTime;
				rotationE.y = ClampAngle(rotationE.y);
				transform.eulerAngles = rotationE;
			}
		}
		
		// The ray starts 3 units ahead and reaches 1 unit further; any collider there changes
		// armor by minus twice maxArmor.
		if(Physics.Raycast(transform.position + transform.forward * 3f, transform.forward * speed * Time.deltaTime, 1f)){
			if(bot.maxArmor > 0f){
				bot.ChangeArmor(-bot.maxArmor*2f);
			}	
		}
    }

	private IEnumerator CheckObstacle(){
		while(bot.enabled){
			
			yield return checkDelay;
		}
	}

	private float ClampAngle(float a){
		// Wraps by a single turn only: 365 becomes 5 and -370 becomes -10, but 725 becomes 365.
		if (a > 360)
		{
			return a - 360;
		}
		else if(a < -360)
		{
			return a + 360;
		}

		return a;
	}

	private void RotatePropellers(){
		for (int i = 0; i < propellerRotations.Length; i++)
		{
			propellerRotations[i] += propellerRotationVector * speed * Time.deltaTime;

			propellerTransforms[i].localEulerAngles = propellerRotations[i];
		}
	}
}
