// The host's part: the player's typed commands, turned into the input, button presses and animation
// events the engine would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Most commands turn into engine calls followed by simulated frames, so the scripts react before
/// the next command is read; Execute splits a typed line into words and passes them to the other
/// methods.
/// </summary>
public static class Commands
{
    /// <summary>
    /// One frame of game time at 60 frames a second; Wait converts seconds with it and Frames hands
    /// it to every engine step.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Frames(int count)
    {
        // Stops early once the engine reports a quit request, so a long wait ends together with
        // the game.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step(FrameTime);
    }

    /// <summary>
    /// Rounds up to whole frames: 0.5 s runs 30 frames and 0.01 s still runs one, while zero or
    /// negative seconds run none.
    /// </summary>
    public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / FrameTime));

    /// <summary>A touch that begins on the left or right half of the screen, low enough to count.</summary>
    public static void Tap(bool left)
    {
        // x lies at a quarter of the width for left and three quarters for right, and y at a
        // quarter of the height, so a left tap on a 1080x1920 screen lands at (270, 480); only the
        // Began phase is sent.
        Engine.SetTouches(new Touch { position = new Vector2(Screen.width * (left ? 0.25f : 0.75f), Screen.height * 0.25f), phase = TouchPhase.Began });
        Frames(1);
    }

    public static void Back()
    {
        // The back action reaches the scripts as a release of the Escape key.
        Engine.ReleaseKey(KeyCode.Escape);
        Frames(1);
    }

    /// <summary>
    /// A button or an animation event: calls the method on the first component of the object that has
    /// it (SetActive on the object itself), then runs a frame.
    /// </summary>
    public static void Press(string objectName, string method, string argument = null)
    {
        // The object is looked up before anything runs, so a wrong name throws and no frame
        // passes.
        GameObject go = Engine.FindAny(objectName) ?? throw new ArgumentException("no object named " + objectName);
        if (method == "SetActive")
        {
            // With no argument the object is switched on; text other than true or false makes
            // bool.Parse throw a FormatException.
            Engine.Run(() => go.SetActive(argument == null || bool.Parse(argument)));
        }
        else
        {
            // The argument count picks the overload: no argument looks for a method with no
            // parameters, and one argument looks for a method with exactly one.
            int count = argument == null ? 0 : 1;
            // Components are searched in their order on the object and the first match wins;
            // reflection with these flags returns public and non-public instance methods, but not
            // private methods declared on a base class.
            var found = go.GetComponents<Component>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == method && m.GetParameters().Length == count).Select(m => (c, m))).FirstOrDefault();
            if (found.m == null) throw new ArgumentException(objectName + " has no method " + method);
            // The argument is converted before the call is queued, so a value that does not
            // convert throws here and nothing is invoked.
            object[] args = count == 0 ? new object[0] : new[] { Convert(argument, found.m.GetParameters()[0].ParameterType) };
            Engine.Run(() =>
            {
                // An exception thrown by the game method is unwrapped and logged instead of
                // escaping, so the command still runs its frame.
                try { found.m.Invoke(found.c, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            });
        }
        Frames(1);
    }

    /// <summary>
    /// Enum parameters take a member name; other types go through ChangeType with the invariant
    /// culture, so "1.5" reads as 1.5 whatever the machine's locale.
    /// </summary>
    static object Convert(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    public static void Type(string objectName, string text)
    {
        // The first InputField on the object or on any child, inactive ones included, receives the
        // whole text.
        GameObject go = Engine.FindAny(objectName) ?? throw new ArgumentException("no object named " + objectName);
        (go.GetComponentInChildren<InputField>(true) ?? throw new ArgumentException(objectName + " has no input field")).text = text;
        Frames(1);
    }

    public static void Answer(bool yes)
    {
        // Checked outside Engine.Run, so the error reaches the caller as an exception.
        if (MobileNativeDialog.Current == null) throw new InvalidOperationException("no dialog is open");
        Engine.Run(() => MobileNativeDialog.Current.Answer(yes));
        Frames(1);
    }

    /// <summary>A push message; each key=value after the body is its data, but from=, which names its sender.</summary>
    public static void Push(string title, string body, IEnumerable<string> pairs)
    {
        // From stays "host" unless a from= pair replaces it.
        var message = new FirebaseMessage { Notification = new FirebaseNotification { Title = title, Body = body }, From = "host" };
        foreach (string pair in pairs)
        {
            int equals = pair.IndexOf('=');
            // An index below 1 rejects both a pair with no '=' (index -1) and one with an empty
            // key such as "=x" (index 0).
            if (equals < 1) throw new ArgumentException("not key=value: " + pair);
            // Only the first '=' splits, so "a=b=c" stores key a with value "b=c"; a repeated key
            // keeps its last value.
            if (pair.StartsWith("from=")) message.From = pair.Substring(equals + 1);
            else message.Data[pair.Substring(0, equals)] = pair.Substring(equals + 1);
        }
        // Push runs no frame of its own.
        Engine.Run(() => FirebaseMessaging.Deliver(message));
    }

    /// <summary>
    /// The texts on screen, the run's distance, coins and state, the playing sounds, the mixer, the
    /// triggers set on active animators since the last show and the fill of active filled images.
    /// </summary>
    public static string Show()
    {
        var lines = new List<string> { "scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name };
        // Distance is cast to int, so 12.9 m prints as 12.
        if (GameController.instance != null)
            lines.Add($"run: {GameController.instance.gameState}, distance {(int)GameController.instance.distance} m, coins {GameController.instance.coins}, diamonds {GameController.instance.diamonds}");
        if (MobileNativeDialog.Current != null) lines.Add("dialog: " + MobileNativeDialog.Current.Title + " - " + MobileNativeDialog.Current.Message);
        AudioMixer mixer = SoundManager.instance?.masterAudioMixer;
        // Each exposed volume named in GroupVolumes is read back; a parameter the mixer has no
        // value for prints as unset.
        if (mixer != null)
            lines.Add("mixer: " + string.Join(", ", Scenes.GroupVolumes.Values.Select(v => mixer.GetFloat(v, out float db) ? $"{v} {db:0.0} dB" : v + " unset"))
                + ", snapshot " + (mixer.activeSnapshot?.name ?? "none"));
        foreach (GameObject go in Engine.All.Where(o => o.activeInHierarchy))
        {
            // Texts on an object carrying a BaseMeshEffect, whose mesh has exactly four vertices,
            // also print the colour of each corner.
            foreach (Text text in go.GetComponents<Text>().Where(t => t.text != ""))
                lines.Add("  " + go.name + ": " + text.text + (go.GetComponent<BaseMeshEffect>() != null && text.mesh.Count == 4
                    ? $" [corners {text.mesh[0].color} {text.mesh[1].color} {text.mesh[2].color} {text.mesh[3].color}]" : ""));
            foreach (AudioSource source in go.GetComponents<AudioSource>().Where(s => s.isPlaying))
            {
                AudioMixerGroup group = source.outputAudioMixerGroup;
                // A source counts as muted when its group's exposed volume reads -80 dB or lower;
                // the group's name has to be a key of GroupVolumes.
                bool muted = group != null && group.audioMixer.GetFloat(Scenes.GroupVolumes[group.name], out float db) && db <= -80;
                lines.Add($"  {go.name}: playing {source.clip.name}, volume {source.volume:0.00}" + (muted ? ", muted" : ""));
            }
            foreach (Animator animator in go.GetComponents<Animator>().Where(a => a.triggers.Count > 0))
                lines.Add("  " + go.name + ": triggers " + string.Join(", ", animator.triggers));
            foreach (Image image in go.GetComponents<Image>().Where(i => i.type == Image.Type.Filled))
                lines.Add($"  {go.name}: fill {image.fillAmount:0.00}");
            // The laser bar is not a filled image, so its fill comes from HUD.laserBarSize instead
            // of the loop above.
            if (HUD.instance != null && go == HUD.instance.laserBar.gameObject)
                lines.Add($"  {go.name}: fill {HUD.instance.laserBarSize:0.00}");
        }
        // Triggers are cleared on every animator, inactive ones too, so the next Show lists only
        // triggers set after this one.
        foreach (GameObject go in Engine.All)
            foreach (Animator animator in go.GetComponents<Animator>()) animator.triggers.Clear();
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>Runs one typed command; false when the game should end.</summary>
    public static bool Execute(string line)
    {
        // Quoted text becomes one word without its quotes, and the rest splits on whitespace: push
        // "Hi there" body k=v gives push, Hi there, body and k=v.
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        // A blank line does nothing and keeps the game running.
        if (words.Length == 0) return true;
        switch (words[0])
        {
            // Any word other than left taps the right side; a command with too few words throws
            // IndexOutOfRangeException.
            case "tap": Tap(words[1] == "left"); break;
            case "back": Back(); break;
            case "press": Press(words[1], words[2], words.Length > 3 ? words[3] : null); break;
            // Words after the object name are rejoined with single spaces, so runs of spaces in
            // unquoted text collapse to one.
            case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
            // Any word other than yes answers no.
            case "answer": Answer(words[1] == "yes"); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "push": Push(words[1], words[2], words.Skip(3)); break;
            case "token": Engine.Run(() => FirebaseMessaging.DeliverToken(words[1])); break;
            case "show": Console.WriteLine(Show()); break;
            case "quit": return false;
            // Unknown words, help included, print the command list.
            default: Console.WriteLine("commands: tap left|right, back, press <object> <method> [argument], type <object> <text>, answer yes|no, wait <seconds>, push <title> <body> [key=value ...], token <token>, show, quit"); break;
        }
        // A quit requested by the game itself also ends the loop, not only the quit command.
        return !Engine.QuitRequested;
    }
}
