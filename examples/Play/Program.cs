using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the part of Unity's player: loads the game's scenes, runs frames of 1/60 s of game time
/// and hands the game a player's input, one command a line; after each it prints the screen.
/// PLAYERPREFS_PATH names the saved-data file and PUSH_PORT the push stand-in's port.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // When PUSH_PORT is unset or is not a number, TryParse leaves port at 0, and that 0 is
        // what PushServer.Start receives.
        int.TryParse(Environment.GetEnvironmentVariable("PUSH_PORT"), out int port);
        PushServer push = PushServer.Start(port);
        // These must be set before Register and LoadFirstScene, because Scenes.Menu copies them
        // into its Google_Push component when the menu is built.
        Scenes.pushUserDataURL = push.userDataURL;
        Scenes.pushFcmURL = push.fcmURL;
        Scenes.Register();
        Host.LoadFirstScene();
        // One frame runs before the first Show, so the first printed screen is the scene after
        // that frame rather than the freshly built one.
        Host.Frame();
        Show();

        string line;
        // Host.quitting is checked before each read, so a command that quits ends the loop without
        // waiting for another line.
        while (!Host.quitting && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped, so "click  Menu  Play" yields three words; a blank line
            // yields none and is skipped without printing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
            {
                Console.WriteLine("bad arguments: " + line);
            }
            if (!Host.quitting) Show();
        }
        if (!Host.quitting) Application.Quit();
        push.Stop();
    }

    static void Run(string[] words)
    {
        // The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // These commands name an object in words[1]; touch and leave also name a zone in words[2].
        bool onObject = new[] { "click", "slide", "press", "release", "move", "touch", "leave", "where", "ground", "gas" }.Contains(words[0]);
        bool onZone = words[0] == "touch" || words[0] == "leave";
        // Lookups happen before the switch so a missing object is reported in one place. A command
        // from this list that has no words[1] throws IndexOutOfRangeException, which Main reports
        // as bad arguments.
        GameObject target = onObject ? Find(words[1]) : null;
        GameObject zone = onZone ? Find(words[2]) : null;
        if (onObject && (target == null || (onZone && zone == null)))
        {
            // The target is checked first, so when both names are missing only words[1] is
            // reported.
            Console.WriteLine("no object " + (target == null ? words[1] : words[2]));
            return;
        }
        switch (words[0])
        {
            case "frames":
                // "frames 120" runs 120 frames of 1/60 s each, two seconds of game time; an
                // optional third word replaces the step.
                Host.Frames(int.Parse(words[1]), words.Length > 2 ? F(2) : 1f / 60f);
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                Host.Frames(2);
                break;
            case "click":
                // Every word after the method name is joined back with single spaces into one
                // argument, so "click Dialogue Show Hello there" passes "Hello there".
                Click(target, words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "slide":
                target.GetComponent<Slider>().value = F(2);
                break;
            case "press":
                // Handlers receive null in place of pointer event data.
                foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(null);
                break;
            case "release":
                foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(null);
                break;
            case "key":
                Host.Key(Enum.Parse<KeyCode>(words[1]));
                Host.Frame();
                break;
            case "swipe":
                // The drag handlers on screen, such as a camera's pan area, are dragged along.
                var dragged = Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<IDragHandler>()).ToList();
                // "swipe 100 400" presses at x 100 at half screen height, moves to x 400, then
                // releases, with one frame after each step.
                Host.Mouse(true, new Vector3(F(1), Screen.height / 2f, 0));
                foreach (IBeginDragHandler h in dragged.OfType<IBeginDragHandler>()) h.OnBeginDrag(null);
                Host.Frame();
                Host.Mouse(true, new Vector3(F(2), Screen.height / 2f, 0));
                foreach (IDragHandler h in dragged) h.OnDrag(null);
                Host.Frame();
                Host.Mouse(false, new Vector3(F(2), Screen.height / 2f, 0));
                foreach (IEndDragHandler h in dragged.OfType<IEndDragHandler>()) h.OnEndDrag(null);
                Host.Frame();
                break;
            case "tilt":
                Host.Tilt(new Vector3(F(1), F(2), F(3)));
                break;
            case "gizmos":
                Host.DrawGizmos();
                break;
            case "closead":
                foreach (adMobManager ads in Host.Objects.SelectMany(g => g.GetComponents<adMobManager>()))
                {
                    // The null-conditional skips any of the three interstitials that does not
                    // exist.
                    foreach (InterstitialAd ad in new[] { ads.interstitialPlay, ads.interstitialLevels, ads.interstitialExit }) ad?.Close();
                }
                break;
            case "touch":
            case "leave":
                Host.Trigger(target, zone, words[0] == "touch");
                break;
            case "move":
                target.transform.position = new Vector3(F(2), F(3), F(4));
                break;
            case "ground":
                // The wheels touch or leave the ground, as the physics would report it.
                foreach (WheelCollider w in target.GetComponentsInChildren<WheelCollider>()) w.isGrounded = bool.Parse(words[2]);
                break;
            case "gas":
                target.GetComponent<RCC_CarControllerV3>().gasInput = F(2);
                break;
            case "where":
                Console.WriteLine(target.name + ": " + (target.activeInHierarchy ? "active" : "inactive") + ", position " + target.transform.position + ", euler angles " + target.transform.eulerAngles);
                Rigidbody body = target.GetComponent<Rigidbody>();
                if (body != null) Console.WriteLine("  body: velocity " + body.velocity + ", angular velocity " + body.angularVelocity + ", drag " + body.drag + " / " + body.angularDrag);
                break;
            case "prefs":
                // Prints the saved-data file as it is on disk, or "{}" when nothing has been saved
                // yet.
                Console.WriteLine(File.Exists(PlayerPrefs.path) ? File.ReadAllText(PlayerPrefs.path) : "{}");
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    // What a button wired to the method does: calls it on the object's component that has it.
    static void Click(GameObject target, string name, string arg)
    {
        // "Menu_Button_Manager.PlayGame" splits into a component and a method. With no dot,
        // LastIndexOf gives -1, so the method is the whole name and any component may match.
        string component = name.Contains('.') ? name.Substring(0, name.LastIndexOf('.')) : null;
        string method = name.Substring(name.LastIndexOf('.') + 1);
        // Methods match by name and by parameter count: none when no argument was typed, one when
        // it was. Only the first such method on each component is taken.
        var found = target.GetComponents<MonoBehaviour>()
            .Where(c => component == null || c.GetType().Name == component)
            .Select(c => new { c, m = c.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1)) })
            .Where(x => x.m != null).ToList();
        // Several managers share one object in the menu, so the same method name on two of them
        // has to be qualified as COMPONENT.METHOD.
        if (found.Count != 1)
        {
            Console.WriteLine(found.Count == 0 ? "no " + name + " on " + target.name : name + " is on more than one component of " + target.name + ": write COMPONENT." + method);
            return;
        }
        // The typed argument is converted to the parameter's type, so "3" becomes an int 3; text
        // that cannot be converted throws FormatException.
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, found[0].m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        try
        {
            found[0].m.Invoke(found[0].c, args);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the game's method is unwrapped and logged, and the
            // command loop goes on.
            Debug.LogException(e.InnerException);
        }
    }

    static GameObject Find(string name)
    {
        // When several objects share a name, an active one wins. OrderBy is stable, so among
        // equals the first in Host.Objects order is chosen. Returns null when no object has the
        // name.
        return Host.Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    // The scene, its open windows (the children of a Canvas) and every visible Text.
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // A window is an active direct child of an object named Canvas that carries no Text
        // itself, so labels placed straight under a Canvas appear only in the text list.
        var windows = Host.Objects.Where(g => g.activeInHierarchy && g.transform.parent != null && g.transform.parent.name == "Canvas" && g.GetComponent<Text>() == null);
        Console.WriteLine("windows: " + string.Join(", ", windows.Select(g => g.name)));
        // A text is printed only when its object is active in the hierarchy and the Text component
        // is enabled.
        foreach (Text t in Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled))
        {
            Console.WriteLine("  " + t.name + ": " + t.text);
        }
    }
}
