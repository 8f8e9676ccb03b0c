// The host's part: the player's typed commands, turned into the input, button presses and animation
// events the engine would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public const float FrameTime = 1f / 60f;

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step(FrameTime);
    }

    public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / FrameTime));

    /// <summary>A touch that begins on the left or right half of the screen, low enough to count.</summary>
    public static void Tap(bool left)
    {
        Engine.SetTouches(new Touch { position = new Vector2(Screen.width * (left ? 0.25f : 0.75f), Screen.height * 0.25f), phase = TouchPhase.Began });
        Frames(1);
    }

    public static void Back()
    {
        Engine.ReleaseKey(KeyCode.Escape);
        Frames(1);
    }

    /// <summary>
    /// A button or an animation event: calls the method on the first component of the object that has
    /// it (SetActive on the object itself), then runs a frame.
    /// </summary>
    public static void Press(string objectName, string method, string argument = null)
    {
        GameObject go = Engine.FindAny(objectName) ?? throw new ArgumentException("no object named " + objectName);
        if (method == "SetActive")
        {
            Engine.Run(() => go.SetActive(argument == null || bool.Parse(argument)));
        }
        else
        {
            int count = argument == null ? 0 : 1;
            var found = go.GetComponents<Component>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == method && m.GetParameters().Length == count).Select(m => (c, m))).FirstOrDefault();
            if (found.m == null) throw new ArgumentException(objectName + " has no method " + method);
            object[] args = count == 0 ? new object[0] : new[] { Convert(argument, found.m.GetParameters()[0].ParameterType) };
            Engine.Run(() =>
            {
                try { found.m.Invoke(found.c, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            });
        }
        Frames(1);
    }

    static object Convert(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    public static void Type(string objectName, string text)
    {
        Engine.FindAny(objectName).GetComponentInChildren<InputField>(true).text = text;
        Frames(1);
    }

    public static void Answer(bool yes)
    {
        if (MobileNativeDialog.Current == null) throw new InvalidOperationException("no dialog is open");
        Engine.Run(() => MobileNativeDialog.Current.Answer(yes));
        Frames(1);
    }

    /// <summary>The texts on screen, and the run's distance, coins and state.</summary>
    public static string Show()
    {
        var lines = new List<string> { "scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name };
        if (GameController.instance != null)
            lines.Add($"run: {GameController.instance.gameState}, distance {(int)GameController.instance.distance} m, coins {GameController.instance.coins}, diamonds {GameController.instance.diamonds}");
        if (MobileNativeDialog.Current != null) lines.Add("dialog: " + MobileNativeDialog.Current.Title + " - " + MobileNativeDialog.Current.Message);
        foreach (GameObject go in Engine.All.Where(o => o.activeInHierarchy))
            foreach (Text text in go.GetComponents<Text>().Where(t => t.text != ""))
                lines.Add("  " + go.name + ": " + text.text + (go.GetComponent<BaseMeshEffect>() != null && text.mesh.Count == 4
                    ? $" [corners {text.mesh[0].color} {text.mesh[1].color} {text.mesh[2].color} {text.mesh[3].color}]" : ""));
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Runs one typed command; false when the game should end.</summary>
    public static bool Execute(string line)
    {
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "tap": Tap(words[1] == "left"); break;
            case "back": Back(); break;
            case "press": Press(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
            case "answer": Answer(words[1] == "yes"); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "push": Engine.Run(() => Firebase.Messaging.FirebaseMessaging.Deliver(new Firebase.Messaging.FirebaseMessage { Notification = new Firebase.Messaging.FirebaseNotification { Title = words[1], Body = words[2] }, From = "host" })); break;
            case "token": Engine.Run(() => Firebase.Messaging.FirebaseMessaging.DeliverToken(words[1])); break;
            case "show": Console.WriteLine(Show()); break;
            case "quit": return false;
            default: Console.WriteLine("commands: tap left|right, back, press <object> <method> [argument], type <object> <text>, answer yes|no, wait <seconds>, push <title> <body>, token <token>, show, quit"); break;
        }
        return !Engine.QuitRequested;
    }
}
