/*
 * Boots the engine with the "Main" scene built in code and an empty "MetaPanel" scene, then drives
 * it one fixed step at a time. Run splits a typed line into words, Do turns them into pointer
 * events, touches, slider values, mouse drags, scrolling, waiting or quitting, and one frame
 * follows every command. Objects are addressed by handles that Shown builds from every transform
 * that Describe reports something for, so show, Find and the argument check in Do all read the
 * same list. RealTime adds a sleep after each frame so the console runs at about real speed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the player and the mouse: boots the game, runs frames and carries out typed commands.
/// </summary>
public static class Host
{
    /// <summary>
    /// When true, each frame sleeps 16 ms, about one Step of real time; otherwise frames run as
    /// fast as they can.
    /// </summary>
    public static bool RealTime;
    /// <summary>
    /// Fixed frame length handed to Engine.Frame, whatever the real time is.
    /// </summary>
    public const float Step = 1f / 60f;

    public static void Boot()
    {
        Engine.RegisterScene("Main", MainScene.Build);
        Engine.RegisterScene("MetaPanel", () => { });
        Engine.Boot(typeof(GameMain).Assembly);
        // One frame right after boot, so the built scene has updated once before any command
        // arrives.
        Frame();
    }

    static void Frame()
    {
        Engine.Frame(Step);
        if (RealTime) Thread.Sleep(16);
    }

    public static void Wait(float seconds)
    {
        // Seconds are rounded to whole frames: Wait(0.5) runs 30 frames, Wait(0.005) runs none.
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            Frame();
    }

    /// <summary>
    /// Runs one command, then a frame so its effect shows; returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        // Only single spaces separate words, and runs of spaces give no empty words, so "click
        // A" is two words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string result;
        try
        {
            result = Do(words);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Too few words (index past the end) or an unparsable number become this message;
            // other exceptions still propagate, and the frame below still runs.
            result = "bad arguments: " + line.Trim();
        }
        Frame();
        return result;
    }

    static string Do(string[] words)
    {
        // Parsed with the invariant culture, so "0.5" reads the same on any machine locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // The handles are checked before dispatch: two for touch, one for the others. With too few
        // words Take yields nothing, so nothing is reported missing and the words[1] access below
        // throws IndexOutOfRangeException, which Run turns into "bad arguments".
        var missing = words[0] is "click" or "enter" or "exit" or "touch" or "slide"
            ? words.Skip(1).Take(words[0] == "touch" ? 2 : 1).FirstOrDefault(h => Find(h) == null) : null;
        if (missing != null) return "no object " + missing;
        switch (words[0])
        {
            case "show":
                // One line per object: handle, world x and y to one decimal, then the description;
                // TrimEnd drops the trailing space when the description is empty.
                return string.Join("\n", Shown().Select(s => $"{s.handle} ({Fixed(s.go.transform.position.x, 1)}, {Fixed(s.go.transform.position.y, 1)}) {Describe(s.go)}".TrimEnd()));
            case "click" or "enter" or "exit":
                // The handler name comes from the command word: "click" gives "OnPointerClick",
                // "enter" "OnPointerEnter", "exit" "OnPointerExit".
                Engine.Send(Find(words[1]), "OnPointer" + char.ToUpper(words[0][0]) + words[0][1..], new PointerEventData(null));
                return "";
            case "touch":
                Engine.Touch(Find(words[1]), Find(words[2]));
                return "";
            case "slide":
                var slider = Find(words[1]).GetComponent<Slider>();
                if (slider == null) return "not a slider: " + words[1];
                slider.value = Number(2);
                return "";
            case "drag":
                Vector3 from = new Vector3(Number(1), Number(2)), to = new Vector3(Number(3), Number(4));
                // Eleven positions at 0%, 10% … 100% of the way with the button held, one frame
                // each.
                for (int i = 0; i <= 10; i++)
                {
                    Engine.SetMouse(from + (to - from) * (i / 10f), true);
                    Frame();
                }
                // The release gets no frame of its own here; the frame in Run follows it.
                Engine.SetMouse(to, false);
                return "";
            case "scroll":
                Engine.SetScroll(Number(1));
                return "";
            case "wait":
                Wait(Number(1));
                return "";
            case "quit":
                Engine.Quit();
                return "bye";
        }
        return "unknown command: " + words[0];
    }

    /// <summary>
    /// When no handle matches, the default tuple's null go is returned, which Do reports as a
    /// missing object.
    /// </summary>
    public static GameObject Find(string handle) => Shown().FirstOrDefault(s => s.handle == handle).go;

    // The shown objects in creation order; a repeated name gets #2, #3 ...
    static List<(string handle, GameObject go)> Shown()
    {
        var list = new List<(string, GameObject)>();
        var seen = new Dictionary<string, int>();
        foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => Describe(t.gameObject) != null))
        {
            // Counts each name: the first "Peg" keeps its name and the second becomes "Peg#2".
            var n = seen[t.name] = seen.GetValueOrDefault(t.name) + 1;
            list.Add((n == 1 ? t.name : t.name + "#" + n, t.gameObject));
        }
        return list;
    }

    static string Fixed(float f, int digits) => f.ToString("F" + digits, CultureInfo.InvariantCulture);

    // What the screen shows of an object: its text, sprite, value, music; null when it shows nothing.
    static string Describe(GameObject go)
    {
        // Scale shows only when x scale differs from 1, e.g. 0.5 gives " scale 0.50".
        var scale = go.transform.localScale.x == 1 ? "" : " scale " + Fixed(go.transform.localScale.x, 2);
        // The first matching component wins, so a text object is described by its text even if it
        // also has a collider; newlines become " | " to keep one object per line.
        if (go.GetComponent<TMP_Text>() is TMP_Text text) return text.text?.Replace("\n", " | ") + scale;
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) return sprite.sprite?.name + scale;
        if (go.GetComponent<Image>() is Image image && image.sprite != null) return image.sprite.name + scale;
        if (go.GetComponent<Slider>() is Slider slider) return "value " + Fixed(slider.value, 2);
        if (go.GetComponent<Camera>() is Camera cam) return "size " + Fixed(cam.orthographicSize, 2);
        if (go.GetComponent<Light2D>() is Light2D light) return "light " + Fixed(light.intensity, 2);
        // Only an AudioManager with exactly two AudioSources is described; index 0 is read as
        // music and 1 as sound, the order AudioManager.Init adds them.
        if (go.GetComponent<AudioManager>() != null && go.GetComponentsInChildren<AudioSource>() is { Length: 2 } audio)
            return $"music {audio[0].clip?.name} {Fixed(audio[0].volume, 2)}, sound {Fixed(audio[1].volume, 2)}";
        // Interactive objects with nothing else to show return the scale text, which may be empty
        // but is not null, so they stay in the list.
        if (go.GetComponent<Collider2D>() != null || go.GetComponent<IPointerClickHandler>() != null
            || go.GetComponent<IPointerEnterHandler>() != null || go.GetComponent<IPointerExitHandler>() != null)
            return scale;
        return null;
    }
}
