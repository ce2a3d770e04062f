/*
 * Checks push registration against a local test server, and the tuned settings read from a
 * segments file. Register points the menu at the server before StartGame, then polls frames with
 * short sleeps so the server has time to answer, until the status text shows the expected result.
 * The LiveTune test swaps the segments path, and its finally block restores the path and quality
 * level and deletes the temp file.
 */
using System.IO;
using System.Threading;
using Unity.LiveTune;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    // The menu's push registration against the server, run until its status starts with final.
    static Google_Push Register(PushServer server, string final)
    {
        Scenes.pushUserDataURL = server.userDataURL;
        Scenes.pushFcmURL = server.fcmURL;
        StartGame();
        Scenes.pushUserDataURL = Scenes.pushFcmURL = "";
        var push = Find<Google_Push>("Push");
        // Stops after 1000 tries of 10 ms sleeps, roughly ten seconds, and returns the component
        // whatever its text then says.
        for (int i = 0; i < 1000 && !push.notificationContentText.text.StartsWith(final); i++)
        {
            Thread.Sleep(10);
            Host.Frame();
        }
        return push;
    }

    [Fact]
    public void PushRegistersInTwoStages()
    {
        PushServer server = PushServer.Start(0);
        Google_Push push = Register(server, "All");
        server.Stop();
        Assert.Equal("All Processes completed successfuly!", push.notificationContentText.text);
        // Once both stages finish, the ids 1 and 1 from the server are stored.
        Assert.Equal(("1", "1"), (push.userID, push.gameID));
    }

    [Fact]
    public void PushStopsOnServerErrorOrNoServer()
    {
        PushServer server = PushServer.Start(0);
        string id = Application.identifier;
        // An empty identifier makes the server answer with an error, and no user id is stored.
        Application.identifier = "";
        Google_Push push = Register(server, "Some");
        Application.identifier = id;
        server.Stop();
        Assert.Equal("Some problem from server side!", push.notificationContentText.text);
        Assert.Equal("", push.userID);

        Host.Reset();
        // With the server stopped, registration reports that loading failed, followed by a reason
        // after the colon.
        push = Register(server, "Loading");
        Assert.Matches("^Loading of plugin failed: .+", push.notificationContentText.text);
    }

    [Fact]
    public void LiveTuneSnapshotsAndTunedSettings()
    {
        string path = LiveTune.segmentsPath, file = Path.GetTempFileName();
        try
        {
            // A path with no file behind it gives baseline quality 0 and an emission rate of 10.
            LiveTune.segmentsPath = file + ".none";
            StartGame();
            Host.Frame();
            Assert.Equal("Quality 0 (baseline)", Find<Text>("Quality").text);
            Assert.Equal(10, Find<ParticleSystem>("LiveTuneFX").emission.rateOverTime.constant);

            LiveTune.segmentsPath = file;
            // A single LowEnd segment setting quality level 2 and particle rate 25 is applied on
            // the next start.
            File.WriteAllText(file, JsonUtility.ToJson(new SegmentConfig("2", false, "{\"qualityLevel\":2,\"particlesRate\":25}", "h", "LowEnd")));
            Host.Reset();
            StartGame();
            Host.Frame();
            Assert.Equal("Quality 2 (LowEnd)", Find<Text>("Quality").text);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(25, Find<ParticleSystem>("LiveTuneFX").emission.rateOverTime.constant);

            // The race's snapshot goes on when the menu is back: its duplicate manager leaves it.
            Open("Impossible");
            Open("Menu");
            Assert.Contains(Host.Objects, g => g.name == "LiveTune_Snapshot");
        }
        finally
        {
            LiveTune.segmentsPath = path;
            File.Delete(file);
            QualitySettings.SetQualityLevel(0);
        }
    }
}
