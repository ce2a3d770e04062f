/*
 * Checks smaller scene parts: the logo sound, distinct AI bike colours, and how the AI path
 * renumbers and orients its nodes when gizmos are drawn. It also checks the arrow glow cycle and
 * how car selection and the bike switch give control and the camera to one vehicle at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void LogoSoundAiColoursAndPathGizmos()
    {
        StartGame();
        Assert.True(Find<AudioSource>("Logo").isPlaying);
        Open("Racing");
        Assert.NotEqual(Find<AI_Color_Picker>("AI_1").colMat.color, Find<AI_Color_Picker>("AI_2").colMat.color);

        var path = Find<AI_Path>("AI_Path");
        Transform[] nodes = path.nodes.ToArray();
        // Reparenting node 3 moves it last among the path's children; the gizmo pass then rebuilds
        // the nodes in child order and renames them Node_0 to Node_5.
        nodes[3].SetParent(null);
        nodes[3].SetParent(path.transform);
        Host.DrawGizmos();
        Assert.Equal(new[] { 0, 1, 2, 4, 5, 3 }.Select(i => nodes[i]), path.nodes);
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "Node_" + i), path.nodes.Select(n => n.name));
        Vector3 toNext = (path.nodes[1].position - path.nodes[0].position).normalized;
        // Each node is turned to face the next one.
        Assert.True((path.nodes[0].forward - toNext).magnitude < 0.001f);

        // A first node away from the path's own object: a redraw leaves every node where it is.
        nodes[0].position = new Vector3(0, 0, -10);
        Vector3[] placed = nodes.Select(n => n.position).ToArray();
        Host.DrawGizmos();
        Assert.Equal(placed, nodes.Select(n => n.position));
    }

    [Fact]
    public void ArrowGlowMovesOnAndWraps()
    {
        StartRace("Impossible");
        var am = Find<Arrow_Manager>("Arrows");
        int Lit() => Array.FindIndex(am.allArrows, a => a.material == am.glowingMat);
        // With half-second frames the glow moves one arrow per frame and wraps back to the first
        // after the last.
        Host.Frame(0.5f);
        Assert.Equal(0, Lit());
        Host.Frame(0.5f);
        Assert.Equal(1, Lit());
        Host.Frames(4, 0.5f);
        Assert.Equal(0, Lit());
    }

    [Fact]
    public void CarSelectionAndBikeSwitchHandOverControl()
    {
        StartGame();
        Open("Selection");
        var cs = Find<Car_Selection>("Selection");
        Assert.Equal(Color.red, Find<AI_Color_Picker>("Bike_0").colMat.color);
        RCC_CarControllerV3[] cars = cs.allCars;
        // Cycling 0, 1, 2, 0 checks that ChangeCar wraps after the third car, and that at each
        // step only the selected car is controllable, with the camera and active vehicle following
        // it.
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(new[] { i == 0, i == 1, i == 2 }, cars.Select(c => c.canControl));
            Assert.Equal(cars[i].transform, cs.theSF.target);
            Assert.Equal(cars[i], cs.theRCSM.activePlayerVehicle);
            cs.ChangeCar();
        }
        var bs = Find<BikeSwitch>("BikeSwitch");
        // CurrentBikeActive gives control to car 2 alone and points the race camera at it.
        bs.CurrentBikeActive(2);
        Assert.Equal(new[] { false, false, true }, cars.Select(c => c.canControl));
        Assert.Equal(cars[2].gameObject, bs.MyCamera.GetComponent<RCC_Camera>().playerCar);
    }
}
