// The start of the game: plays Unity's part for the scripts in src/. It registers the scenes, loads one,
// and runs frames at 60 a second while holding the input that each stdin line names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Program
{
    /// <summary>dotnet run --project host -- [scene] [players]; stdin lines are "seconds token...".</summary>
    public static int Main(string[] args)
    {
        // -1 means no player count was given; a second argument that is not a whole number from 1
        // to 4 ends the run with exit code 2.
        int players = -1;
        if (args.Length > 1 && (!int.TryParse(args[1], out players) || players < 1 || players > 4))
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- [scene] [players, 1 to 4]");
            return 2;
        }
        var runner = new Runner();
        // With no arguments the scene is "0", which Start reads as build index 0.
        runner.Start(args.Length > 0 ? args[0] : "0", players);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            // Blank lines and lines whose first non-space character is # are skipped, so Feed
            // always gets a seconds token first.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            runner.Feed(line);
            // Only texts that changed since the previous line are printed.
            foreach (string change in runner.ChangedTexts()) Console.WriteLine(change);
        }
        Engine.Quit();
        return 0;
    }
}

/// <summary>Drives the engine stand-in: scenes, input lines, and what the screen shows.</summary>
public class Runner
{
    readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    public void Start(string scene, int players)
    {
        // Clears engine and static game state before scenes are registered again, so a repeated
        // Start does not carry over objects or data.
        Engine.Reset();
        PlanetData.Reset();
        PlayerData.Reset();
        Scenes.Register();
        MultiplayerManager.DesiredPlayerCount = players > 0 ? players : -1;
        // A numeric argument loads by build index; any other argument loads by scene name.
        Engine.LoadScene(int.TryParse(scene, out int index) ? (object)index : scene);
    }

    /// <summary>Holds the line's tokens for its seconds of frames.</summary>
    public void Feed(string line)
    {
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture keeps "0.5" meaning half a second whatever the machine's locale.
        float seconds = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
        var keys = new List<KeyCode>();
        var axes = new Dictionary<string, float>();
        var pads = new Dictionary<int, Dictionary<string, float>>();
        foreach (string token in parts.Skip(1))
        {
            // Pad tokens look like "pad2:LeftX=-0.5", which sets player two's left stick X to
            // -0.5. A bare name such as "pad1:A" gives 1. Pad numbers outside 1 to 4 fall through
            // to the key lookup.
            if (token.StartsWith("pad") && token.Contains(":") && int.TryParse(token.Substring(3, token.IndexOf(':') - 3), out int pad) && pad >= 1 && pad <= 4)
            {
                string[] kv = token.Substring(token.IndexOf(':') + 1).Split('=');
                if (!PadNames.Contains(kv[0])) { Console.WriteLine("unknown token: " + token); continue; }
                if (!pads.ContainsKey(pad)) pads[pad] = new Dictionary<string, float>();
                pads[pad][kv[0]] = kv.Length > 1 ? float.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
            }
            else if (Enum.TryParse(token, out KeyCode key)) keys.Add(key);
            else if (token == "Pause" || token == "Cancel") axes[token] = 1f;
            else Console.WriteLine("unknown token: " + token);
        }
        Input.Hold(keys, axes);
        foreach (var pad in pads) GamePad.SetState((PlayerIndex)(pad.Key - 1), PadState(pad.Value));
        // A connected pad not named on this line is reset to connected with everything released,
        // so nothing stays held from an earlier line.
        for (int p = 1; p <= 4; p++)
            if (!pads.ContainsKey(p) && GamePad.GetState((PlayerIndex)(p - 1)).IsConnected)
                GamePad.SetState((PlayerIndex)(p - 1), PadState(new Dictionary<string, float>()));
        Run(seconds);
    }

    public void Run(float seconds)
    {
        // Seconds are rounded to whole frames at 60 a second: 0.5 gives 30 frames, 0.005 gives 0.
        int frames = (int)Math.Round(seconds * 60);
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    static readonly string[] PadNames = { "A", "B", "X", "Y", "Back", "Start", "LeftStick", "RightStick", "LeftShoulder",
        "RightShoulder", "DPadUp", "DPadDown", "DPadLeft", "DPadRight", "LeftX", "LeftY", "RightX", "RightY", "LeftTrigger", "RightTrigger" };

    static GamePadState PadState(Dictionary<string, float> v)
    {
        // Any named button counts as pressed, even "A=0".
        Func<string, ButtonState> b = n => v.ContainsKey(n) ? ButtonState.Pressed : ButtonState.Released;
        Func<string, float> f = n => v.TryGetValue(n, out float x) ? x : 0f;
        // The one button argument with no token is always released.
        return new GamePadState(true,
            new GamePadButtons(b("Start"), b("Back"), b("LeftStick"), b("RightStick"), b("LeftShoulder"), b("RightShoulder"), ButtonState.Released, b("A"), b("B"), b("X"), b("Y")),
            new GamePadDPad(b("DPadUp"), b("DPadDown"), b("DPadLeft"), b("DPadRight")),
            new GamePadThumbSticks(new GamePadThumbSticks.StickValue(f("LeftX"), f("LeftY")), new GamePadThumbSticks.StickValue(f("RightX"), f("RightY"))),
            new GamePadTriggers(f("LeftTrigger"), f("RightTrigger")));
    }

    /// <summary>Each active text on screen, as "path: text", and each active slider, as "path: value".</summary>
    public static Dictionary<string, string> Texts()
    {
        var texts = new Dictionary<string, string>();
        foreach (GameObject go in Engine.Objects)
        {
            foreach (Text t in go.GetComponents<Text>())
                if (go.activeInHierarchy && t.enabled) texts[Path(go.transform)] = t.text;
            foreach (Slider s in go.GetComponents<Slider>())
                if (go.activeInHierarchy && s.enabled) texts[Path(go.transform)] = s.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }
        return texts;
    }

    /// <summary>The texts that changed since the last call, and the selected button (highlighted on screen) when it changed.</summary>
    public IEnumerable<string> ChangedTexts()
    {
        var now = Texts();
        EventSystem events = UnityEngine.Object.FindObjectOfType<EventSystem>();
        if (events != null && events.currentSelectedGameObject) now["[selected]"] = Path(events.currentSelectedGameObject.transform);
        // Keys that vanished are not reported. Because shown is replaced, a text that returns with
        // its old value is reported again.
        foreach (var pair in now)
            if (!shown.TryGetValue(pair.Key, out string old) || old != pair.Value) yield return pair.Key + ": " + pair.Value;
        shown.Clear();
        foreach (var pair in now) shown[pair.Key] = pair.Value;
    }

    /// <summary>The object's path; among siblings of one name, each after the first gets its index, as "Name[1]".</summary>
    public static string Path(Transform t)
    {
        string name = t.gameObject.name;
        if (t.parent != null)
        {
            int index = 0;
            // Counts earlier siblings that share the name, so three "Item" children become "Item",
            // "Item[1]" and "Item[2]".
            for (int i = 0; i < t.parent.childCount && t.parent.GetChild(i) != t; i++)
                if (t.parent.GetChild(i).gameObject.name == name) index++;
            if (index > 0) name += "[" + index + "]";
        }
        return t.parent == null ? name : Path(t.parent) + "/" + name;
    }
}
