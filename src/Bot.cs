/*
 * Runs one combat unit as a per-frame state machine: Update refreshes its engine-sound distance
 * and calls AiUpdate, which moves, shoots or waits depending on state. Commands from outside go
 * through ChangeCommand, which maps each command to a state via ChangeState. Targets come from the
 * game's bot controller and are re-picked every 5 seconds. Damage and healing flow through
 * ChangeArmor, directly or after a delay via AddArmor; armor at or below zero marks the bot dead,
 * and DestroyBot removes it from its team, plays effects and disables it. SetStartParams and
 * AddUpgrades set its stats from numeric arrays.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class Bot : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; it hides the inherited Component.transform, so this class reads the cached
    /// reference.
    /// </summary>
    [HideInInspector]
    public Transform transform;
    public BotType botType;
    public TypeForSound typeForSound;
    public Commands currentCommand;
    public BotName botName;
    public State state = State.Prepare;
    public UnityEngine.Transform target;
    public int teamId = 0;
    public int idInCountry = 0;

    /// <summary>
    /// Current health. It is reset to maxArmor in Awake, SetStartParams and AddUpgrades, and
    /// reaching zero or below in ChangeArmor kills the bot.
    /// </summary>
    public float curArmor;
    public float maxArmor = 100;
    /// <summary>
    /// Fraction of incoming damage removed in ChangeArmor: 0.06 turns 30 damage into 28.2.
    /// </summary>
    public float defence = 0.06f;
    public float damage = 35;
    /// <summary>
    /// Seconds between shots; SetStartParams derives it from a per-minute rate.
    /// </summary>
    public float reload = 2.1f;
    public float detectRadius = 40;

    /// <summary>
    /// Counts up while canFire is false; once past reload the bot may fire again.
    /// </summary>
    private float reloadTimer = 0;
    /// <summary>
    /// Time spent on the current target in MoveToTarget and Shooting; past 5 seconds a new target
    /// is picked. Reset on every ChangeState.
    /// </summary>
    private float chengeTargetTimer = 0;
    /// <summary>
    /// Time spent in Wating; after 1 second the bot tries MoveToTarget.
    /// </summary>
    private float watingTimer = 0;
    private bool canFire = true;

    private Weapon weapon;
    private NavMeshAgent agent;
    public GameObject[] destroyExplosion;
    private GameObject tempExplosionGO;
    private ChangeMaterial changeMaterial;
    private ChangeLayer changeLayer;

    private Transform tempExplosionTransform;
    private Transform cameraMainTransform;

    private bool isSinking = false;
    public bool isPlane = false;
    private AudioSource audioSource;
    private AudioClip audioClip;
    public AudioClip walkSound;
    private Bot targetBot;
    public bool isDead = false;
    /// <summary>
    /// Slot in AudioManager's engine distance list; stays -1 unless AddAudioEngine registers a tank
    /// or flyer.
    /// </summary>
    public int idInAudio = -1;

    [SerializeField]
    private Transform heliTransform;
    /// <summary>
    /// True between a shot and the end of reload, so AiUpdate keeps playing the idle animation in
    /// that gap.
    /// </summary>
    private bool isWaitingInReload = false;

    private float counterForScreams = 0;
    /// <summary>
    /// Suppresses the scream on the first timer expiry. That expiry comes on the first call, since
    /// the counter starts at zero.
    /// </summary>
    private bool isFirstStart = true;

    private Transform targetToMove;

    private void Awake()
    {
        curArmor = maxArmor;

        transform = GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        weapon = GetComponent<Weapon>();
        changeMaterial = GetComponent<ChangeMaterial>();
        changeLayer = GetComponent<ChangeLayer>();

        // Requires a camera tagged MainCamera; its position is used for shot, death and engine
        // sound distances.
        cameraMainTransform = Camera.main.transform;

        IdleAnim();

        audioSource = GetComponent<AudioSource>();
        // Only soldiers get an AudioSource added here; other types without one keep audioSource
        // null.
        if (!audioSource)
        {
            if (botType == BotType.Solder)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
                audioSource.playOnAwake = false;
            }
        }

        // Keeps the source's original clip, then turns the source into a looping player for
        // walkSound.
        audioClip = audioSource ? audioSource.clip : null;
        if (audioSource)
        {
            audioSource.clip = walkSound;
            audioSource.loop = true;
        }
    }

    void PlayStepsSound()
    {
        // Checking isPlaying lets AiUpdate call this every frame without restarting the loop;
        // volume comes from AudioManager by bot type.
        if (!audioSource.isPlaying)
        {
            if (botType == BotType.Solder)
            {
                audioSource.volume = AudioManager.instance.volumeForHumanSteps;
            }
            else
            {
                audioSource.volume = AudioManager.instance.volumeForVehicleSteps;
            }

            audioSource.Play();
        }
    }

    void StopStepsSound()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    void Start()
    {
        // Registers engine audio and hands damage, team and range to the weapon; the weapon
        // receives the stat values as they are when Start runs.
        AddAudioEngine();

        weapon.SetBulletDamage(damage);
        weapon.SetBulletTeamId(teamId);
        weapon.SetBulletRange(detectRadius, botType);
    }

    void Update()
    {
        SetAudioDistance();
        AiUpdate();
    }

    private void AiUpdate()
    {
        if (PlayerData.instance.isGameScene && botType == BotType.Solder)
        {
            PlayHumanScream();
        }

        // The reload timer runs in every state, so a bot can finish reloading while moving or
        // waiting. With reload 2.1, firing resumes on the first frame the summed deltaTime exceeds
        // 2.1.
        if (!canFire)
        {
            reloadTimer += Time.deltaTime;

            if (reloadTimer > reload)
            {
                reloadTimer = 0;
                canFire = true;
                isWaitingInReload = false;
            }
            else
            {
                if (isWaitingInReload)
                {
                    IdleAnim();
                }
            }
        }

        switch (state)
        {
            case State.Prepare:
                IdleAnim();
                break;
            case State.MoveToTarget:
                if (!isDead)
                {
                    // A target counts as valid only while both references exist and its armor is
                    // above zero; otherwise a new one is requested.
                    if (target && targetBot && targetBot.curArmor > 0)
                    {
                        PlayStepsSound();

                        chengeTargetTimer += Time.deltaTime;
                        if (chengeTargetTimer > 5)
                        {
                            chengeTargetTimer = 0;
                            FindNewTarget();
                        }
                        else
                        {
                            // Only tanks, soldiers and flyers walk the NavMesh; other types stay
                            // in place.
                            if (botType == BotType.Tank || botType == BotType.Solder || botType == BotType.Fly)
                            {
                                agent.isStopped = false;
                                RunAnim();
                                agent.SetDestination(target.position);
                            }

                            // Zenitk and Artllery units never approach; they go straight to
                            // Shooting, whose own range check decides whether they fire.
                            if (botType == BotType.Zenitk || botType == BotType.Artllery)
                            {
                                ChangeState(State.Shooting);
                            }
                            else if ((transform.position - target.position).magnitude <= detectRadius ||
                                     botType == BotType.Zenitk || botType == BotType.Artllery)
                            {
                                // Within detectRadius the agent stops and shooting starts.
                                // ChangeState(Shooting) then picks a fresh target through
                                // FindNewTarget, which may differ from the one approached.
                                agent.isStopped = true;
                                ChangeState(State.Shooting);
                            }
                        }
                    }
                    else
                    {
                        FindNewTarget();
                    }
                }

                break;
            case State.MoveToDot:
                if (!isDead)
                {
                    if (targetToMove)
                    {
                        PlayStepsSound();

                        if (botType == BotType.Tank || botType == BotType.Solder || botType == BotType.Fly)
                        {
                            RunAnim();
                            agent.SetDestination(targetToMove.position);
                        }

                        // Arrival means within 1 unit of the point; Commands.None then puts the
                        // bot into Wating.
                        if ((transform.position - targetToMove.position).magnitude <= 1f)
                        {
                            agent.isStopped = true;
                            ChangeCommand(Commands.None);
                        }
                    }
                    else
                    {
                        // Without a destination, the move command is dropped the same way.
                        ChangeCommand(Commands.None);
                    }
                }

                break;

            case State.Shooting:
                StopStepsSound();
                if (!isDead)
                {
                    if (target && targetBot && targetBot.curArmor > 0)
                    {
                        chengeTargetTimer += Time.deltaTime;
                        if (chengeTargetTimer > 5)
                        {
                            chengeTargetTimer = 0;
                            FindNewTarget();
                        }
                        else if ((transform.position - target.position).magnitude <= detectRadius)
                        {
                            if (target || botType == BotType.Zenitk || botType == BotType.Artllery)
                            {
                                if (canFire)
                                {
                                    // canFire goes false before firing so the reload timer starts
                                    // counting on the next frame; the turret rotation is given
                                    // reload seconds.
                                    canFire = false;
                                    AttackAnim();
                                    isWaitingInReload = true;
                                    weapon.RotateTurretToTarget(target, reload);

                                    // Passes the distance to the main camera and the bot's sound
                                    // type as an int.
                                    AudioManager.instance.PlayShotSound((cameraMainTransform.position - transform.position).magnitude, (int)typeForSound);
                                    weapon.Fire(target, botType);
                                    // If the target's armor is already at or below zero after
                                    // firing, a new target is picked right away.
                                    if (targetBot && targetBot.curArmor <= 0)
                                    {
                                        FindNewTarget();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Out of range, so the bot goes back to approaching; under a Stay
                            // command ChangeState turns this into Wating instead.
                            ChangeState(State.MoveToTarget);
                        }
                    }
                    else
                    {
                        FindNewTarget();
                    }
                }

                break;
            case State.Wating:
                StopStepsSound();
                // For a bot under Commands.Stay, the switch to MoveToTarget after 1 second is
                // redirected back to Wating by ChangeState, so it keeps waiting in 1-second
                // cycles.
                watingTimer += Time.deltaTime;
                if (watingTimer > 1)
                {
                    watingTimer = 0f;
                    ChangeState(State.MoveToTarget);
                }

                break;
            case State.Ded:
                StopStepsSound();
                break;
            default:
                break;
        }
    }

    private void PlayHumanScream()
    {
        // Counts down between screams; Random.Range with int arguments gives a whole-second gap
        // from 3 to 29.
        counterForScreams -= Time.deltaTime;

        if (counterForScreams <= 0)
        {
            counterForScreams = UnityEngine.Random.Range(3, 30);

            if (!isFirstStart)
            {
                if (AudioManager.instance)
                {
                    AudioManager.instance.PlayRandomScream(0);
                }
            }

            isFirstStart = false;
        }
    }

    private void FindNewTarget()
    {
        if (!isDead)
        {
            // The bot controller chooses a target for this team; its Bot is cached so AiUpdate can
            // check its armor each frame.
            target = GameController.instance.botController.SetRandomTargetToBot(this, teamId, transform);
            targetBot = target.GetComponent<Bot>();
        }
    }

    public void SetTargetToMove(Transform targeToMove)
    {
        // The point is stored first because Commands.Move enters MoveToDot, which reads
        // targetToMove.
        targetToMove = targeToMove;
        ChangeCommand(Commands.Move);
    }

    public void StartBot(Commands fCommand)
    {
        ChangeCommand(fCommand);
    }

    public void ChangeState(State nextState)
    {
        // Every transition restarts the 5-second retarget timer.
        chengeTargetTimer = 0;

        switch (nextState)
        {
            case State.Prepare:
                // Prepare, MoveToTarget and Shooting are ignored for dead bots, but Wating,
                // MoveToDot and Ded are not. Ded must pass, since ChangeArmor sets isDead before
                // requesting it.
                if (!isDead)
                {
                    state = State.Prepare;
                    IdleAnim();
                }

                break;
            case State.MoveToTarget:
                if (!isDead)
                {
                    // A Stay command keeps the bot from moving by sending it to Wating instead.
                    if (currentCommand == Commands.Stay)
                    {
                        ChangeState(State.Wating);
                        IdleAnim();
                    }
                    else
                    {
                        state = State.MoveToTarget;

                        RunAnim();
                    }
                }

                break;

            case State.Shooting:
                if (!isDead)
                {
                    // Entering Shooting always picks a new target.
                    FindNewTarget();
                    state = State.Shooting;
                    AttackAnim();
                }

                break;
            case State.Wating:
                state = State.Wating;
                IdleAnim();
                break;

            case State.MoveToDot:
                state = State.MoveToDot;
                RunAnim();
                break;

            case State.Ded:
                state = State.Ded;
                DestroyBot();
                break;

            default:
                break;
        }
    }

    private void AttackAnim()
    {
        if (botType == BotType.Solder)
        {
            GetComponent<Animation_Controller>().SetAttackAnimation();
        }
    }

    private void IdleAnim()
    {
        if (botType == BotType.Solder)
        {
            GetComponent<Animation_Controller>().SetIdleAnimation();
        }
    }

    private void RunAnim()
    {
        if (botType == BotType.Solder)
        {
            GetComponent<Animation_Controller>().SetRunAnimation();
        }
    }

    public void ChangeCommand(Commands NewCommand)
    {
        // Dead bots ignore commands. Attack maps to Shooting, Move to MoveToDot, and both Stay and
        // None to Wating.
        if (!isDead)
            switch (NewCommand)
            {
                case Commands.Attack:
                    currentCommand = Commands.Attack;
                    ChangeState(State.Shooting);
                    break;
                case Commands.Move:
                    currentCommand = Commands.Move;
                    ChangeState(State.MoveToDot);
                    break;
                case Commands.Stay:
                    currentCommand = Commands.Stay;
                    ChangeState(State.Wating);
                    break;
                case Commands.None:
                    currentCommand = Commands.None;
                    IdleAnim();
                    ChangeState(State.Wating);
                    break;
                default:
                    break;
            }
    }

    public void ChangeArmor(float value)
    {
        if (!isDead)
        {
            // Only tanks, soldiers and flyers feed the team's total health, and only while their
            // armor is above zero; the value is added as passed, before defence is applied.
            if (botType == BotType.Tank || botType == BotType.Solder || botType == BotType.Fly)
            {
                if (curArmor > 0)
                {
                    GameController.instance.botController.teamsInfos[teamId].totalTanksHealth += value;
                }
            }

            if (value < 0)
            {
                // In Defense and Assault missions, damage to a bot under Commands.Stay switches
                // every bot on every team to Attack.
                if (GameController.instance.missionController.currentlevel.MissionType == MissionType.Defense ||
                GameController.instance.missionController.currentlevel.MissionType == MissionType.Assault)
                {
                    if (currentCommand == Commands.Stay)
                    {
                        SetAgressiveAll();
                    }
                }

                // Damage shrinks by the defence fraction: value -30 with defence 0.06 gives -30 -
                // (-1.8) = -28.2.
                value -= value * defence;

                if (botType == BotType.Solder)
                {
                    // Each hit on a soldier spawns the first destroyExplosion prefab as a hit
                    // effect, above and slightly in front of it.
                    tempExplosionGO = Instantiate(destroyExplosion[0]);
                    tempExplosionTransform = tempExplosionGO.transform;
                    tempExplosionTransform.position = transform.position + Vector3.up + Vector3.forward * 0.5f;
                }
            }

            curArmor += value;
            // Healing is capped at maxArmor; the death check runs only when the cap did not apply.
            if (curArmor > maxArmor)
            {
                curArmor = maxArmor;
            }
            else if (curArmor <= 0)
            {
                isDead = true;
                ChangeState(State.Ded);

                // Stops DOTween tweens on the transform without jumping them to their end values.
                transform.DOKill(false);
            }
        }
    }

    private void SetAgressiveAll()
    {
        // StartBot(Attack) on each bot sets Shooting and picks a target for it.
        for (int i = 0; i < GameController.instance.botController.teamsInfos.Length; i++)
        {
            for (int j = 0; j < GameController.instance.botController.teamsInfos[i].botsTanks.Count; j++)
            {
                GameController.instance.botController.teamsInfos[i].botsTanks[j].StartBot(Commands.Attack);
            }

            for (int j = 0; j < GameController.instance.botController.teamsInfos[i].botsArts.Count; j++)
            {
                GameController.instance.botController.teamsInfos[i].botsArts[j].StartBot(Commands.Attack);
            }

            for (int j = 0; j < GameController.instance.botController.teamsInfos[i].botsFly.Count; j++)
            {
                GameController.instance.botController.teamsInfos[i].botsFly[j].StartBot(Commands.Attack);
            }

            for (int j = 0; j < GameController.instance.botController.teamsInfos[i].botsZenitk.Count; j++)
            {
                GameController.instance.botController.teamsInfos[i].botsZenitk[j].StartBot(Commands.Attack);
            }

            for (int j = 0; j < GameController.instance.botController.teamsInfos[i].botsSolders.Count; j++)
            {
                GameController.instance.botController.teamsInfos[i].botsSolders[j].StartBot(Commands.Attack);
            }
        }
    }

    public void AddArmor(float value, float delay)
    {
        StartCoroutine(AddArmorCoroutine(value, delay));
    }

    /// <summary>
    /// Applies the change after delay seconds; AirStrike uses this so damage lands when its bomb
    /// arrives.
    /// </summary>
    IEnumerator AddArmorCoroutine(float value, float delay)
    {
        yield return new WaitForSeconds(delay);
        ChangeArmor(value);
    }

    void FlyDown()
    {
        RaycastHit hit;
        // Snaps the helicopter model down to the first RaycastObjects surface within 1000 units;
        // it stays put if nothing is hit or heliTransform is unset.
        if (heliTransform != null)
            if (Physics.Raycast(heliTransform.position, Vector3.down, out hit, 1000, 1 << LayerMask.NameToLayer("RaycastObjects")))
            {
                heliTransform.position = hit.point;
            }
    }

    public void DestroyBot()
    {
        foreach (GameObject explosion in destroyExplosion)
        {
            // Non-soldier effects are parented to the bot and follow it; soldier effects are left
            // unparented.
            if (botType != BotType.Solder)
            {
                tempExplosionGO = Instantiate(explosion, transform);
            }
            else
            {
                tempExplosionGO = Instantiate(explosion);
            }

            // The local offset is 10 up for flyers and 1 up otherwise, at double scale; for
            // unparented soldier effects this is world space and is overwritten just below.
            tempExplosionGO.transform.localPosition = Vector3.zero + Vector3.up * (botType == BotType.Fly ? 10 : 1);
            tempExplosionGO.transform.localScale = new Vector3(2, 2, 2);
            tempExplosionTransform = tempExplosionGO.transform;
            if (botType == BotType.Solder)
            {
                tempExplosionTransform.position = transform.position + Vector3.up + Vector3.forward * 0.5f;
            }
        }

        if (botType == BotType.Fly)
        {
            FlyDown();
        }

        // Only the last spawned effect is moved here. For non-soldiers this cancels that effect's
        // upward offset by placing it at the bot's position.
        if (botType == BotType.Solder)
        {
            tempExplosionTransform.position = transform.position + Vector3.up + Vector3.forward * 0.5f;
        }
        else
        {
            tempExplosionTransform.position = transform.position;
        }

        GameController.instance.botController.RemoveBot(this, teamId);

        target = null;
        targetBot = null;

        if (changeMaterial != null)
        {
            changeMaterial.ChangeMaterialToDestroyed();
        }
        changeLayer.Change(LayerMask.NameToLayer("DestroyedBot"));

        weapon.enabled = false;

        PlayDestroySound();

        // Disabling this component stops Update, so AiUpdate and SetAudioDistance no longer run.
        enabled = false;

        if (botType == BotType.Fly || botType == BotType.Tank)
        {
            audioSource.enabled = false;
        }

        // Destroy takes effect at the end of the frame, so the GetComponent<Rigidbody>() calls in
        // the switch below still find the body and adjust it.
        Destroy(GetComponent<Rigidbody>());
        GetComponentInChildren<BoxCollider>().enabled = false;

        // Tanks become kinematic; soldiers, flyers and ground guns stay dynamic with heavier mass.
        // Mass grows 200 times for most types, but a flyer's mass is doubled twice, so 4 times.
        switch (botType)
        {
            case BotType.Tank:
                agent.enabled = false;
                if (GetComponent<Rigidbody>())
                {
                    GetComponent<Rigidbody>().isKinematic = true;
                    GetComponent<Rigidbody>().mass *= 200;
                };
                GetComponent<ChangeMaterial>().ChangeMaterialToDestroyed();
                break;
            case BotType.Solder:
                agent.enabled = false;
                if (GetComponent<Rigidbody>())
                {
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().mass *= 200;
                }
                GetComponent<Animation_Controller>().SetDeathAnimation();
                break;
            case BotType.Fly:
                agent.enabled = false;
                if (GetComponent<Rigidbody>())
                {
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().mass *= 2;
                    GetComponent<Rigidbody>().mass *= 2;
                };
                GetComponent<ChangeMaterial>().ChangeMaterialToDestroyed();
                break;
            case BotType.Zenitk:
                if (GetComponent<Rigidbody>())
                {
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().mass *= 200;
                };
                GetComponent<ChangeMaterial>().ChangeMaterialToDestroyed();
                break;
            case BotType.Artllery:
                if (GetComponent<Rigidbody>())
                {
                    GetComponent<Rigidbody>().isKinematic = false;
                    GetComponent<Rigidbody>().mass *= 200;
                };
                GetComponent<ChangeMaterial>().ChangeMaterialToDestroyed();
                break;
            default:
                break;
        }
    }

    public void SetStartParams(float[] startParams)
    {
        // startParams layout: 0 armor, 1 defence, 2 damage, 3 shots per minute, 4 range.
        maxArmor = startParams[0];
        curArmor = maxArmor;
        defence = startParams[1];
        damage = startParams[2];
        // A rate of 30 gives reload 2 seconds; a rate of 0 gives an infinite reload.
        reload = 60 / startParams[3];
        // Range is varied by up to ±20% and scaled by 9: a value of 10 gives 8 to 12, times 9, so
        // 72 to 108.
        detectRadius = (startParams[4] + UnityEngine.Random.Range(-(startParams[4] / 5), (startParams[4] / 5))) * 9;

        if (botType == BotType.Artllery || botType == BotType.Zenitk)
        {
            detectRadius = detectRadius * 1000;
        }
    }

    public void AddUpgrades(int[] upgrades)
    {
        // upgrades uses the same indices as startParams; defence and range grow by a fixed
        // increment per level.
        defence = defence + PlayerData.instance.upgradeParams[1].increment * upgrades[1];
        detectRadius = detectRadius + PlayerData.instance.upgradeParams[4].increment * upgrades[4];

        // Armor and damage grow by about 5% of their current value per level, rounded up. Armor
        // 150 gives step 8, so level 2 adds 16 for 166.
        maxArmor = maxArmor + GetUpgrade(maxArmor, upgrades[0], 0);
        curArmor = maxArmor;

        damage = damage + GetUpgrade(damage, upgrades[2], 2);

        // The upgraded full armor is added to the team's total health.
        GameController.instance.botController.teamsInfos[teamId].totalTanksHealth += curArmor;
    }

    float GetUpgrade(float val, int upgrade, int index)
    {
        float upgradeStep = Round(val / 20);

        return upgradeStep * upgrade;
    }

    float Round(float val)
    {
        // For positive non-whole values this rounds up: 7.5 becomes 7.5 + 1 - 0.5 = 8; whole
        // numbers pass through.
        if (val % 1 != 0)
        {
            return val + 1 - val % 1;
        }

        return val;
    }

    private void PlayDestroySound()
    {
        // Soldiers use the death sound and every other type the tank explosion, each given the
        // distance to the main camera.
        switch (botType)
        {
            case BotType.Tank:
                AudioManager.instance.PlayTankExplosionSound((cameraMainTransform.position - transform.position).magnitude);
                break;
            case BotType.Solder:
                AudioManager.instance.PlaySolderDedSound((cameraMainTransform.position - transform.position).magnitude);
                break;
            case BotType.Zenitk:
                AudioManager.instance.PlayTankExplosionSound((cameraMainTransform.position - transform.position).magnitude);
                break;
            case BotType.Fly:
                AudioManager.instance.PlayTankExplosionSound((cameraMainTransform.position - transform.position).magnitude);
                break;
            case BotType.Artllery:
                AudioManager.instance.PlayTankExplosionSound((cameraMainTransform.position - transform.position).magnitude);
                break;
            default:
                break;
        }
    }

    void AddAudioEngine()
    {
        // Tanks use engine source 0 and flyers source 1; the bot appends a starting distance of
        // 100 and keeps its slot index.
        switch (botType)
        {
            case BotType.Tank:
                idInAudio = AudioManager.instance.vehicleAuidoSources[0].distances.Count;
                AudioManager.instance.vehicleAuidoSources[0].distances.Add(100);
                break;
            case BotType.Fly:
                idInAudio = AudioManager.instance.vehicleAuidoSources[1].distances.Count;
                AudioManager.instance.vehicleAuidoSources[1].distances.Add(100);
                break;
            default:
                break;
        }
    }

    public void SetAudioDistance()
    {
        switch (botType)
        {
            case BotType.Tank:
                // Writes this frame's camera distance into the bot's slot, skipping it when the
                // list is shorter than the stored index.
                if (AudioManager.instance.vehicleAuidoSources[0].distances.Count - 1 >= idInAudio)
                {
                    AudioManager.instance.vehicleAuidoSources[0].distances[idInAudio] = (transform.position - cameraMainTransform.position).magnitude;
                }
                break;
            case BotType.Fly:
                if (AudioManager.instance.vehicleAuidoSources[1].distances.Count - 1 >= idInAudio)
                {
                    AudioManager.instance.vehicleAuidoSources[1].distances[idInAudio] = (transform.position - cameraMainTransform.position).magnitude;
                }
                break;
            default:
                break;
        }
    }
}
