/*
 * Third-person camera that follows a target, stays clear of obstacles and is smoothed. Start
 * attaches the main camera's parent rig to the target taken from CameraMove and moves the camera
 * onto the cameraOrigin marker. Update takes the direction from the target to that marker.
 * LateUpdate turns that direction by an eased override angle and picks a distance from the death,
 * home or street state. It pulls the camera in when a linecast hits the RaycastObjects layer,
 * averages the last three positions and eases toward that average.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCameraControl : MonoBehaviour
{
    const float CAMERA_CORRECT_SPEED = 5.0f;

    [SerializeField]
    private float cameraMinDistance;

    private float cameraDefDistance;
    [SerializeField] public float cameraStreetDistance;
    [SerializeField]
    private float cameraHomeDistance;
    [SerializeField]
    private float cameraCorrectSpeed;

    [SerializeField]
    private Transform cameraOrigin;
    [SerializeField]
    private Transform target;
    private Transform cameraTransform;

    private Vector3 toCameraDirect;
    private float currentOverrideAngle = 0;
    private float targetOverrideAngle = 0;
    private float oldDefDistance;

    private Vector3 targetPosition;

    private bool isInHome;

    private bool isDeath;
    private float deathDistanceFactor = 3f;


    private List<Vector3> cameraHistory = new List<Vector3>();

    void Awake()
    {
        cameraDefDistance = cameraStreetDistance;
    }

    void Start()
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            Debug.LogError("Camera not found! Check tag for main camera!");
            return;
        }
        target = camera.GetComponent<CameraMove>().target;
        // worldPositionStays keeps the rig's world pose while it is reparented, and zeroing the
        // local position then moves the rig onto the target.
        camera.transform.parent.SetParent(target, true);
        camera.transform.parent.localPosition = Vector3.zero;
        camera.transform.position = cameraOrigin.position;
        camera.transform.rotation = cameraOrigin.rotation;
        cameraOrigin.gameObject.SetActive(false);
        cameraTransform = camera.transform;
    }

    void Update()
    {
        // The direction is rebuilt from positions every frame, so the override rotation applied in
        // LateUpdate does not build up across frames.
        toCameraDirect = cameraOrigin.position - target.position;
        toCameraDirect.Normalize();
    }

    void LateUpdate()
    {
        // Each frame closes deltaTime×5 of the remaining gap, about 8% per frame at 60 fps.
        currentOverrideAngle = Mathf.Lerp(currentOverrideAngle, targetOverrideAngle, Time.deltaTime * CAMERA_CORRECT_SPEED);
        Quaternion quat = Quaternion.AngleAxis(currentOverrideAngle, Vector3.up);
        toCameraDirect = quat * toCameraDirect;

        RaycastHit hitInfo = new RaycastHit();

        Vector3 camToObject = target.transform.position + toCameraDirect * GetNeedCameraDistance();
        int cameraMask = 1 << LayerMask.NameToLayer("RaycastObjects");

        // On a hit the camera sits at half the hit distance, but no closer than cameraMinDistance:
        // a hit at 6 with a minimum of 2 gives 3, and a hit at 2 gives 2.
        if (Physics.Linecast(target.transform.position, camToObject, out hitInfo, cameraMask))
        {
            camToObject = target.transform.position + toCameraDirect * Mathf.Max(hitInfo.distance * 0.5f, cameraMinDistance);
        }

        // At most three samples are kept, and their average damps the jumps that linecast hits
        // cause.
        cameraHistory.Add(camToObject);
        if (cameraHistory.Count > 3)
        {
            cameraHistory.RemoveAt(0);
        }

        Vector3 averagePos = Vector3.zero;
        foreach (var pos in cameraHistory)
        {
            averagePos += pos;
        }
        averagePos /= cameraHistory.Count;

        targetPosition = averagePos;
        cameraTransform.position = Vector3.Slerp(cameraTransform.position, targetPosition, Time.deltaTime * CAMERA_CORRECT_SPEED);

        cameraTransform.LookAt(target.position);
    }

    public void DeathCamera()
    {
        isDeath = true;
    }

    public void Respawn()
    {
        isDeath = false;
    }

    public void ApplyCarCamera(Transform carTransform)
    {
        // Old samples are dropped so the average does not mix in positions from before the switch.
        cameraHistory.Clear();
        Camera camera = Camera.main;
        camera.transform.SetParent(null, true);
    }

    public void ApplyPlayerCamera()
    {
        Camera camera = Camera.main;
        camera.transform.SetParent(transform, true);
        camera.transform.position = cameraOrigin.position;
        camera.transform.rotation = cameraOrigin.rotation;
        cameraOrigin.gameObject.SetActive(false);
        cameraTransform = camera.transform;
    }

    public void SetOverrideAngle(float angle)
    {
        targetOverrideAngle = Mathf.Clamp(angle, -179f, 179f);
    }

    public void ApplyCameraInHome(bool isInHome)
    {
        this.isInHome = isInHome;
    }

    private float GetNeedCameraDistance()
    {
        // Death wins over home, and home over street. Each branch first raises
        // cameraStreetDistance to at least 4, so a street distance of 2 becomes 4 and the death
        // distance is 4×3 = 12. The home distance is returned as set, with no floor.
        if (isDeath)
        {
			if (cameraStreetDistance < 4f)
				cameraStreetDistance = 4f ;
            return cameraStreetDistance * deathDistanceFactor;
        }

        if (isInHome)
        {
			if (cameraStreetDistance < 4f)
				cameraStreetDistance = 4f ;
            return cameraHomeDistance;
        }

		if (cameraStreetDistance < 4f)
			cameraStreetDistance = 4f ;
        return cameraStreetDistance;
    }
}
