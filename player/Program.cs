/*
 * Drives the game from text: Run reads one command per line until input ends or the application
 * quits, and Command applies each command to the loaded scene, after which PrintScene lists the
 * active objects. Start must run first, because it registers the scene builders and builds Menu. A
 * pointer command invokes the matching action on the named object's PointerHandlers, then
 * FinishFrame applies any scene load that action requested.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands in for the Unity player: opens the Menu scene, then takes one command a line (click,
/// hover or leave NAME, wait SECONDS) and prints the scene after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        bool hasQuit = false;
        // Application.Quit raises quitting, so the loop stops before reading another line, and a
        // click sent after a quit click never runs.
        Application.quitting += () => hasQuit = true;
        Start();
        string line;
        while (!hasQuit && (line = input.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start()
    {
        Application.version = typeof(Program).Assembly.GetName().Version.ToString(3);
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        // LoadScene only records the request; this call builds Menu and runs Awake and Start
        // before the first print.
        SceneManager.FinishFrame();
        PrintScene();
    }

    public static void Command(string line)
    {
        // A count of 2 keeps everything after the first space as the name. An empty line yields
        // one empty word and falls through to the usage message.
        string[] words = line.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1].Trim() : "";
        PointerHandlers handlers = GameObject.Find(name)?.GetComponent<PointerHandlers>();
        // A wait with an unparsable number falls through to the next test, which prints the usage
        // because wait is not a pointer command.
        if (words[0] == "wait" && double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
        {
            SceneManager.Wait(seconds);
        }
        else if (words[0] != "click" && words[0] != "hover" && words[0] != "leave")
        {
            Console.WriteLine("commands: click NAME, hover NAME, leave NAME, wait SECONDS");
            return;
        }
        else if (handlers == null)
        {
            Console.WriteLine("no object to point at named " + name);
            return;
        }
        else if (words[0] == "click" && handlers.GetComponent<Button>()?.enabled == false)
        {
            Console.WriteLine(name + " is locked");
            return;
        }
        else
        {
            (words[0] == "click" ? handlers.click : words[0] == "hover" ? handlers.hover : handlers.leave)?.Invoke();
            SceneManager.FinishFrame();
        }
        PrintScene();
    }

    private static void PrintScene()
    {
        Console.WriteLine("== " + SceneManager.sceneName + " ==");
        foreach (GameObject item in SceneManager.objects)
        {
            if (!item.activeSelf)
            {
                continue;
            }
            string line = "  " + item.name;
            Text text = item.GetComponent<Text>();
            Image image = item.GetComponent<Image>();
            Color color = text?.color ?? image?.color ?? Color.white;
            line += text != null ? " \"" + text.text + "\"" : "";
            line += image?.sprite != null ? " [" + image.sprite.name + "]" : "";
            // When there is no image, the lifted comparison of null with 1 is false, so no fill is
            // printed.
            line += image?.fillAmount < 1 ? " fill " + image.fillAmount : "";
            line += !color.Equals(Color.white) ? " colour " + color : "";
            Vector3 position = item.transform.position;
            line += position.y != 0 ? " at (" + position.x + ", " + position.y + ")" : "";
            // The angle is reduced by % 360, so 450 prints as 90; a negative angle keeps its sign.
            line += item.transform.eulerAngles.z != 0 ? " turned " + item.transform.eulerAngles.z % 360 + " degrees" : "";
            line += item.GetComponent<Button>()?.enabled == false ? " locked" : "";
            AudioSource audio = item.GetComponent<AudioSource>();
            line += audio != null ? " volume " + audio.volume : "";
            Console.WriteLine(line);
        }
    }
}
