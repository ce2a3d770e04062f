/*
 * Fires the triggers of a race level's obstacles, nitro pickup and checkpoint zones against the
 * player's bike through Enter, then reads rigidbodies, positions and visibility. The obstacle and
 * nitro tests disturb things, then call Retry or NextLevel and check that each object returns to
 * its starting place and state. The last test uses the R key, handled in a frame update, to check
 * where the bike or a separate car respawns after passing different zones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The obstacles, nitro pickups and checkpoint zones on a race level.
public class ObstacleTests : RaceTest
{
    static Rigidbody Body(string name) { return Find<Rigidbody>(name); }

    [Fact]
    public void ObstaclesFallOnThePlayerAndAreBackOnRetry()
    {
        StartRace("Impossible");
        // The bike is given speed before the triggers fire; the window's glass is checked
        // afterwards for a z velocity of 36.
        Bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        foreach (string t in new[] { "FallingStoneTrigger", "RollingStoneTrigger", "VolcanoTrigger", "WindowTrigger" }) Enter(t);
        Assert.False(Body("FallingStone").isKinematic);
        Assert.Equal(100, Find<ParticleSystem>("RockSmoke").particleCount);
        Assert.False(Body("RollingStone").isKinematic);
        Assert.True(Shown("VolcanoRock"));
        Assert.False(Body("Glass_2").isKinematic);
        Assert.Equal(36, Body("Glass_2").velocity.z, 3);

        // Where the engine's physics would have thrown them.
        foreach (string s in new[] { "FallingStone", "RollingStone", "VolcanoRock", "Glass_2" }) Find(s).transform.position += new Vector3(3, -10, 4);
        // Tipping the rolling stone onto its side checks that Retry resets rotation as well as
        // position.
        Find("RollingStone").transform.eulerAngles = new Vector3(0, 0, 90);
        BM.Retry();
        Assert.True(Body("FallingStone").isKinematic);
        Assert.Equal("(0.00, 15.00, 55.00)", At(Find("FallingStone")));
        Assert.True(Body("RollingStone").isKinematic);
        Assert.Equal("(8.00, 4.00, 160.00)", At(Find("RollingStone")));
        Assert.Equal(0, Find("RollingStone").transform.eulerAngles.z, 3);
        Assert.False(Shown("VolcanoRock"));
        Assert.Equal("(0.00, 10.00, 270.00)", At(Find("VolcanoRock")));
        Assert.True(Body("Glass_2").isKinematic);
        Assert.Equal("(0.00, 1.00, 302.00)", At(Find("Glass_2")));
    }

    [Fact]
    public void LandSlideDropsItsStonesOfRandomSize()
    {
        StartRace("Impossible");
        Host.Frames(290);
        // By frame 290 four stones have dropped, each with a random y scale between 0.5 and 2; the
        // first sits at (10, 20, 180).
        GameObject[] stones = Host.Objects.Where(g => g.name == "Stone(Clone)").ToArray();
        Assert.Equal(4, stones.Length);
        Assert.All(stones, s => Assert.InRange(s.transform.localScale.y, 0.5f, 2f));
        Assert.Equal("(10.00, 20.00, 180.00)", At(stones[0]));

        var seen = new System.Collections.Generic.HashSet<GameObject>(stones);
        // The step clause advances a frame after each body, so the first pass adds stones already
        // present; the set counts each stone once, giving five over the slide, and all are gone by
        // the end.
        for (int i = 0; i < 600; i++, Host.Frame()) seen.UnionWith(Host.Objects.Where(g => g.name == "Stone(Clone)"));
        Assert.Equal(5, seen.Count);
        Assert.DoesNotContain(Host.Objects, g => g.name == "Stone(Clone)");
    }

    [Fact]
    public void LogPushesTheBikeAndCrashesTheRider()
    {
        StartRace("Impossible");
        Enter("Log");
        Vector3 v = Bike.GetComponent<Rigidbody>().velocity;
        // The push is immediate and large in z and y, but the rider's crashed flag turns on only
        // 13 frames later.
        Assert.True(v.z > 10000 && v.y > 10000);
        Assert.False(Find<BikeAnimation>("Rider").crashed);
        Host.Frames(13);
        Assert.True(Find<BikeAnimation>("Rider").crashed);

        // The reversed log animation flips the push; zeroing the velocity first means the negative
        // z comes only from the new push.
        Find<Animator>("Log").Play("Logs_R");
        Host.Frame();
        Bike.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Enter("Log");
        Assert.True(Bike.GetComponent<Rigidbody>().velocity.z < -10000);
    }

    [Fact]
    public void MoverCarriesTheBikeUntilItLeaves()
    {
        StartRace("Impossible");
        Enter("Mover");
        Find("Mover").transform.position += new Vector3(5, 0, 0);
        // While inside, the bike moves with the mover; after it leaves, a further move of the
        // mover leaves the bike at (5, 0, 0).
        Assert.Equal("(5.00, 0.00, 0.00)", At(Bike));
        Enter("Mover", false);
        Find("Mover").transform.position += new Vector3(5, 0, 0);
        Assert.Equal("(5.00, 0.00, 0.00)", At(Bike));

        // The window still finds the bike's controller afterwards.
        BM.Retry();
        Bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Enter("WindowTrigger");
        Assert.Equal(36, Body("Glass_3").velocity.z, 3);
    }

    [Fact]
    public void NitroIsTakenAndBackOnRetryAndNextLevel()
    {
        StartRace("Impossible");
        Enter("Nitro");
        // Taking the pickup turns nitro on and hides the pickup; Retry and NextLevel each show it
        // again.
        Assert.True(Bike.GetComponent<RCC_CarControllerV3>().useNOS);
        Assert.False(Shown("Nitro"));
        BM.Retry();
        Assert.True(Shown("Nitro"));

        Enter("Nitro");
        BM.NextLevel();
        // Two frames let the next level become active before the checks.
        Host.Frames(2);
        Assert.True(Shown("Level_2"));
        Assert.True(Shown("Nitro"));
    }

    /// <summary>
    /// Host.Key only sets the key; the reset happens in the next frame's update.
    /// </summary>
    static void PressR()
    {
        Host.Key(KeyCode.R);
        Host.Frame();
    }

    [Fact]
    public void CheckpointZonesAndTheResetKey()
    {
        StartRace("Impossible");
        Bike.transform.eulerAngles = new Vector3(0, 30, 180);
        // With no checkpoint reached yet, an upside-down bike is put back upright at (0, 2, 0).
        PressR();
        Assert.Equal("(0.00, 2.00, 0.00)", At(Bike));
        Assert.Equal(0, Bike.transform.eulerAngles.z, 3);

        Find("Checkpoint").transform.eulerAngles = new Vector3(20, 90, 0);
        Enter("Checkpoint");
        Bike.transform.position = new Vector3(7, 3, 260);
        Bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
        PressR();
        // After the checkpoint, R moves the bike to (0, 0, 200) with the checkpoint's yaw of 90
        // but not its 20-degree pitch, and clears the velocity.
        Assert.Equal("(0.00, 0.00, 200.00)", At(Bike));
        Assert.Equal("(0.00, 90.00, 0.00)", Bike.transform.eulerAngles.ToString());
        Assert.Equal(Vector3.zero, Bike.GetComponent<Rigidbody>().velocity);

        // A car whose trigger collider is a child of its body, past a race end, then a race start.
        GameObject car = new GameObject("Car"), body = new GameObject("Body");
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        body.transform.SetParent(car.transform, false);
        body.AddComponent<Collider>();
        // The collider and resetter sit on the child while the Rigidbody and controller sit on the
        // parent, so seperateCollider is set.
        body.AddComponent<Checkpoint_Resetter>().seperateCollider = true;
        Checkpoint zone = new GameObject("Zone").AddComponent<Checkpoint>();
        zone.use = Checkpoint.uses.RaceEnd;
        Host.Trigger(body, zone.gameObject);
        car.transform.position = new Vector3(60, 0, 60);
        PressR();
        // After a RaceEnd zone, R only lifts the car by 2 where it stands; after a RaceStart zone,
        // it sends the car to that zone at the origin.
        Assert.Equal("(60.00, 2.00, 60.00)", At(car));
        zone.use = Checkpoint.uses.RaceStart;
        Host.Trigger(body, zone.gameObject);
        car.transform.position = new Vector3(60, 0, 60);
        PressR();
        Assert.Equal("(0.00, 0.00, 0.00)", At(car));
    }
}
