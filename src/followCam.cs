using UnityEngine;

public class followCam : MonoBehaviour {

	public Transform target;
	public float zoomSpeed = 1f;
	public bool allowZoom;
	public float minCamFOV = 14F;
	public bool cameraBeingDisplayed;

	float initPOV;
	Camera thisCam;
	// Use this for initialization
	void Start () {
		thisCam = GetComponent<Camera>();
		// Targets the first RCC_CarControllerV3 the scene search returns; if there is none,
		// .transform throws.
		target = FindObjectOfType<RCC_CarControllerV3>().transform;
		initPOV = thisCam.fieldOfView;
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null)
		transform.LookAt(target);

		// Narrows by zoomSpeed every frame, so the zoom rate follows the frame rate.
		if(allowZoom && target != null && thisCam.fieldOfView > minCamFOV && cameraBeingDisplayed)
		{
			thisCam.fieldOfView -= zoomSpeed;
		}// end if allowZoom
	}

	public void ResetZoom()
	{
		if(thisCam != null)
		{
			thisCam.fieldOfView = initPOV;
		}// end if thisCam is not null
	}// end ResetZoom
}
