// The start: builds the scene, then runs the commands typed on standard input, one frame being 0.02 s.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Scene.Load runs one frame before the first command is read. The loop ends at end of input,
    /// or as soon as a step sets Engine.quit, even if lines remain.
    /// </summary>
    public static void Main()
    {
        Scene.Load();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>
    /// A command is matched by its first word and its word count. Anything that fails to match
    /// falls through to the usage line, including a bad number or key name, so a typo never
    /// advances the game.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 0;
        // Blank lines, and lines whose first word starts with #, print nothing and run no frame.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        if (words[0] == "look" && words.Length == 1)
        {
            return Look();
        }
        // A negative N parses, but it makes Step run no frames.
        if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
        {
            Step(new KeyCode[0], frames);
            return "";
        }
        // Every key name is checked with a case-insensitive TryParse before Enum.Parse runs, so
        // Parse cannot throw. For example, "hold a+space 10" holds both keys for 10 frames.
        if (words[0] == "hold" && words.Length == 3 && int.TryParse(words[2], out frames) && words[1].Split('+').All(name => Enum.TryParse<KeyCode>(name, true, out _)))
        {
            Step(words[1].Split('+').Select(name => Enum.Parse<KeyCode>(name, true)).ToArray(), frames);
            return "";
        }
        if (words[0] == "click" && words.Length > 1)
        {
            // The words after click are rejoined with single spaces. The first matching button in
            // Shown order wins, so if both Restart buttons were shown, the pause menu's would be
            // pressed, because it is built before the death screen's.
            string name = string.Join(" ", words.Skip(1));
            Button button = Engine.Shown().Select(obj => obj.GetComponent<Button>()).FirstOrDefault(found => found && found.interactable && found.gameObject.name == name);
            if (!button)
            {
                return "no shown button " + name + "\n";
            }
            // The handler runs outside a frame. The single step afterwards lets Update react to it
            // before the command returns.
            button.onClick();
            Step(new KeyCode[0], 1);
            return "";
        }
        return "commands: hold KEY[+KEY...] N, wait N, click NAME, look\n";
    }

    private static void Step(KeyCode[] keys, int frames)
    {
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            // The second argument is true only on the first frame of each command.
            Input.Hold(keys, i == 0);
            Engine.Frame();
        }
    }

    public static string Look()
    {
        var screen = new StringBuilder();
        // Numbers print with a dot because Scene.Load switches the current culture to the
        // invariant one.
        screen.AppendLine($"time {Time.time:0.00} scale {Time.timeScale:0.00} cursor {Cursor.lockState}");
        foreach (GameObject obj in Engine.Shown())
        {
            var sprite = obj.GetComponent<SpriteRenderer>();
            var body = obj.GetComponent<Rigidbody2D>();
            var text = obj.GetComponent<Text>();
            var slider = obj.GetComponent<Slider>();
            var button = obj.GetComponent<Button>();
            var image = obj.GetComponent<Image>();
            var camera = obj.GetComponent<Camera>();
            // An object with several of these components prints one line per component, in this
            // order. Velocity is added only when it is nonzero, e.g. "Player at (0.00, -4.50)".
            if (sprite)
            {
                Vector3 p = obj.transform.position;
                screen.Append($"{obj.name} at ({p.x:0.00}, {p.y:0.00})");
                if (body && (body.velocity.x != 0 || body.velocity.y != 0))
                {
                    screen.Append($" moving ({body.velocity.x:0.00}, {body.velocity.y:0.00})");
                }
                screen.AppendLine();
            }
            if (camera)
            {
                screen.AppendLine($"{obj.name} at ({obj.transform.position.x:0.00}, {obj.transform.position.y:0.00}) size {camera.orthographicSize:0.00}");
            }
            if (text)
            {
                // Newlines in the text become " | " so that each label stays on one output line.
                screen.AppendLine($"{obj.name}: {text.text.Replace("\n", " | ")}");
            }
            if (slider)
            {
                screen.AppendLine($"{obj.name}: {slider.value:0.00} / {slider.maxValue:0.00}");
            }
            if (button)
            {
                screen.AppendLine(obj.name + " button" + (button.interactable ? "" : " (off)"));
            }
            if (image && image.sprite)
            {
                screen.AppendLine($"{obj.name}: {image.sprite.name}");
            }
        }
        return screen.ToString();
    }
}
