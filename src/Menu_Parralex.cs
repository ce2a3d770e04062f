/*
 * Gives the menu a tilt-driven depth effect: Start records either four layer positions or the
 * camera's rotation, chosen by CamMode, and Update eases those back toward their start plus an
 * input offset. Layer mode moves each layer by its own multiplier, so nearer and farther layers
 * shift by different amounts. Camera mode only turns the yaw, scaled by middleincreaseMultiplier.
 * onAndroid is set in Start, which selects the accelerometer input.
 */
using UnityEngine;
using DG.Tweening;

public class Menu_Parralex : MonoBehaviour 
{
    public Transform lastLayer;
    public Transform midLayer;
    public Transform firstLayer;
    public Transform uiLayer;

    private bool onAndroid;

    public float lastincreaseMultiplier;

    //second layer
    public float middleincreaseMultiplier;

    //first layer
    public float firstincreaseMultiplier;

    public float uiIncreasedMultiplier;

    /// <summary>
    /// Chosen before Start runs, because only the matching initial values are recorded; switching
    /// it later uses values that were never set.
    /// </summary>
    public bool CamMode;

    public Transform mainCamera;

    Vector3 initFLPos;
    Vector3 initMLPos;
    Vector3 initLLPos;
    Vector3 initUIPos;
    Vector3 initCamRot;

    // Use this for initialization
    void Start () 
	{
        if (CamMode == false)
        {
            initFLPos = firstLayer.position;
            initMLPos = midLayer.position;
            initLLPos = lastLayer.position;
            initUIPos = uiLayer.position;
        }
        else
        {
            initCamRot = mainCamera.localEulerAngles;
        }

        // Start sets this to true, so the accelerometer branches in Update are the ones that run.
        onAndroid = true;
	}

    // Update is called once per frame
    void Update () 
	{
        if (CamMode == false)
        {
            if (onAndroid)
            {
                // Each layer eases toward its start plus the tilt times its own multiplier, so
                // differing multipliers give the depth effect.
                lastLayer.position = Vector3.Lerp(lastLayer.position, initLLPos + new Vector3(-Input.acceleration.x * lastincreaseMultiplier, 0, Input.acceleration.z * lastincreaseMultiplier), Time.deltaTime * 10);
                // The x tilt is negated, so tilting right moves layers toward negative x; z tilt
                // moves them along world z, with y unchanged.
                midLayer.position = Vector3.Lerp(midLayer.position, initMLPos + new Vector3(-Input.acceleration.x * middleincreaseMultiplier, 0, Input.acceleration.z * middleincreaseMultiplier), Time.deltaTime * 10);
                firstLayer.position = Vector3.Lerp(firstLayer.position, initFLPos + new Vector3(-Input.acceleration.x * firstincreaseMultiplier, 0, Input.acceleration.z * firstincreaseMultiplier), Time.deltaTime * 10);
                uiLayer.position = Vector3.Lerp(uiLayer.position, initUIPos + new Vector3(-Input.acceleration.x * uiIncreasedMultiplier, 0, Input.acceleration.z * uiIncreasedMultiplier), Time.deltaTime * 10);
            }
            else
            {
                lastLayer.position = Vector3.Lerp(lastLayer.position, initLLPos + new Vector3(-Input.GetAxis("Horizontal") * lastincreaseMultiplier, 0, Input.GetAxis("Vertical") * lastincreaseMultiplier), Time.deltaTime * 10);
                midLayer.position = Vector3.Lerp(midLayer.position, initMLPos + new Vector3(-Input.GetAxis("Horizontal") * middleincreaseMultiplier, 0, Input.GetAxis("Vertical") * middleincreaseMultiplier ), Time.deltaTime * 10);
                firstLayer.position = Vector3.Lerp(firstLayer.position, initFLPos + new Vector3(-Input.GetAxis("Horizontal") * firstincreaseMultiplier, 0, Input.GetAxis("Vertical") * firstincreaseMultiplier), Time.deltaTime * 10);
                // Unlike the other layers, the UI layer takes the vertical axis on y instead of z.
                uiLayer.position = Vector3.Lerp(uiLayer.position, initUIPos + new Vector3(-Input.GetAxis("Horizontal") * uiIncreasedMultiplier, Input.GetAxis("Vertical") * uiIncreasedMultiplier, 0 ), Time.deltaTime * 10);
            }
        }
        else
        {
            if (onAndroid)
            {
                // LerpAngle takes the short way when the yaw crosses 0/360.
                mainCamera.localEulerAngles = new Vector3(mainCamera.localEulerAngles.x, Mathf.LerpAngle(mainCamera.localEulerAngles.y, initCamRot.y + (Input.acceleration.x * middleincreaseMultiplier), Time.deltaTime * 10), mainCamera.localEulerAngles.z);
            }
            else
            {
                // Same easing as the tilt branch, driven by the Horizontal axis.
                mainCamera.localEulerAngles = new Vector3(mainCamera.localEulerAngles.x, Mathf.LerpAngle(mainCamera.localEulerAngles.y, initCamRot.y + (Input.GetAxis("Horizontal") * middleincreaseMultiplier), Time.deltaTime * 10), mainCamera.localEulerAngles.z);
            }
        }
    }
}
