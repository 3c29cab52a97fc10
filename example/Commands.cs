/*
 * Turns text commands, one at a time, into engine actions and reports what is on screen. Start
 * registers the scene builders, loads Menu and runs one frame, so it must be called before Run has
 * a scene to act on. Run then does one of four things: it clicks a live object by name through
 * SendMessage, queues a touch, advances frames through PlayerLoop, or lists what is shown.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part for a person: loads the first scene, then runs each command as input.
/// </summary>
public static class Commands
{
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// click OBJECT METHOD, tap X Y, wait N or show; returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        // Extra spaces are skipped, and an empty line yields no words, so it falls through to the
        // unknown-command reply.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if(command == "click" && words.Length == 3)
        {
            // As a button wired in a scene does.
            GameObject target = GameObject.Find(words[1]);
            // Find returns live objects only, so a button under a hidden menu is answered as not
            // active.
            if(target == null)
            {
                return "no active object " + words[1];
            }
            target.SendMessage(words[2]);
            return "";
        }
        // Parsing uses the invariant culture, so "2.5" is read the same everywhere, while "2,5"
        // fails and the line counts as unknown.
        if(command == "tap" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
            return "";
        }
        if(command == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            for(int i = 0; i < frames; i++)
            {
                PlayerLoop.RunFrame();
            }
            return "";
        }
        if(command == "show" && words.Length == 1)
        {
            return Show();
        }
        return "unknown command: " + line;
    }

    static string Show()
    {
        // Enabled texts come first, then enabled images, then visible sprites; a sprite line reads
        // like "Floor1 sprite at (-10.00, -4.50)".
        var lines = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).Select(t => t.gameObject.name + ": " + t.text)
            .Concat(UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.enabled).Select(i => i.gameObject.name + " (image)"))
            .Concat(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.isVisible).Select(s => s.gameObject.name + " sprite at " + (Vector2)s.transform.position));
        return string.Join(Environment.NewLine, lines);
    }
}
