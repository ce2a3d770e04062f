/*
 * Drives a car-follow camera in one of three modes set by currentCamera, toggled between default
 * and driver view with the C key or ChangeCamera. Update works out a yaw offset for drifts, and
 * LateUpdate then places the camera: in default view it trails the car camDistance behind and
 * camHeight above, and in driver view it rides as a child of driverCam. When panning is on, drag
 * values read from a Fenlano_Pan rotate panParent or the camera itself, and resetCam records
 * whether the automatic follow is in charge; pressing gas hands control back to it. Field of view,
 * distance, a shake animation and a chromatic effect are eased by gear and boost input.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Fenlano_Camera : MonoBehaviour {

    public RCC_CarControllerV3 target;

    public Transform defaultCam;
    public Transform cinematicCam;
    public Transform panParent;

    /// <summary>
    /// Mode that LateUpdate dispatches on; cinematicCamera gets no movement there, and ChangeCamera
    /// never selects it.
    /// </summary>
    public allCams currentCamera;

    public enum allCams
    {
        defaultCamera,
        cinematicCamera, 
        driverCamera
    }


    /// <summary>
    /// When set, Update tilts the default view's yaw by up to turnRotOffset during full-lock
    /// drifts.
    /// </summary>
    public bool enableDriftCam;
    public bool enablePanning;
    public bool useColorAberration;

    [Header("For Default Camera")]

    public float camDistance;
    /// <summary>
    /// Value camDistance had at Start; every distance target is a multiple of it (0.9, 1.0, 1.1 or
    /// 1.2), so the eased distance always heads for one of those.
    /// </summary>
    private float initCamDistance;
    public float camHeight;
    public float posLerpRate = 10.0f;
    public float rotLerpRate = 10.0f;
    /// <summary>
    /// Degrees added to the follow yaw at full steering lock during a drift; its sign follows
    /// steerInput.
    /// </summary>
    public float turnRotOffset = 10.0f;

    [Header("For Panable Camera")]

    public Fenlano_Pan theMP;

    public float panDistance = 5.0f;
    public float panSpeed = 10.0f;
    /// <summary>
    /// Pan step in degrees: PannedCameraMovement overwrites it each frame with a per-frame amount,
    /// while DriverViewPanning adds into it, so there it holds the total offset until reset.
    /// </summary>
    public float xPan;
    public float yPan;
    /// <summary>
    /// True once the camera is parented to panParent; cleared whenever it is unparented, so the
    /// next panned default-view frame re-parents it.
    /// </summary>
    bool camPinnedToPan;
    /// <summary>
    /// True while the automatic follow drives the camera; panning clears it, and pressing gas or
    /// switching mode sets it again.
    /// </summary>
    public bool resetCam;

    [Header("For Driver Camera")]

    public Transform driverCam;
    public Vector3 camPosOffset;
    /// <summary>
    /// driverCam's local position at Start, put back on every driver-view frame.
    /// </summary>
    Vector3 initPos;

    /// <summary>
    /// Yaw offset in degrees written by Update and read only by DefaultCameraMovement.
    /// </summary>
    float camOffsetOnTurns;

    Transform targetT;
    Transform thisT;
    Rigidbody targetRigid;

    Camera thisC;
    Animator thisAnime;

    VignetteAndChromaticAberration theVC;

    void Start () {
	
            // target and driverCam must be assigned, and this object must carry a Camera and a
            // VignetteAndChromaticAberration, since each is dereferenced below.
            targetT = target.transform;
            targetRigid = target.GetComponent<Rigidbody>();
            thisT = transform;
            thisC = GetComponent<Camera>();
            thisAnime = GetComponent<Animator>();
            theVC = GetComponent<VignetteAndChromaticAberration>();

            // The effect starts off; only the movement methods turn it on, and only when
            // useColorAberration is set.
            theVC.enabled = false;

            initCamDistance = camDistance;

            // 50 is below every field-of-view target the movement methods ease toward (60 to 100),
            // so the view widens in over the first moments.
            thisC.fieldOfView = 50.0f;

            initPos = driverCam.localPosition;

            // A panned default view starts in automatic follow, unparented and with panParent
            // level, the same reset done on gas and in ChangeCamera.
            if (currentCamera == allCams.defaultCamera && enablePanning)
            {
                resetCam = true;

                thisT.parent = null;

                panParent.localEulerAngles = Vector3.zero;

                camPinnedToPan = false;
            }

    }

    void Update () {

        if (enableDriftCam)
        {

            // With panning on, the offset is only recomputed while no pan value is active, so
            // during a pan or its glide-out it keeps its last value.
            if (!enablePanning)
            {


                if (target.driftingNow)
                {

                    // Exact comparison: only full steering lock eases the offset, and any partial
                    // steer snaps it to zero. Example: steerInput -1 with turnRotOffset 10 eases
                    // it toward -10, closing about 17% of the gap per frame at 60 fps (0.0167 ×
                    // 10).
                    if (target.steerInput == 1.0f || target.steerInput == -1.0f)
                    {

                        camOffsetOnTurns = Mathf.Lerp(camOffsetOnTurns, turnRotOffset * target.steerInput, Time.deltaTime * 10.0f);

                    }
                    else
                    {

                        camOffsetOnTurns = 0.0f;

                    }
                }
                else
                {

                    camOffsetOnTurns = 0.0f;

                }

            }
            else if (theMP.xVal == 0.0f && theMP.yVal == 0.0f)
            {

                if (target.driftingNow)
                {

                    if (target.steerInput == 1.0f || target.steerInput == -1.0f)
                    {

                        camOffsetOnTurns = Mathf.Lerp(camOffsetOnTurns, turnRotOffset * target.steerInput, Time.deltaTime * 10.0f);

                    }
                    else
                    {

                        camOffsetOnTurns = 0.0f;

                    }

                }
                else
                {

                    camOffsetOnTurns = 0.0f;

                }

            }
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            ChangeCamera();

        }
    }

    /// <summary>
    /// Runs after every Update, so this frame's drift offset and camera mode are settled before the
    /// camera is placed.
    /// </summary>
    void LateUpdate() {

        switch (currentCamera)
        {
            case allCams.defaultCamera:

                if (!target)
                {

                    return;

                }

                if (!enablePanning)
                {

                    DefaultCameraMovement();

                }
                else
                {

                    // Parenting to panParent lets PannedCameraMovement swing the camera around
                    // that pivot; DefaultCameraMovement sets world position, so the parent does
                    // not shift the follow.
                    if (!camPinnedToPan)
                    {

                        SetCameraToPanPosition();


                    }

                    // No drag this frame: keep following, or after a pan hold the panned view
                    // until gas is pressed, which clears the pan values and restores the follow.
                    if (theMP.xInput == 0.0f && theMP.yInput == 0.0f)
                    {

                        if (resetCam)
                        {


                            DefaultCameraMovement();


                        }
                        else
                        {

                            if (target.gasInput > 0.0f)
                            {



                                resetCam = true;

                                thisT.parent = null;

                                panParent.localEulerAngles = Vector3.zero;

                                camPinnedToPan = false;

                                theMP.xVal = 0.0f;
                                theMP.yVal = 0.0f;

                            }
                        }

                    }

                    // xVal and yVal stay non-zero while a released drag glides out, so the pan
                    // keeps turning, slower each frame, after the finger lifts, with resetCam held
                    // false.
                    if (theMP.xVal == 0.0f && theMP.yVal == 0.0f)
                    {



                        if (resetCam)
                        {


                            DefaultCameraMovement();


                        }
                        else
                        {

                            if (target.gasInput > 0.0f)
                            {




                                resetCam = true;

                                thisT.parent = null;

                                panParent.localEulerAngles = Vector3.zero;

                                camPinnedToPan = false;


                            }

                        }

                    }
                    else
                    {

                        resetCam = false;

                        PannedCameraMovement();

                    }
                }


                break;
            case allCams.cinematicCamera:
                break;

            case allCams.driverCamera:

                if (!enablePanning)
                {

                    DriverViewCameraMovement();

                }
                else
                {

                    // In driver view an idle pan keeps the accumulated xPan/yPan angle through
                    // DriverViewPanning until gas zeroes it.
                    if (theMP.xInput == 0.0f && theMP.yInput == 0.0f)
                    {
                        if (resetCam)
                        {

                            DriverViewCameraMovement();

                        }
                        else
                        {

                            DriverViewPanning();

                            if (target.gasInput > 0.0f)
                            {

                                resetCam = true;

                                theMP.xVal = 0.0f;
                                theMP.yVal = 0.0f;

                                xPan = 0.0f;
                                yPan = 0.0f;

                            }
                        }
                    }
                    else
                    {
                        DriverViewPanning();
                    }

                }


                break;

        }


    }

    /// <summary>
    /// target and targetT change together, since the movement methods read the car's inputs from
    /// target and its pose from targetT.
    /// </summary>
    public void ChangeCarTarget(RCC_CarControllerV3 t)
    {

        target = t;

        targetT = t.transform;

    }


    /// <summary>
    /// Eases field of view and distance toward targets picked from the car's inputs, then smooths
    /// yaw and height and places the camera camDistance behind the car along that yaw, looking at
    /// it.
    /// </summary>
    void DefaultCameraMovement()
    {

        // Any boostInput other than exactly 1 takes the else branch: field of view 100, 1.2×
        // distance, shake and the chromatic effect. Each Lerp scaled by Time.deltaTime closes a
        // share of the gap per frame; e.g. field of view 50 heading to 75 at 60 fps moves by 25 ×
        // 0.0167 ≈ 0.42.
        if (target.boostInput == 1.0f)
        {

            if (target.brakeInput == 0.0f && target.handbrakeInput == 0.0f && !target.driftingNow)
            {

                // Gear 0 returns to the base distance, gears 1 and 2 pull back to 1.1×, and any
                // other gear, negative ones included, to 1.2×.
                if (target.currentGear == 0)
                {
                    camDistance = Mathf.Lerp(camDistance, initCamDistance , Time.deltaTime);
                    thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 60.0f, Time.deltaTime * 2.0f);
                }
                else if (target.currentGear > 0 && target.currentGear < 3)
                {

                    thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 75.0f, Time.deltaTime);
                    camDistance = Mathf.Lerp(camDistance, initCamDistance * 1.1f, Time.deltaTime);
                }
                else
                {
                    thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 65.0f, Time.deltaTime);
                    camDistance = Mathf.Lerp(camDistance, initCamDistance * 1.2f, Time.deltaTime * 2.0f);
                }

            }
            else
            {

                // Braking, handbrake or drifting pulls the camera in to 0.9× the base distance.
                camDistance = Mathf.Lerp(camDistance, initCamDistance * 0.9f, Time.deltaTime);
                thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 60.0f, Time.deltaTime * 2.0f);

            }

            if(useColorAberration)
            theVC.enabled = false; 


            thisAnime.Play("No Shake");
        }
        else
        {

            thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 100.0f, Time.deltaTime);
            camDistance = Mathf.Lerp(camDistance, initCamDistance * 1.2f, Time.deltaTime * 2.0f);

            if (useColorAberration)
                theVC.enabled = true;

            thisAnime.Play("Camera Shake");
        }

        float newHeight = targetT.position.y + camHeight;
        float oldHeight = this.transform.position.y;
        float newEuler = 0.0f;

        // Mathf.Sign returns 1 for zero, so only a negative gasInput can flip the view; with
        // currentGear at or below 0 the camera swings 180° to face the car's front and rises to
        // 1.2× camHeight.
        if (Mathf.Sign(target.gasInput) >= 0)
        {
            newEuler = targetT.eulerAngles.y + camOffsetOnTurns;
        }
        else if (target.currentGear <= 0)
        {
            newEuler = targetT.eulerAngles.y + camOffsetOnTurns + 180.0f;
            newHeight = targetT.position.y + camHeight * 1.2f;
        }
        else
        {
            newEuler = targetT.eulerAngles.y + camOffsetOnTurns;
        }

        float oldEuler = this.transform.eulerAngles.y;
        // LerpAngle takes the short way round, so a yaw of 350 heading to 10 turns through 0
        // rather than back through 180.
        oldEuler = Mathf.LerpAngle(oldEuler, newEuler, rotLerpRate * Time.deltaTime);
        oldHeight = Mathf.Lerp(oldHeight, newHeight, posLerpRate * Time.deltaTime);

        Quaternion q = Quaternion.Euler(0, oldEuler, 0);

        // The offset uses yaw only, so camDistance is horizontal. Example: car at the origin
        // facing +z, camDistance 6, smoothed height 2 puts the camera at (0, 2, -6).
        transform.position = targetT.position;
        transform.position -= ((q * Vector3.forward) * camDistance);
        transform.position = new Vector3(transform.position.x, oldHeight, transform.position.z);
        transform.LookAt(targetT);

    }



    void PannedCameraMovement()
    {



        // xVal is a per-frame pointer delta, so this is a fresh step, not a running total.
        // Example: a 30-pixel drag at 60 fps gives 30 × 0.0167 × 10 ≈ 5°, and the lerp below at
        // panSpeed 10 applies about a sixth of it, 0.83°.
        xPan = theMP.xVal * Time.deltaTime * 10;

        yPan = theMP.yVal * Time.deltaTime * 10;



        // A positive yVal lowers panParent's pitch and a positive xVal raises its yaw.
        Vector3 eulerRot = panParent.localEulerAngles + new Vector3(-yPan, xPan, 0);



        // ClampAngle returns 0 to 360, so the -20 bound appears as 340.
        eulerRot.x = ClampAngle(eulerRot.x, -20, 30);

        panParent.localEulerAngles = new Vector3(Mathf.LerpAngle(panParent.localEulerAngles.x, eulerRot.x, Time.deltaTime * panSpeed),
                                               Mathf.LerpAngle(panParent.localEulerAngles.y, eulerRot.y, Time.deltaTime * panSpeed),
                                               Mathf.LerpAngle(panParent.localEulerAngles.z, eulerRot.z, Time.deltaTime * panSpeed));





    }


    /// <summary>
    /// Pins the camera to driverCam at camPosOffset, puts driverCam back at its start position, and
    /// eases the camera's world rotation toward the car's, each Euler axis by LerpAngle.
    /// </summary>
    void DriverViewCameraMovement()
    {

        // Setting parent keeps the world position, so the local position is written right after.
        thisT.transform.parent = driverCam;
        thisT.transform.localPosition = camPosOffset;
        driverCam.localPosition = initPos;


        thisT.eulerAngles =         new Vector3(
                                    Mathf.LerpAngle(thisT.eulerAngles.x, targetT.eulerAngles.x, Time.deltaTime * 10.0f),
                                    Mathf.LerpAngle(thisT.eulerAngles.y, targetT.eulerAngles.y, Time.deltaTime * 10.0f),
                                    Mathf.LerpAngle(thisT.eulerAngles.z, targetT.eulerAngles.z, Time.deltaTime * 10.0f)
                                    );

        // Same easing as the default view but with no brake or drift case and 80 instead of 100
        // for the non-1 boost view; camDistance is not read in driver view, so its changes carry
        // into the default view.
        if (target.boostInput == 1.0f)
        {
            if (target.currentGear == 0)
            {
                camDistance = Mathf.Lerp(camDistance, initCamDistance, Time.deltaTime);
                thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 60.0f, Time.deltaTime * 2.0f);
            }
            else if (target.currentGear > 0 && target.currentGear < 3)
            {

                thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 75.0f, Time.deltaTime);
                camDistance = Mathf.Lerp(camDistance, initCamDistance * 1.1f, Time.deltaTime);
            }
            else
            {
                thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 65.0f, Time.deltaTime);
                camDistance = Mathf.Lerp(camDistance, initCamDistance * 1.2f, Time.deltaTime * 2.0f);
            }

            if (useColorAberration)
                theVC.enabled = false;


            thisAnime.Play("No Shake");
        }
        else
        {

            thisC.fieldOfView = Mathf.Lerp(thisC.fieldOfView, 80.0f, Time.deltaTime);
            camDistance = Mathf.Lerp(camDistance, initCamDistance * 1.2f, Time.deltaTime * 2.0f);

            if (useColorAberration)
                theVC.enabled = true;

            thisAnime.Play("Camera Shake");
        }



    }


    /// <summary>
    /// Unlike PannedCameraMovement, the raw xInput/yInput are summed into xPan/yPan, so the view
    /// holds its offset when dragging stops until gas or ChangeCamera zeroes it.
    /// </summary>
    void DriverViewPanning()
    {

        resetCam = false;

        thisT.transform.parent = driverCam;
        thisT.transform.localPosition = camPosOffset;
        driverCam.localPosition = initPos;


        xPan += theMP.xInput * Time.deltaTime * 10;

        yPan += theMP.yInput * Time.deltaTime * 10;



        Vector3 eulerRot = targetT.eulerAngles + new Vector3(-yPan, xPan, 0);



        // The offset is added to the car's world angles before clamping. Example: a pitch of 350
        // (-10°) lies outside 1 to 45 and comes back as 1.
        eulerRot.x = ClampAngle(eulerRot.x, 1, 45);
        eulerRot.y = ClampAngle(eulerRot.y, 205, 322);

        thisT.eulerAngles = eulerRot;







    }

    /// <summary>
    /// camPinnedToPan keeps LateUpdate from re-parenting on every frame of a pan session.
    /// </summary>
    void SetCameraToPanPosition()
    {


        thisT.parent = panParent;
        camPinnedToPan = true;





    }

    /// <summary>
    /// Leaving default view clears the pan: camera unparented, panParent level, offsets zeroed;
    /// DriverViewCameraMovement or DriverViewPanning re-parents it to driverCam on the next frame.
    /// In cinematic view it does nothing.
    /// </summary>
    public void ChangeCamera()
    {

        if (currentCamera == allCams.defaultCamera)
        {


            resetCam = true;

            thisT.parent = null;

            panParent.localEulerAngles = Vector3.zero;

            camPinnedToPan = false;

            xPan = 0.0f;
            yPan = 0.0f;

            currentCamera = allCams.driverCamera;

        }
        else if (currentCamera == allCams.driverCamera)
        {

            resetCam = true;

            xPan = 0.0f;
            yPan = 0.0f;

            currentCamera = allCams.defaultCamera;
        }

    }

    /// <summary>
    /// Clamps an angle to the arc running upward from min to max, all taken modulo 360, and returns
    /// 0 to 360. Each test shifts whichever value is past 180 down by half a turn and flips the
    /// comparison when only one was shifted: an angle less than 180° past min passes or becomes
    /// min, then one less than 180° below max passes or becomes max.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {

        angle = Mathf.Repeat(angle, 360);
        min = Mathf.Repeat(min, 360);
        max = Mathf.Repeat(max, 360);
        bool inverse = false;
        var tmin = min;
        var tangle = angle;
        if (min > 180)
        {
            inverse = !inverse;
            tmin -= 180;
        }
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        var result = !inverse ? tangle > tmin : tangle < tmin;
        // Example with min -20 (340) and max 30: 300 is 320° past 340, so it becomes 340; 40
        // passes here but is 350° below 30 in the next test and becomes 30; 350 passes both.
        if (!result)
            angle = min;

        inverse = false;
        tangle = angle;
        var tmax = max;
        if (angle > 180)
        {
            inverse = !inverse;
            tangle -= 180;
        }
        if (max > 180)
        {
            inverse = !inverse;
            tmax -= 180;
        }

        result = !inverse ? tangle < tmax : tangle > tmax;
        if (!result)
            angle = max;
        return angle;
    }
}
