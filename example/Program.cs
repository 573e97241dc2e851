using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine player's part: loads scene 0 and runs frames of 1/60 s as the typed commands
/// ask, one a line, until the end of input.
/// </summary>
public static class Program
{
    private const float FrameTime = 1f / 60f;
    private const string Usage = "commands: wait SECONDS, press KEY, hold KEY, release KEY, click NAME [N], look";

    public static void Main()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
                for (int i = 0; i < frames; i++)
                {
                    Engine.Frame(FrameTime);
                }
                break;
            case "press":
                Input.SetKey(Key(words[1]), true);
                Engine.Frame(FrameTime);
                Input.SetKey(Key(words[1]), false);
                Engine.Frame(FrameTime);
                break;
            case "hold":
            case "release":
                Input.SetKey(Key(words[1]), words[0] == "hold");
                Engine.Frame(FrameTime);
                break;
            case "click":
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                Engine.Frame(FrameTime);
                break;
            case "look":
                foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy))
                {
                    var parts = g.GetComponents<Component>().Where(c => !(c is Transform) && (!(c is Behaviour b) || b.enabled));
                    Console.WriteLine($"{g.name} {g.transform.position} {string.Join(", ", parts.Select(Describe).Distinct())}");
                }
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    private static string Describe(Component c)
    {
        if (c is Image image && image.sprite != null)
        {
            return $"Image({image.sprite.name} {image.color})";
        }
        return c is Text text ? $"Text({text.text})" : c.GetType().Name;
    }

    private static KeyCode Key(string name)
    {
        return Enum.Parse<KeyCode>(name, true);
    }

    /// <summary>
    /// Clicks the Nth active object of that name: a Button is pressed, a Toggle flips.
    /// </summary>
    private static void Click(string name, int n)
    {
        var target = Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine($"no active object named {name} ({n})");
        }
        else if (target.GetComponent<Button>() != null)
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if (target.GetComponent<Toggle>() != null)
        {
            target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
        }
    }
}
