using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Veltalin.InputSystem;
using Veltalin.InputSystem.UIDebugRepresentation;
using Veltalin.InputSystem.UIRepresentation;

/// <summary>
/// Plays Unity's part for the game's scripts: loads the scene, optionally downloads an ad into
/// the cache, then runs one frame a line of standard input and prints what the scripts compute.
/// </summary>
public static class Program
{
    private const float FrameTime = 1f / 60f;
    private const float RotationSpeed = 1f;

    public static int Main(string[] args)
    {
        Screen.SetResolution(1920, 1080, true);
        Host.Create<EventSystem>();
        InputManager manager = Host.Create<InputManager>();

        Image background = Host.Create<Image>();
        Image stickImage = Host.Create<Image>();
        UIJoystickReference leftDisplay = Host.Create<UIJoystickReference>(("background", background), ("stick", stickImage));
        FollowableJoystick left = Host.Create<FollowableJoystick>(("screenLimitations", new Rect(0f, 0f, 0.5f, 1f)), ("uiReference", leftDisplay));
        InputDampening dampening = Host.Create<InputDampening>(("joystick", left));

        Text horizontalText = Host.Create<Text>();
        Text verticalText = Host.Create<Text>();
        UIDebugJoystickRef rightDisplay = Host.Create<UIDebugJoystickRef>(("horiText", horizontalText), ("vertiText", verticalText));
        Host.Create<FollowableJoystick>(("screenLimitations", new Rect(0.5f, 0f, 0.5f, 1f)), ("uiReference", rightDisplay));

        if (args.Length > 0)
        {
            manager.StartCoroutine(AdDownloader.StartDownload(args[0], (string error, string fileUrl, string filePath) =>
                Console.WriteLine(error != null ? "download failed: " + error : "downloaded to " + filePath)));
            AdDownloader.PruneCachedFiles(manager, (string error) => Console.WriteLine("prune finished"));
        }

        string line;
        int lineNumber = 0;
        while ((line = Console.ReadLine()) != null)
        {
            lineNumber++;
            Touch[] touches;
            if (!TryReadFrame(line.Trim(), out touches))
            {
                Console.Error.WriteLine("line " + lineNumber + " skipped: " + line);
                continue;
            }

            Host.Step(FrameTime, touches);
            Vector3 move = dampening.GetMovingVector(RotationSpeed);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "frame {0}: left h={1:0.###} v={2:0.###} velocity={3:0.###} following={4} move=({5:0.###}, {6:0.###}) stick=({7:0.#}, {8:0.#}) alpha={9:0.###} shown={10} | right x={11} y={12}",
                lineNumber, left.Horizontal, left.Vertical, left.Velocity, left.IsFollowing, move.x, move.z,
                stickImage.transform.localPosition.x, stickImage.transform.localPosition.y, stickImage.color.a, stickImage.enabled,
                horizontalText.text, verticalText.text));
        }
        return 0;
    }

    /// <summary>
    /// A line is lock, unlock, reset, or touches split by ';', each "phase x y [fingerId]".
    /// </summary>
    private static bool TryReadFrame(string _line, out Touch[] _touches)
    {
        List<Touch> touches = new List<Touch>();
        _touches = touches.ToArray();
        switch (_line)
        {
            case "lock": InputManager.Instance.EnableJoysticks(false); return true;
            case "unlock": InputManager.Instance.EnableJoysticks(true); return true;
            case "reset": InputManager.Instance.ResetJoysticks(); return true;
            case "": return true;
        }

        foreach (string part in _line.Split(';'))
        {
            string[] words = part.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Touch touch = new Touch();
            touch.fingerId = touches.Count;
            if (words.Length < 3 || words.Length > 4
                || !char.IsLetter(words[0][0]) || !Enum.TryParse(words[0], true, out touch.phase)
                || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out touch.position.x)
                || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out touch.position.y)
                || (words.Length == 4 && !int.TryParse(words[3], out touch.fingerId)))
            {
                return false;
            }
            touches.Add(touch);
        }
        _touches = touches.ToArray();
        return true;
    }
}
