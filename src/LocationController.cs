/*
 * Activates one location and gives the scene a random lighting setup. SetRandomLocation and
 * SetLocationById both store the location and battle field indices. SetLocation then shows only
 * the chosen location and applies a random DayTimeState to the directional light, ambient colour,
 * fog and skybox.
 */
using UnityEngine;

public class LocationController : MonoBehaviour
{
    public Location[] locations;
    public int selectedLocationId;
    public int selectedBattleFieldId;
    public Transform directionslLightTransform;
    public Light directionalLight;

    public DayTimeState[] dayTimeStates;

    public GunWithObjectPooling destroyParticlesPool;

    public bool isNeedTestLocation;

    public void SetRandomLocation()
    {
        // The integer Random.Range excludes its upper bound, so this picks 1 to Length - 1;
        // location 0 is chosen only when isNeedTestLocation is set.
        selectedLocationId = Random.Range(1, locations.Length);
        if (isNeedTestLocation)
        {
            selectedLocationId = 0;
        }
        selectedBattleFieldId = Random.Range(0, locations[selectedLocationId].battleFields.Length);
        SetLocation();
    }

    public void SetLocationById(int selectedLocationId, int selectedBattleFieldId)
    {
        this.selectedLocationId = selectedLocationId;
        this.selectedBattleFieldId = selectedBattleFieldId;
        SetLocation();
    }

    private void SetLocation()
    {
        for (int i = 0; i < locations.Length; i++)
        {
            locations[i].SetActive(i == selectedLocationId);
        }
        SetRandomDayTimeState();
    }

    public TypeOfMap GetLocationType(int locationId)
    {
        return locations[locationId].typeOfMap;
    }

    private void SetRandomDayTimeState()
    {
        int stateId = Random.Range(0, dayTimeStates.Length);
        directionalLight.intensity = dayTimeStates[stateId].intensity;
        directionalLight.color = dayTimeStates[stateId].lightColor;
        Vector3 euler = directionslLightTransform.eulerAngles;
        euler.x = dayTimeStates[stateId].lightRotation;
        directionslLightTransform.eulerAngles = euler;
        RenderSettings.ambientSkyColor = dayTimeStates[stateId].ambientColor;
        // Random.value lies between 0 and 1, so a fogChance of 0.3 turns fog on about 30% of the
        // time, and 1 always does.
        if (Random.value <= dayTimeStates[stateId].fogChance)
        {
            RenderSettings.fog = true;
        }
        else
        {
            RenderSettings.fog = false;
        }
        RenderSettings.skybox = dayTimeStates[stateId].skybox;
    }
}
