/*
 * Central game audio: a singleton that survives scene loads, holds the audio sources and clip
 * arrays, and plays clips by name substring or by array index. Sounds with a distance go through
 * distancedAudios, a table of threshold, volume and source, and the first entry whose threshold
 * reaches the distance is used. Every LateUpdate, the same table turns each vehicle engine's
 * nearest reported distance into a volume. Engine distances build up in each
 * VehicleEngineAudioSource list until ClearVehicleAudios empties them. PlayFinalSound stops every
 * active source, then plays the win or fail clip after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class VehicleEngineAudioSource
{
    public AudioSource audioSource;
    public float maxVolume;
    public float maxDistance = 100;
    /// <summary>
    /// Distances reported for this engine; LateUpdate reads the smallest. Values above maxDistance
    /// have no effect, because the search for the nearest one starts from maxDistance.
    /// </summary>
    public List<float> distances = new List<float>();
}

[System.Serializable]
public class DistancedAudioSource
{
    public AudioSource audioSource;
    /// <summary>
    /// Upper bound of the range this entry covers. Entries are scanned in array order and the first
    /// whose distance is at least the queried one is taken, so a larger threshold placed earlier
    /// hides the smaller ones after it.
    /// </summary>
    public float distance;
    public float volume;
}

public class AudioManager : MonoBehaviour {

    public static AudioManager instance;

    public AudioSource backgroundAudioSource;
    public AudioSource otherAudioSource;

    public AudioClip[] backgroundClips;
    public AudioClip[] clips;
    public AudioClip[] attackSounds;
    public DistancedAudioSource[] distancedAudios;
    public VehicleEngineAudioSource[] vehicleAuidoSources;
    public AudioSource sirena;

    public AdditiveMusic additiveMusic;

    [Header("Human Screams")]
    public AudioSource screamSource;
    public List<AudioClip> listOfScreams;
    public float volumeForScreams;

    [Space]
    public float volumeForHumanSteps;
    public float volumeForVehicleSteps;
    /// <summary>
    /// Scratch values shared by LateUpdate and PlayDistancedSound; each call overwrites them.
    /// </summary>
    private float nearestDistance;
    private float volume;
    private bool isFind = false;

    [Space]
    public AudioSource airStrikeSource;
    public AudioSource airStrikeLaunchSource;
    public float volumeForAirStrike;

    public float volumeInGame = 1;
    public float volumeInMenu = 1;

    public float delayBeforeFinalSound = 0.3f;

    private void Awake()
    {
        // The first instance is kept across scene loads, and a duplicate from a later scene
        // destroys its own object, so instance keeps pointing at the original.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        additiveMusic = GetComponent<AdditiveMusic>();
    }

    public void ClearVehicleAudios()
    {
        for (int i = 0; i < vehicleAuidoSources.Length; i++)
        {
            vehicleAuidoSources[i].distances.Clear();
        }
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void LateUpdate () {
        for (int i = 0; i < vehicleAuidoSources.Length; i++)
        {
            volume = 0;
            if (vehicleAuidoSources[i].distances.Count > 0)
            {
                // Starting at maxDistance means a source with only far distances still gets a
                // value; for example, maxDistance 100 with distances 120 and 150 gives a nearest
                // of 100.
                nearestDistance = vehicleAuidoSources[i].maxDistance;
                for (int y = 0; y < vehicleAuidoSources[i].distances.Count; y++)
                {
                    if(vehicleAuidoSources[i].distances[y] < nearestDistance)
                    {
                        nearestDistance = vehicleAuidoSources[i].distances[y];
                    }
                }
                // Example: thresholds 10, 30 and 60 with a nearest of 25 pick the volume of the 30
                // entry. A nearest above 60 matches no entry, so volume stays 0 and the engine is
                // silent.
                for (int y = 0; y < distancedAudios.Length; y++)
                {
                    if(nearestDistance  <= distancedAudios[y].distance)
                    {
                        volume = distancedAudios[y].volume;
                        break;
                    }
                }
                vehicleAuidoSources[i].audioSource.volume = volume;
            }
            else
            {
                // No distance reported since the last clear means the engine is muted.
                vehicleAuidoSources[i].audioSource.volume = 0;
            }
        }
    }

    public void PlayEngineSound()
    {
        for (int i = 0; i < vehicleAuidoSources.Length; i++)
        {
            vehicleAuidoSources[i].audioSource.Play();
        }
    }

    public void PlayBackgroundSound(string soundName)
    {
        for (int i = 0; i < backgroundClips.Length; i++)
        {
            // Substring match where the first hit wins; if no clip name contains soundName, the
            // current clip keeps playing unchanged.
            if (backgroundClips[i].name.Contains(soundName))
            {
                backgroundAudioSource.clip = backgroundClips[i];
                backgroundAudioSource.Play();
                break;
            }
        }
    }

    public void PlayMenuBackgroundSound()
    {
        PlayBackgroundSound(backgroundClips[0].name);
        backgroundAudioSource.volume = volumeInMenu;
    }

    public void PlayRandomScream(float volume = 0)
    {
        // A volume of 0 means use volumeForScreams, so a silent scream cannot be requested.
        // Integer Random.Range excludes the upper bound, so any index in the list can be chosen.
        screamSource.volume = (volume == 0) ? volumeForScreams : volume;
        screamSource.PlayOneShot(listOfScreams[Random.Range(0, listOfScreams.Count)]);
    }

    public void PlayIngameBackgroundSound()
    {
        // Picks the in-game track by the name of backgroundClips[1], so the array order set in the
        // Inspector decides which track is menu music and which is in-game music.
        PlayBackgroundSound(backgroundClips[1].name);
        backgroundAudioSource.volume = volumeInGame;
    }

    public void StopBackgroundSound()
    {
        backgroundAudioSource.Stop();
    }

    public void PlaySound(string soundName)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name.Contains(soundName))
            {
                // PlayOneShot lets several UI clips overlap on this one source without replacing
                // its clip.
                otherAudioSource.PlayOneShot(clips[i]);
                break;
            }
        }
    }

    public void PlayTapSound()
    {
        PlaySound("tap");
    }

    public void PlayGetAchiveSound()
    {
        PlaySound("GetAchive");
    }

    public void PlayBuyUpgradeSound()
    {
        PlaySound("buyupgrade");
    }

    public void PlaySirena()
    {
        sirena.Play();
    }

    public void StopSirena()
    {
        sirena.Stop();
    }

    public void PlayDistancedSound(string soundName, float distance)
    {
        // Reset so that the outer loop stops only after this call has played something. A distance
        // above every threshold plays nothing, and the outer loop then goes on to later clips
        // whose names match.
        isFind = false;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name.Contains(soundName))
            {
                for (int y = 0; y < distancedAudios.Length; y++)
                {
                    if(distance <= distancedAudios[y].distance)
                    {
                        distancedAudios[y].audioSource.PlayOneShot(clips[i]);
                        distancedAudios[y].audioSource.volume = distancedAudios[y].volume;
                        isFind = true;
                        break;
                    }
                }
                if(isFind == true)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same lookup as above, but it searches a clip array passed in by the caller, which hides the
    /// clips field inside this method.
    /// </summary>
    public void PlayDistancedSound(AudioClip[] clips, string soundName, float distance)
    {
        isFind = false;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name.Contains(soundName))
            {
                for (int y = 0; y < distancedAudios.Length; y++)
                {
                    if (distance <= distancedAudios[y].distance)
                    {
                        distancedAudios[y].audioSource.PlayOneShot(clips[i]);
                        distancedAudios[y].audioSource.volume = distancedAudios[y].volume;
                        isFind = true;
                        break;
                    }
                }
                if (isFind == true)
                {
                    break;
                }
            }
        }
    }

    public void PlayTankExplosionSound(float distance)
    {
        // Picks the clip by its position in clips (index 5 here, index 0 for the soldier sound),
        // so reordering the array changes which sound plays.
        PlayDistancedSound(clips[5].name, distance);
    }

    public void PlaySolderDedSound(float distance)
    {
        PlayDistancedSound(clips[0].name, distance);
    }

    public void PlayShotSound(float distance, int sound)
    {
        // sound indexes attackSounds, and that clip's name is then matched back by substring
        // within the same array.
        PlayDistancedSound(attackSounds, attackSounds[sound].name, distance);
    }

    public void PlayFinalSound(bool isWin)
    {
        // Stops all sources first, including the background and the siren, so the result clip
        // plays alone.
        StopAllAudioSource();

        if(isWin == true)
        {
            // Invoke finds the method by its name string, so renaming PlayWinSound or
            // PlayLoseSound breaks this call without any compile error.
            Invoke("PlayWinSound", delayBeforeFinalSound);
        }
        else
        {
            Invoke("PlayLoseSound", delayBeforeFinalSound);
        }
    }
    private void PlayWinSound()
    {
        PlaySound("win");
    }
    private void PlayLoseSound()
    {
        PlaySound("fail");
    }

    public void PlaySpawnSound()
    {
        PlaySound("Spawn");
    }

    public void PlayAirStrikeLaunch()
    {
        airStrikeLaunchSource.volume = volumeForAirStrike;
        airStrikeLaunchSource.Play();
    }

    public void PlayAirStrikeExplosion()
    {
        airStrikeSource.volume = volumeForAirStrike;
        airStrikeSource.Play();
    }

    public void StopAllAudioSource()
    {
        // FindObjectsOfType returns only sources on active objects, so sources on inactive objects
        // are not stopped.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < allAudioSources.Length; i++)
        {
            allAudioSources[i].Stop();
        }
    }
}
