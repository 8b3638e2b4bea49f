// The start: the host's part of the game. It registers the scenes, loads MainMenu and plays the
// commands typed on standard input, one a line, printing the loaded scenes after each.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    /// <summary>Loads MainMenu afresh, with every scene registered.</summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.Reset("MainMenu");
    }

    /// <summary>Plays one command; hold, press and wait run frames, click and open one frame.</summary>
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string argument = string.Join(' ', words.Skip(1));
        switch (words[0])
        {
            case "hold" when words.Length == 3:
                Frames(Seconds(words[2]), words[1].Split(',').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray());
                break;
            case "press" when words.Length == 2:
                // Held for one frame, then let go for one, so that presses in a row each count.
                Frames(1, Enum.Parse<KeyCode>(words[1], true));
                Frames(1);
                break;
            case "wait" when words.Length == 2:
                Frames(Seconds(words[1]));
                break;
            case "click" when words.Length == 3:
                GameObject button = GameObject.Find(words[1]);
                MonoBehaviour target = button?.GetComponents<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod(words[2]) != null);
                if (target == null)
                {
                    output.WriteLine($"no button {words[1]} calling {words[2]}");
                    return;
                }
                target.GetType().GetMethod(words[2]).Invoke(target, null);
                Frames(1);
                break;
            case "open" or "show" when words.Length > 1:
                GameObject found = Engine.FindAny(argument);
                if (found == null)
                {
                    output.WriteLine("no object " + argument);
                }
                else if (words[0] == "open")
                {
                    found.SetActive(true);
                    Frames(1);
                }
                else
                {
                    Show(found, output);
                }
                break;
            default:
                output.WriteLine("commands: hold KEYS SECONDS, press KEY, wait SECONDS, click OBJECT METHOD, open OBJECT, show OBJECT");
                return;
        }
        output.WriteLine("scenes: " + string.Join(", ", Engine.scenes));
    }

    static int Seconds(string text) => (int)Math.Round(float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) / Engine.deltaTime);

    static void Frames(int count, params KeyCode[] keys)
    {
        Engine.held.UnionWith(keys);
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Step();
        }
        Engine.held.Clear();
    }

    static void Show(GameObject obj, TextWriter output)
    {
        output.WriteLine($"{obj.name}: active {obj.activeInHierarchy}, position {obj.transform.position}");
        foreach (MonoBehaviour script in obj.GetComponents<MonoBehaviour>().Where(s => s.GetType().Assembly != typeof(MonoBehaviour).Assembly))
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                output.WriteLine($"  {script.GetType().Name}.{field.Name} = {Text(field.GetValue(script))}");
            }
        }
    }

    static string Text(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o == null ? "null" : o.name,
        IEnumerable items and not string => "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]",
        _ => value.ToString()
    };
}
