/*
 * Pans the camera's focus target across the ground from touch input each frame. It needs SetTarget
 * to supply the target, pivot and bounds index, and isCanMove to be switched on. Each step is
 * scaled by how far the orbit camera is zoomed out, then clamped to a box around the pivot.
 */
using UnityEngine;
using CnControls;

public class CameraMove : MonoBehaviour
{

	public float speed = 15f;

	public CameraOrbit cameraOrbit;
	public Transform target;
	new private Transform transform;

	public float maxHRMove = 10f; 	
	public float maxHLMove = 40f;		
	public float maxVUMove = 20f;		
	public float maxVDMove = 10f; 
	public MaxValue[] maxValue;
	int currentLocation;
	int currentZone;
	public int index;
	private Vector3 startPosition;

	private Vector3 locPivot;
	
	public  void SetTarget(Transform t, Vector3 startPos, Vector3 locPivot){
		target = t;
		transform = GetComponent<Transform>();

		startPosition = startPos;
		this.locPivot = locPivot;

		currentLocation = GameController.instance.missionController.currentlevel.selectedLocationId;
		
		// Default games index the bounds by the mission's selected location, Sandbox games by the
		// location controller's; any other game type leaves index unchanged.
		if(MenuController.instance.GetGameType() == GameType.Deafult){
			index = currentLocation;
		}else if(MenuController.instance.GetGameType() == GameType.Sandbox){
			index = GameController.instance.locationController.selectedLocationId;
		}
	}

	public bool isCanMove;

	public float lerpSpeed;
	private float h;
	private float v;

	private Vector3 tempPosition;

	public void LateUpdate()
	{
		// Panning is skipped whenever two or more touches are active.
		if(isCanMove && Input.touchCount < 2){
				h = -CnInputManager.GetAxis ("HorizontalTouch") / 10;
			v = -CnInputManager.GetAxis ("VerticalTouch") / 10;

			// Axis values are divided by 10, so raw input under 5 in magnitude falls in this dead
			// zone and gives no motion.
			if(h > -0.5f && h < 0.5f){
				h = 0f;
			}
			if(v > -0.5f && v < 0.5f){
				v = 0f;
			}

			// The step scales with zoom: at distance 30 of maxDist 60 the target moves half as far
			// as when fully zoomed out.
			target.position += target.right * h * 0.01f * speed * (cameraOrbit.distance / cameraOrbit.maxDist);
			target.position += target.forward * v * 0.01f * speed * (cameraOrbit.distance / cameraOrbit.maxDist);
			
			tempPosition = target.position;

			// Bounds come from maxValue[index]: x stays between pivot.x minus maxHLMove and
			// pivot.x plus maxHRMove, z between pivot.z minus maxVDMove and plus maxVUMove.
			if (target.position.x > locPivot.x + maxValue[index].maxHRMove)
			{
				tempPosition.x = locPivot.x + maxValue[index].maxHRMove;
			}
			if (target.position.x < locPivot.x - maxValue[index].maxHLMove)
			{
				tempPosition.x = locPivot.x - maxValue[index].maxHLMove;
			}
			if (target.position.z > locPivot.z + maxValue[index].maxVUMove)
			{
				tempPosition.z = locPivot.z + maxValue[index].maxVUMove;
			}
			if (target.position.z < locPivot.z - maxValue[index].maxVDMove)
			{
				tempPosition.z = locPivot.z - maxValue[index].maxVDMove;
			}
			
			target.position = tempPosition;
		}
	}
}
