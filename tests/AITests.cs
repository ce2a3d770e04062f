using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AITests : GameTest
{
    // The AI bike put on each node in turn, a frame apiece, as the engine's physics would drive it.
    static void Drive(AI_Movement ai, int from, int to)
    {
        for (int i = from; i <= to; i++)
        {
            ai.transform.position = ai.myPath.nodes[i].position + Vector3.up;
            Host.Frame();
        }
    }

    [Theory, InlineData(false), InlineData(true)]
    public void RacingIsLostToAnAIAtTheEndFirstAndWonAtTheFinishFirst(bool playerFirst)
    {
        StartRace("Racing");
        Race_Manager rm = Find<Race_Manager>("Manager");
        AI_Movement ai = Find<AI_Movement>("AI_2");
        Text place = Find<Text>("Place");
        Assert.Equal("1/3", place.text);

        Drive(ai, 0, 3);
        Assert.Equal("2/3", place.text);
        if (playerFirst)
        {
            Host.Trigger(Find<Bike_Manager>("Manager").currentBike, Find("Finish"));
        }
        else
        {
            Drive(ai, 4, 5);
        }
        Host.Frames(200);

        Assert.Equal(!playerFirst, ai.completedRace);
        Assert.Equal(playerFirst, rm.finishScreen.activeSelf);
        Assert.Equal(!playerFirst, rm.failScreen.activeSelf && rm.levelfailedtitle.activeSelf);
        Assert.Equal(playerFirst ? 1 : 0, PlayerPrefs.GetInt("LE_Ra"));
    }

    [Fact]
    public void AIFollowsNodesSlowsDownAndResets()
    {
        StartRace("Racing");
        AI_Movement ai = Find<AI_Movement>("AI_1");
        RCC_CarControllerV3 car = ai.GetComponent<RCC_CarControllerV3>();
        var nodes = ai.myPath.nodes;

        // Skill 1 follows a node from 5 away; its top speed is 170 * 0.8.
        ai.transform.position = nodes[1].position + new Vector3(0, 0, -6);
        Host.Frame();
        Assert.Equal(1, ai.currentIndex);
        ai.transform.position = nodes[1].position + new Vector3(0, 0, -4);
        Host.Frame();
        Assert.Equal(2, ai.currentIndex);
        Assert.Equal(136f, car.maxspeed, 2);
        Assert.Equal(1f, car.gasInput);

        // Node 3 halves the top speed for its breakTime of 0.5 s.
        Drive(ai, 2, 3);
        Assert.Equal(68f, car.maxspeed, 2);
        Host.Frames(40);
        Assert.Equal(136f, car.maxspeed, 2);

        // Fallen far below its target, it is put back above the node it passed.
        ai.transform.position = nodes[4].position - Vector3.up * 20;
        Host.Frame();
        Assert.Equal(nodes[3].position + Vector3.up, ai.transform.position);
        Assert.Equal(4, ai.currentIndex);

        // Stuck there for its wait time of 8 s, it is reset again one node on.
        Host.Frames(480);
        Assert.Equal(5, ai.currentIndex);
        Assert.Equal(nodes[4].position + Vector3.up, ai.transform.position);

        // Stuck at the last node, its resets stay on that node.
        Host.Frames(960);
        Assert.True(ai.gameObject.activeSelf);
        Assert.Equal(5, ai.currentIndex);

        // A retry during a slow-down gives back the full top speed.
        Find<Bike_Manager>("Manager").Retry();
        Drive(ai, 0, 3);
        Assert.Equal(68f, car.maxspeed, 2);
        Find<Bike_Manager>("Manager").Retry();
        Host.Frame();
        Assert.Equal(136f, car.maxspeed, 2);
    }
}
