/*
 * Holds scene references for one battle field: team start points, camera anchors and spawn zones.
 */
using UnityEngine;

public class BattleField : MonoBehaviour
{
	public Transform[] startPoints;
	public Transform startCameraPositionTransform;
	public Transform objectToLookCameraTransform;
	public GameObject spawnZoneGO;
	public GameObject[] sandboxSpawnZoneGOs;
}
