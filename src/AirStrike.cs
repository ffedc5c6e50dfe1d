/*
 * Simulates a falling bomb. When enabled, it drops straight down at speed and finds bots within
 * bombRadius of the ground point below it. It schedules their damage for the moment it lands.
 * Damage goes through Bot.AddArmor with the fall time as the delay. The same delay drives
 * Deactivate, which shows a pre-spawned explosion and disables the object so it can be enabled
 * again.
 */
using UnityEngine;
using UnityEngine.AI;

public class AirStrike : MonoBehaviour
{
    public float speed = 50;
    public int teamId = -1;
    public float range = 100;
    public float bombRadius = 3f;
    public GameObject[] explosions;
    public float damage = 30;
    public int emitRate = 3;
    public AttackType attackType = AttackType.Bullets;
    private Transform transform;
    private RaycastHit hit;
    private RaycastHit[] hits;
    private Bot hitedBot;

    /// <summary>
    /// Always straight down; set in OnEnable and used by Update to move the bomb each frame.
    /// </summary>
    Vector3 forwardDirection;
    private float f;
    private Transform tempExplosionTransform;
    private GameObject tempExplosionGO;
    private ParticleSystem[] tempExplosionParticles;

    private void Awake()
    {
        transform = GetComponent<Transform>();

        if (explosions.Length > 0)
        {
            // One explosion instance is made per bomb object and kept hidden, then reused on every
            // Deactivate.
            tempExplosionGO = Instantiate(explosions[Random.Range(0, explosions.Length)]);
            tempExplosionTransform = tempExplosionGO.transform;
            tempExplosionParticles = tempExplosionGO.GetComponentsInChildren<ParticleSystem>();
            tempExplosionGO.SetActive(false);
        }
    }

    void OnEnable()
    {
        forwardDirection = -Vector3.up;
        // Finds the ground point below within range; that point decides both who is hit and how
        // long the fall takes.
        Physics.Raycast(transform.position, forwardDirection, out hit, range, Physics.AllLayers);

        // Sweeps a sphere of bombRadius a short distance from the ground point, only against the
        // Bot layer.
        hits = Physics.SphereCastAll(hit.point, bombRadius, Vector3.one, 1f, 1 << LayerMask.NameToLayer("Bot"));
        float dist;
        float time;
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                hitedBot = hits[i].collider.GetComponentInParent<Bot>();
                Debug.Log("hitedBotTeamId = " + hitedBot.teamId + " bulletTeamId  = " + teamId);
                dist = (transform.position - hit.point).magnitude;
                // Fall time to impact: 100 units above the ground at speed 50 gives 2 seconds.
                time = dist / speed;
                DamageTarget(hitedBot, time);
            }
        }
        else
        {
            dist = (transform.position - hit.point).magnitude;
            time = dist / speed;
            // With no bots hit, the bomb still falls and explodes after the same fall time.
            Invoke("Deactivate", time);
        }
    }

    /// <summary>
    /// In Default games only bots listed in team slot 1 take damage; in Sandbox games every hit bot
    /// does.
    /// </summary>
    private bool NeedAttackUnit(Bot enemyBot)
    {
        if (PlayerData.instance && GameController.instance && (PlayerData.instance.gameType == GameType.Deafult && (GameController.instance.botController.teamsInfos[1].botsZenitk.Contains(enemyBot) ||
        GameController.instance.botController.teamsInfos[1].botsTanks.Contains(enemyBot) ||
        GameController.instance.botController.teamsInfos[1].botsFly.Contains(enemyBot) ||
        GameController.instance.botController.teamsInfos[1].botsArts.Contains(enemyBot) ||
        GameController.instance.botController.teamsInfos[1].botsSolders.Contains(enemyBot)) ||
        PlayerData.instance.gameType == GameType.Sandbox))
        {
            return true;
        }

        return false;
    }

    void Update()
    {
        transform.position += forwardDirection * Time.deltaTime * speed;
    }

    void DamageTarget(Bot enemyBot, float destroyTime)
    {
        // Restarts the single pending Deactivate so the explosion happens once, at impact time.
        CancelInvoke("Deactivate");
        Invoke("Deactivate", destroyTime);
        if (NeedAttackUnit(enemyBot))
            enemyBot.AddArmor(-damage, destroyTime);
    }

    void Deactivate()
    {
        if (tempExplosionGO)
        {
            if (AudioManager.instance)
            {
                AudioManager.instance.PlayAirStrikeExplosion();
            }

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
