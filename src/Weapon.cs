/*
 * Aims and fires one gun of a bot, turning turret and barrel with DOTween. A single muzzle-flash
 * effect made in Awake is reused for every shot, and shots go through the GunWithObjectPooling on
 * the same object. The SetBullet methods write damage, team and range to the Bullet of every
 * pooled instance. Two static helpers give the signed side and signed angle between directions.
 */
using UnityEngine;
using DG.Tweening;

public class Weapon : MonoBehaviour {
	public Transform weaponEndTransform;
	public Transform turretTransform;
    public Transform turrentBarrelTransform;
	
	public GameObject fireEffectGO;

	public float rotationSpeed = 50;
	
	public int emitRate = 3;
	
	private GunWithObjectPooling pool;
	
	private Tween rotateTween;
	private Tween rotateBarrelTween;

	private Vector3 turretLookPoint;
	private Vector3 barrelLookPoint;
	
	private Transform tempExplosionTransform;
	private GameObject tempExplosionGO;
	private ParticleSystem[] tempExplosionParticles;

	private float angleAroundAxis;

	private Vector3 fireEffectRotation = new Vector3(90, 0, 0);

	void Awake(){
		pool = GetComponent<GunWithObjectPooling>();

		// One flash effect per weapon, parented at the muzzle and left inactive until the first
		// shot.
		tempExplosionGO = Instantiate(fireEffectGO);
		tempExplosionGO.transform.localScale = new Vector3(1, 1, 1);
		tempExplosionTransform = tempExplosionGO.transform;
		tempExplosionTransform.SetParent(weaponEndTransform);
		tempExplosionTransform.localPosition = Vector3.zero;

		tempExplosionParticles = tempExplosionGO.GetComponentsInChildren<ParticleSystem>();

		tempExplosionGO.SetActive(false);
	}

	void Start () {
		
	}

	public void SetBulletDamage(float damage){
		for(int i = 0; i < pool.instances.Length; i++){
			pool.instances[i].GetComponent<Bullet>().damage = damage;
		}
	}
	
	public void SetBulletTeamId(int teamId){
		for(int i = 0; i < pool.instances.Length; i++){
			pool.instances[i].GetComponent<Bullet>().teamId = teamId;
		}
	}

	public void SetBulletRange(float range, BotType botType){
	    switch(botType){
	        case BotType.Tank:
	            // Tanks get at least 100 (60 becomes 100, 150 stays), flyers always 100, Zenitk
	            // double (40 becomes 80); other types keep the given range.
	            if(range < 100)
	                range = 100; 
	                break;
	        case BotType.Fly: 
	            range = 100f;
	                break;
	        case BotType.Zenitk:
	                range *= 2f;
	                break;
	    }

		for(int i = 0; i < pool.instances.Length; i++){
			pool.instances[i].GetComponent<Bullet>().range = range;
		}
	}

	public void RotateTurretToTarget(Transform target, float duration){
		if (rotateTween != null)
		{
			rotateTween.Kill();
		}
		
		turretLookPoint = target.position;
		

 		// The turret takes 99% of the duration and the barrel the last 1%: for 1 second, 0.99 s
 		// and 0.01 s.
 		rotateTween = turretTransform.DOLookAt(turretLookPoint, duration * 0.99f).OnComplete(()=> {
			if(rotateBarrelTween != null){
				rotateBarrelTween.Kill();
			}

			// The barrel aims at the turret's horizontal point but at the target's height at that
			// moment, raised by 0.04.
			barrelLookPoint = target.position;
			barrelLookPoint.x = turretLookPoint.x;
			barrelLookPoint.z = turretLookPoint.z;

			barrelLookPoint.y += 0.04f;
			rotateBarrelTween = turrentBarrelTransform.DOLookAt(barrelLookPoint, duration * 0.01f);
		});
	}

	public void Fire(Transform target, BotType botType){

		// Solder weapons keep their current flash scale; all others are reset to 1.
		if(botType != BotType.Solder){
			tempExplosionGO.transform.localScale = new Vector3(1, 1, 1);
		}

		tempExplosionGO.SetActive(true);
		
		if(GameController.instance.isStartShooting == false){
			GameController.instance.isStartShooting = true;
		}
		
		for (int i = 0; i < tempExplosionParticles.Length; i++)
		{
			tempExplosionParticles[i].Emit(emitRate);
		}

		pool.Shoot(weaponEndTransform);
	}


	/// <summary>
	/// Returns the side of targetDir relative to fwd around up: with world up, forward against
	/// right gives 1, against left -1, and 0 when they are parallel.
	/// </summary>
	public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
{
    Vector3 perp = Vector3.Cross(fwd, targetDir);
    float dir = Vector3.Dot(perp, up);
     
    if (dir > 0.0f) {
        return 1.0f;
    } else if (dir < 0.0f) {
        return -1.0f;
    } else {
        return 0.0f;
    }
}

/// <summary>
/// With dirA forward, dirB right and axis up, the projected angle is 90 and the cross product
/// points up, so the result is +90.
/// </summary>
static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis) {
        // Project A and B onto the plane orthogonal target axis
        dirA = dirA - Vector3.Project (dirA, axis);
        dirB = dirB - Vector3.Project (dirB, axis);
         
        // Find (positive) angle between A and B
        float angle = Vector3.Angle (dirA, dirB);
         
        // Return angle multiplied by 1 or -1
        return angle * (Vector3.Dot (axis, Vector3.Cross (dirA, dirB)) < 0 ? -1 : 1);
}
}
