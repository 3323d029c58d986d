// The start: runs frames and hands the game the player's mouse and keyboard as typed lines.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Runs one frame so that the main menu is built before the first line is read.
        Scenes.Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line, Console.Out);
    }

    /// <summary>Carries out one typed line: mouse X Y, down, up, click, key NAME, button NAME, wait SECONDS, show.</summary>
    public static void Do(string line, TextWriter output)
    {
        // Extra spaces are dropped, and a blank line runs no frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "mouse":
                // Runs no frame. The next down, up, key, button or wait line makes the game see
                // the new position.
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "down":
            case "up":
                // A down while the button is already held, or an up while it is not, sets no edge
                // flag: a repeated down sends only OnMouseDrag, and a repeated up sends nothing.
                Input.SetMouseButton(words[0] == "down");
                Engine.Frame();
                break;
            case "click":
                // Takes two frames: OnMouseDown goes out on the press frame and OnMouseUp on the
                // release frame.
                Do("down", output);
                Do("up", output);
                break;
            case "key":
                Input.PressKey(words[1]);
                Engine.Frame();
                break;
            case "button":
                // Calls the first interactable button of that name directly, with no mouse ray.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.interactable);
                if (button == null) output.WriteLine("no active, interactable button " + words[1]);
                else button.onClick.Invoke();
                Engine.Frame();
                break;
            case "wait":
                // Each frame is 1/30 s of game time, so wait 0.5 runs 15 frames and wait 0.01
                // rounds to none. A Quit ends the wait early.
                for (int frames = (int)Math.Round(Number(words[1]) * 30); frames > 0 && !Engine.quit; frames--) Engine.Frame();
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("lines: mouse X Y | down | up | click | key NAME | button NAME | wait SECONDS | show");
                break;
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>Prints what the screen shows.</summary>
    public static void Show(TextWriter output)
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            output.WriteLine("text " + text.name + ": " + text.text);
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            output.WriteLine("button " + button.name + (button.interactable ? "" : " (cannot be pressed)"));
        foreach (GameUnit unit in UnityEngine.Object.FindObjectsOfType<GameUnit>())
        {
            if (unit.tag != "Player" && unit.tag != "Enemy") continue;
            // This renderer is on while the unit is selected, as Move's ActivateObject and
            // DeactivateObject set it.
            bool highlighted = unit.transform.Find("TankHighlight").GetComponent<Renderer>().enabled;
            output.WriteLine(unit.tag + " " + unit.GetType().Name + " at " + Screen(unit.transform.position) + " health " + unit.health
                + (highlighted ? " highlighted" : ""));
        }
        GameObject reticule = GameObject.Find("Reticule");
        if (reticule != null)
        {
            Color color = reticule.GetComponent<Renderer>().material.color;
            // Matched exactly against three pure colours; any other colour prints as white.
            string name = color == Color.red ? "red" : color == Color.green ? "green" : color == Color.blue ? "blue" : "white";
            output.WriteLine("reticule at " + Screen(reticule.transform.position) + " " + name);
        }
    }

    static string Screen(Vector3 position)
    {
        Vector3 view = Camera.main.WorldToViewportPoint(position);
        // Scales the viewport's 0 to 1 to the 800 by 600 pixels of mousePosition. Viewport (0.5,
        // 0.25) prints as 400 150, and typing mouse 400 150 points back at it.
        return Math.Round(view.x * 800) + " " + Math.Round(view.y * 600);
    }
}
