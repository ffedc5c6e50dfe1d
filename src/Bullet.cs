/*
 * A pooled projectile that settles its hits the moment it is enabled and afterwards only flies for
 * show. OnEnable casts rays in the way attackType sets, damages the first enemy, or every enemy
 * for a bomb, with a delay equal to the travel time, and schedules Deactivate for when the flight
 * would end. Update moves the bullet along the captured direction. Deactivate plays the explosion
 * made once in Awake and disables the object so its pool can reuse it.
 */
using System.Linq;
using UnityEngine;

public class Bullet : MonoBehaviour 
{
    public int teamId;
    public GameObject[] explosions;

    public float damage;
    public float speed = 50.0f;
    public float range = 100.0f;

    public AttackType attackType;
    /// <summary>
    /// Hides Component.transform and is cached in Awake.
    /// </summary>
    private Transform transform;
    public float bombRadius = 3.0f;
    public int emitRate = 3;
    public bool isBomb = false;

    /// <summary>
    /// Set by the Sphere and Cone raycasts and read when a bomb measures its flight distance.
    /// </summary>
    private RaycastHit hit;
    private RaycastHit[] hits;
    private Bot hitedBot;
    private float flightDistance;
    private Vector3 forwardDirection;

    private Transform tempExplosionTransform;
    private GameObject tempExplosionGO;
    private ParticleSystem[] tempExplosionParticles;

    private void Awake ()
	{
		transform = GetComponent<Transform> ();
        if (explosions.Length != 0)
        {
            // One explosion prefab is picked at random per bullet and reused on every Deactivate.
            tempExplosionGO = Instantiate(explosions[Random.Range(0, explosions.Length)]);
            tempExplosionTransform = tempExplosionGO.transform;
            tempExplosionParticles = tempExplosionGO.GetComponentsInChildren<ParticleSystem>();
            tempExplosionGO.SetActive(false);
        }

    }
    private void OnEnable()
    {
        // The direction is captured on enable, so a pooled bullet must be aimed before it is
        // activated.
        forwardDirection = transform.forward;
        switch (attackType)
        {
            case AttackType.Straight:
                // Every Bot-layer hit along the ray, sorted nearest first, so the loop below meets
                // the closest bot first.
                hits = Physics.RaycastAll(transform.position, forwardDirection, range, 1 << LayerMask.NameToLayer("Bot")).OrderBy(x => x.distance).ToArray();
                break;
            case AttackType.Sphere:
                // Finds the first bot on the ray, then gathers every Bot-layer collider within
                // bombRadius of that point; no ray hit yields an empty array.
                hits = Physics.Raycast(transform.position, forwardDirection, out hit, range, 1 << LayerMask.NameToLayer("Bot"))
                    ? Physics.SphereCastAll(hit.point, bombRadius, Vector3.one, 1, 1 << LayerMask.NameToLayer("Bot")) : new RaycastHit[0];
                break;
            case AttackType.Cone:
                // Eleven rays with world-x offsets from +0.25 down to -0.25 in steps of 0.05,
                // regardless of which way the bullet faces.
                forwardDirection += new Vector3(0.25f, 0f, 0f);
                hits = new RaycastHit[11];
                for (int i = 0; i < hits.Length; i++)
                {
                    Physics.Raycast(transform.position, forwardDirection, out hit, range, 1 << LayerMask.NameToLayer("Bot"));
                    hits[i] = hit;
                    forwardDirection -= new Vector3(0.05f, 0f, 0f);
                }
                forwardDirection = transform.forward;
                var hitModified = hits.ToList();
                // Entries with no collider are dropped, and repeated colliders are removed until
                // only one is left. A collider hit three times loses its first two entries and
                // keeps the last.
                for (int i = 0; i < hitModified.Count; i++)
                {
                    if (hitModified[i].collider != null)
                    {
                        if (hitModified.Count(x => x.collider == hitModified[i].collider) <= 1)
                        {
                            continue;
                        }
                    }
                    hitModified.RemoveAt(i);
                    i--;
                }
                hits = hitModified.ToArray();
                break;
        }
        // Own-team hits are skipped, and if the last entry is also friendly the plain flight
        // timeout is scheduled. A normal bullet damages the first enemy and stops; a bomb damages
        // every enemy in the array.
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                hitedBot = hits[i].collider.GetComponentInParent<Bot>();
                if (hitedBot.teamId == teamId)
                {
                    if(i == hits.Length - 1)
                    { 
                        if (isBomb == false)
                        {
                            flightDistance = range;
                        }
                        else
                        {
                            flightDistance = (transform.position - hit.point).magnitude;
                        }
                        // Travel time is distance over speed: the default range of 100 at speed 50
                        // gives 2 seconds.
                        float destroyTime = flightDistance / speed;
                        Invoke("Deactivate", destroyTime);
                    }
                    continue;
                }
                else
                {
                    if (isBomb == false)
                    {
                        flightDistance = (transform.position - hits[i].point).magnitude;
                    }
                    else
                    {
                        flightDistance = (transform.position - hit.point).magnitude;
                    }
                    float destroyTime = flightDistance / speed;
                    DamagetTarget(hitedBot, destroyTime);
                    if(isBomb == false)
                        break;
                }
            }
        }
        else
        {
            if (isBomb == false)
            {
                flightDistance = range;
            }
            else
            {
                flightDistance = (transform.position - hit.point).magnitude;
            }
            float destroyTime = flightDistance / speed;
            Invoke("Deactivate", destroyTime);
        }
    }
    
    private void Update()
    {
		transform.position += forwardDirection * Time.deltaTime * speed;
    }
    
    /// <summary>
    /// Replaces any pending Deactivate with one timed to this hit, then applies the damage as a
    /// negative armor change with the same delay, skipping bots already dead.
    /// </summary>
    private void DamagetTarget(Bot enemyBot, float destroyTime)
    {
        CancelInvoke("Deactivate");
        Invoke("Deactivate", destroyTime);
        if(!enemyBot.isDead )
        enemyBot.AddArmor(-damage, destroyTime);
    }

    /// <summary>
    /// The explosion is moved to where the bullet is at the moment it is disabled.
    /// </summary>
    private void Deactivate()
    {
        if (tempExplosionGO)
        {
            tempExplosionGO.SetActive(true);
            tempExplosionTransform.position = transform.position;
            for (int i = 0; i < tempExplosionParticles.Length; i++)
            {
                tempExplosionParticles[i].Emit(emitRate);
            }
        }
        gameObject.SetActive(false);
    }
}
