// The start: does Unity's part for the game's scripts. It builds the scenes (Scenes.cs), opens
// MenuScene and runs the player loop on the commands read from standard input, a line each:
//   click [Component.]Method [Object]   press a button (Object: the GameObject it takes)
//   tap | escape                        a touch, or the Escape key, for one frame
//   wait SECONDS                        let game time pass
//   show                                the scene, each visible Text and each Image's sprite
//   quit
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.LoadScene("MenuScene");
        Engine.Frame();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    static void Run(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click" when words.Length > 1:
                Click(words[1], words.Length > 2 ? words[2] : null);
                Step();
                break;
            case "tap":
                Engine.Touch();
                Step();
                break;
            case "escape":
                Engine.PressEscape();
                Step();
                break;
            case "wait" when words.Length > 1:
                for (int frames = (int)Math.Round(double.Parse(words[1]) * 30); frames > 0 && !Engine.quit; frames--) Engine.Frame();
                break;
            case "show":
                Show();
                break;
            case "quit":
                Engine.quit = true;
                break;
            default:
                Console.WriteLine("Unknown command: " + string.Join(" ", words));
                break;
        }
    }

    /// <summary>One frame, then more while a scene was loaded or work is due, up to ten.</summary>
    static void Step()
    {
        for (int frames = 0; frames < 10 && (Engine.Frame() || Engine.workDue); frames++) { }
    }

    static void Click(string button, string objectName)
    {
        string type = button.Contains('.') ? button.Substring(0, button.LastIndexOf('.')) : null;
        string methodName = button.Substring(button.LastIndexOf('.') + 1);
        MonoBehaviour target = Engine.Components<MonoBehaviour>().FirstOrDefault(b =>
            b.enabled && (type == null || b.GetType().Name == type) && b.GetType().GetMethod(methodName) != null);
        if (target == null)
        {
            Console.WriteLine("No button " + button + " in " + Engine.sceneName);
            return;
        }
        MethodInfo method = target.GetType().GetMethod(methodName);
        object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { GameObject.Find(objectName) };
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    static void Show()
    {
        Console.WriteLine("Scene: " + Engine.sceneName);
        foreach (Text text in Engine.Components<Text>().Where(t => t.enabled && t.color.a > 0 && t.text != ""))
        {
            Console.WriteLine("Text " + text.gameObject.name + ": " + text.text);
        }
        foreach (Image image in Engine.Components<Image>().Where(i => i.enabled && i.sprite != null))
        {
            float scale = image.transform.localScale.x;
            Console.WriteLine("Image " + image.gameObject.name + ": " + image.sprite.name + (scale == 1 ? "" : " (scale " + scale.ToString("0.###") + ")"));
        }
    }
}
