/*
 * Drives the race camera, the hook follow camera, the selection-screen camera, the rear look-at,
 * the touch buttons and the bike's air handling through the test host's frames and input, then
 * checks the numbers they settle on. Near compares positions within 0.05. Round trims floats to
 * two decimals so whole arrays can be compared exactly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CameraTests : RaceTest
{
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, actual.ToString());

    static float[] Round(params float[] values) => values.Select(v => (float)Math.Round(v, 2)).ToArray();

    [Fact]
    public void RaceCameraFramesBySpeedUntilTheFinish()
    {
        StartRace("Impossible");
        var cam = Find<RCC_Camera>("RaceCamera");
        var bike = Find<RCC_CarControllerV3>("Bike_0");
        // Distance, height, tilt and yaw of the third-person view, in that order.
        float[] Framing() => Round(cam.TPSDistance, cam.TPSHeight, cam.TPSTiltAngle, cam.TPSYawAngle);
        // At rest, 120 frames settle the framing at 5 back, 2 up and a tilt of 8 degrees.
        Host.Frames(120);
        Assert.Equal(new[] { 5f, 2, 8, 0 }, Framing());
        // Dividing by 3.6 turns km/h into m/s, so this is the bike's top speed if maxspeed is in
        // km/h (136 gives 37.8 m/s); the framing then widens to 8, 2.5 and 12.
        bike.rb.velocity = new Vector3(0, 0, bike.maxspeed / 3.6f);
        Host.Frames(120);
        Assert.Equal(new[] { 8f, 2.5f, 12, 0 }, Framing());
        // Gas at -1 swings the view round to yaw 180 and raises it.
        bike.gasInput = -1;
        Host.Frames(120);
        Assert.Equal(new[] { 6f, 3, 15, 180 }, Framing());
        // After the finish the camera holds a side view at yaw 90 whatever the gas, reached within
        // 60 frames.
        Find<Race_Manager>("Manager").FinishRaceAndShowWinningEffect(true);
        bike.gasInput = 0;
        Host.Frames(60);
        Assert.Equal(new[] { 10f, 4, 20, 90 }, Framing());
    }

    [Fact]
    public void HookCameraFilmsOnlyAFastBikeAndZooms()
    {
        StartRace("Impossible");
        GameObject bike = Find("Bike_0");
        var hook = Find<calculateSpeed>("HookTrigger");
        Camera follow = hook.followCam;
        // At 10 m/s the follow camera stays off and at 12 it switches on, so the speed threshold
        // lies between them.
        bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Host.Trigger(bike, hook.gameObject);
        Assert.False(follow.gameObject.activeSelf);
        bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 12);
        Host.Trigger(bike, hook.gameObject);
        // Ten frames zoom the view in to 50; leaving through the unhook trigger switches the
        // camera off and restores 60.
        Host.Frames(10);
        Assert.True(follow.gameObject.activeSelf);
        Assert.Equal(50, follow.fieldOfView, 3);
        Host.Trigger(bike, Find("UnhookTrigger"));
        Assert.False(follow.gameObject.activeSelf);
        Assert.Equal(60, follow.fieldOfView);
    }

    [Fact]
    public void FenlanoCameraFollowsTogglesAndPans()
    {
        StartGame();
        Open("Selection");
        var fc = Find<Fenlano_Camera>("FenlanoCamera");
        Transform cam = fc.transform, bike = fc.target.transform;
        // The bike at x 10 faces +x at yaw 90, so the point behind it is 6 back along -x and 2 up:
        // (4, 2, 50).
        bike.position = new Vector3(10, 0, 50);
        bike.eulerAngles = new Vector3(0, 90, 0);
        Vector3 behind = new Vector3(4, 2, 50);
        Host.Frames(120);
        Near(behind, cam.position);
        Assert.Equal("No Shake", fc.GetComponent<Animator>().currentState);

        // C reparents the camera to the driver camera; a second press returns it to the follow
        // view.
        Host.Key(KeyCode.C);
        Host.Frame();
        Assert.Equal(fc.driverCam, cam.parent);
        Host.Key(KeyCode.C);
        Host.Frames(60);

        Fenlano_Pan pan = fc.theMP;
        // The pan is driven the way the event system would drive it: begin drag, move the pointer,
        // then one drag event per move.
        pan.OnBeginDrag(null);
        Host.Mouse(true, new Vector3(30, 0, 0));
        pan.OnDrag(null);
        Host.Frame();
        // A finger held still sends no drag events, and the view stays where it is.
        float held = fc.panParent.localEulerAngles.y;
        Host.Frames(10);
        Assert.Equal(held, fc.panParent.localEulerAngles.y, 3);
        Host.Mouse(true, new Vector3(60, 0, 0));
        pan.OnDrag(null);
        Host.Frame();
        pan.OnEndDrag(null);
        // After the release the view keeps turning: 30 frames later it has gone at least a degree
        // further.
        float yaw = fc.panParent.localEulerAngles.y;
        Host.Frames(30);
        Assert.InRange(yaw, 0.1f, fc.panParent.localEulerAngles.y - 1);
        // Any gas brings the pan back to 0 and the camera back behind the bike.
        fc.target.gasInput = 1;
        Host.Frames(30);
        Assert.Equal(0, fc.panParent.localEulerAngles.y);
        Near(behind, cam.position);
    }

    [Fact]
    public void RearCameraLooksBackAlongTheBike()
    {
        StartRace("Impossible");
        // With the bike facing +x, the rear look-at has to point along -x.
        Bike.transform.eulerAngles = new Vector3(0, 90, 0);
        Host.Frame();
        Near(new Vector3(-1, 0, 0), Bike.GetComponentsInChildren<RearLookAt>()[0].transform.forward);
    }

    [Fact]
    public void TouchButtonsRampAndClamp()
    {
        StartRace("Impossible");
        var right = Find<Bike_Device_Controller>("RightControl");
        var left = Find<Bike_Device_Controller>("LeftControl");
        var gas = Find<MobileButton>("Gas");
        var brake = Find<MobileButton>("Brake");
        MonoBehaviour[] buttons = { right, left, gas, brake };
        float[] Inputs() => Round(right.input, left.input, gas.input, brake.input);
        // Pressed buttons ramp up 0.05 a frame at the host's default step, reaching 0.3 after 6
        // frames and clamping at 1; left and brake go negative instead.
        foreach (IPointerDownHandler b in buttons) b.OnPointerDown(null);
        Host.Frames(6);
        Assert.Equal(new[] { 0.3f, -0.3f, 0.3f, -0.3f }, Inputs());
        Host.Frames(60);
        Assert.Equal(new[] { 1f, -1, 1, -1 }, Inputs());
        // On release every input returns to 0 within 20 frames.
        foreach (IPointerUpHandler b in buttons) b.OnPointerUp(null);
        Host.Frames(20);
        Assert.Equal(new[] { 0f, 0, 0, 0 }, Inputs());
    }

    [Fact]
    public void BikeTurnsAndDragsOnlyInTheAir()
    {
        StartRace("Impossible");
        var body = Find<Rigidbody>("Bike_0");
        // On the ground the turn control adds no spin, drag stays at 0.05 and 0.1, and vertical
        // speed stays at 0.
        Find<Bike_Device_Controller>("RightControl").OnPointerDown(null);
        Host.Frames(50, 0.02f);
        Assert.Equal(Vector3.zero, body.angularVelocity);
        Assert.Equal((0.05f, 0.1f, 0f), (body.drag, body.angularDrag, body.velocity.y));

        // Taking every wheel off the ground switches the bike to air handling: the same control
        // now spins the body about x, and the drags rise to 0.2 and 1.
        foreach (WheelCollider w in body.GetComponentsInChildren<WheelCollider>()) w.isGrounded = false;
        Host.Frames(50, 0.02f);
        Assert.InRange(body.angularVelocity.x, 48, 50);
        Assert.InRange(body.velocity.y, -100, -98);
        Assert.Equal((0.2f, 1f), (body.drag, body.angularDrag));
    }
}
