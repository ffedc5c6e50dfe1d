/*
 * Drives the camera's intro and focus moves by tweening the object that CameraMove pans and the
 * distance CameraOrbit keeps from it, not the camera itself. SetCameraStartPosition snaps the
 * camera to an observation transform. SetCameraTargetObject or its v2 variant gives CameraMove its
 * target and pivot and sets the orbit distance. MoveCameraToStartPosition then glides the target
 * to the start point while zooming out and back in. Only after that does it unlock panning and,
 * optionally, open the army menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{

	public Transform target;

    public float moveSpeed = 10f;
    public float distance = 10f;
    public float minDist = 10f;
    public float maxDist =  60f;

	/// <summary>
	/// Length in seconds of the intro glide; each zoom tween runs for half of it, so the zoom-out
	/// and zoom-in end together with the move.
	/// </summary>
	private float moveToStartPositionDuration = 6f;

	public float delayBeforeStartMoveCamera = 2f;

	new private Transform transform;
	public CameraOrbit cameraOrbit;
	public CameraMove cameraMove;
	private Camera mainCamera;

	/// <summary>
	/// Set by SetCameraStartPosition and read by MoveCameraToFirstObsevPosition, so the former has
	/// to run first.
	/// </summary>
	private Transform firstObsevPositionTransform;

	void Awake(){
		transform = GetComponent<Transform>();
		
		mainCamera = GetComponent<Camera>();
	}

	public void SetCameraStartPosition(Transform t){
		firstObsevPositionTransform = t;

		transform.position = t.position;
		transform.rotation = t.rotation;
	}

	public void SetCameraTargetObject(Transform t, Vector3 startPos, Vector3 locPivot){
		cameraOrbit.target = t;
		cameraMove.SetTarget(t, startPos, locPivot);


		// Starts the orbit 20 units beyond its minimum, e.g. a minDist of 10 gives a distance of
		// 30.
		cameraOrbit.distance = cameraOrbit.minDist + 20;
	}
	public void SetCameraTargetObject_v2(Transform t, Vector3 startPos, Vector3 locPivot){
		cameraOrbit.target = t;
		cameraMove.SetTarget(t, startPos, locPivot);

		cameraOrbit.distance = cameraOrbit.minDist + 20f;

		// Unlike the first variant, this also snaps the target to startPos at once.
		t.position = startPos;
	}

	public void MoveCameraToStartPosition(Vector3 startPosition, bool withDelay = true, bool isNeedShowChooseMenu = true){
		if(withDelay){
			StartCoroutine(MoveCamera(startPosition, delayBeforeStartMoveCamera, isNeedShowChooseMenu));
		}else{
			StartCoroutine(MoveCamera(startPosition, 0, isNeedShowChooseMenu));
		}
	}

	private IEnumerator MoveCamera(Vector3 startPosition, float delayBeforeStartMoveCamera, bool isNeedActivateChooseMenu = true){
		yield return new WaitForSeconds(delayBeforeStartMoveCamera);

		cameraMove.target.DOMove(startPosition, moveToStartPositionDuration).OnComplete(()=>{
			cameraMove.isCanMove = true;
			if(isNeedActivateChooseMenu)
				GameController.instance.gameMenu.ActivatedChooseArmyMenu();
		}).OnStart(()=>{
			DOTween.To(()=> cameraOrbit.distance, x=> cameraOrbit.distance = x, cameraOrbit.maxDist, moveToStartPositionDuration * 0.5f).OnComplete(()=>{
				DOTween.To(()=> cameraOrbit.distance, x=> cameraOrbit.distance = x, cameraOrbit.minDist + 20f, moveToStartPositionDuration * 0.5f);
			});
		});
	}

	public void MoveCameraToFirstObsevPosition(){
		
		// The joystick stays disabled for the whole move and is switched back on only when the
		// tween completes.
		GameController.instance.gameMenu.SetActiveCameraControlJoystick(false);
		RaycastHit hit;

		Physics.Raycast(firstObsevPositionTransform.position, firstObsevPositionTransform.forward, out hit, 1000f);
		cameraMove.target.DOMove(hit.point, moveToStartPositionDuration * 0.5f).OnStart(()=>{
			DOTween.To(()=> cameraOrbit.distance, x=> cameraOrbit.distance = x, cameraOrbit.maxDist - 10f, moveToStartPositionDuration * 0.5f);
		}).OnComplete(()=>{
			GameController.instance.gameMenu.SetActiveCameraControlJoystick(true);
		});
	}
}
