using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void LogoSoundAiColoursAndPathGizmos()
    {
        StartGame();
        Assert.True(Find<AudioSource>("Logo").isPlaying);
        SceneManager.LoadScene("Racing");
        Host.Frames(2);
        Assert.NotEqual(Find<AI_Color_Picker>("AI_1").colMat.color, Find<AI_Color_Picker>("AI_2").colMat.color);

        var path = Find<AI_Path>("AI_Path");
        Transform[] nodes = path.nodes.ToArray();
        nodes[3].SetParent(null);
        nodes[3].SetParent(path.transform);
        Host.DrawGizmos();
        Assert.Equal(new[] { 0, 1, 2, 4, 5, 3 }.Select(i => nodes[i]), path.nodes);
        Assert.Equal(Enumerable.Range(0, 6).Select(i => "Node_" + i), path.nodes.Select(n => n.name));
        Vector3 toNext = (path.nodes[1].position - path.nodes[0].position).normalized;
        Assert.True((path.nodes[0].forward - toNext).magnitude < 0.001f);
    }

    [Fact]
    public void ArrowGlowMovesOnAndWraps()
    {
        Renderer[] arrows = null;
        var glow = new Material();
        Host.RegisterScene("Arrows", () =>
        {
            var am = new GameObject("Arrows").AddComponent<Arrow_Manager>();
            am.allArrows = arrows = Enumerable.Range(0, 3).Select(i => new GameObject("Arrow_" + i).AddComponent<Renderer>()).ToArray();
            am.glowingMat = glow;
            am.normalMat = new Material();
        });
        Host.LoadFirstScene();
        int Lit() => Array.FindIndex(arrows, a => a.material == glow);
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
        Car_Selection cs = null;
        AI_Color_Picker paint = null;
        Host.RegisterScene("Cars", () =>
        {
            cs = new GameObject("Selection").AddComponent<Car_Selection>();
            cs.allCars = Enumerable.Range(0, 3).Select(i => new GameObject("Car_" + i).AddComponent<RCC_CarControllerV3>()).ToArray();
            cs.theSF = new GameObject("Camera").AddComponent<SmoothFollow>();
            cs.theSF.gameObject.AddComponent<RCC_Camera>();
            cs.theRCSM = new GameObject("RCC").AddComponent<RCC_SceneManager>();
            paint = cs.allCars[0].gameObject.AddComponent<AI_Color_Picker>();
            paint.colMat = new Material();
            paint.mainColor = Color.red;
        });
        Host.LoadFirstScene();
        Host.Frame();
        Assert.Equal(Color.red, paint.colMat.color);
        RCC_CarControllerV3[] cars = cs.allCars;
        foreach (int i in new[] { 0, 1, 2, 0 })
        {
            Assert.Equal(new[] { i == 0, i == 1, i == 2 }, cars.Select(c => c.canControl));
            Assert.Equal(cars[i].transform, cs.theSF.target);
            Assert.Equal(cars[i], cs.theRCSM.activePlayerVehicle);
            cs.ChangeCar();
        }
        var bs = new GameObject("Switch").AddComponent<BikeSwitch>();
        bs.Bikes = cars.Select(c => c.transform).ToArray();
        bs.MyCamera = cs.theSF.transform;
        bs.CurrentBikeActive(2);
        Assert.Equal(new[] { false, false, true }, cars.Select(c => c.canControl));
        Assert.Equal(cars[2].gameObject, bs.MyCamera.GetComponent<RCC_Camera>().playerCar);
    }
}
