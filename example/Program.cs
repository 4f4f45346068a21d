// The example host: starts the game at scene 0 and reads player commands, one a line, from
// standard input until the input ends or the game quits.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Engine.Start(Scenes.All);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
        }
        // The app is closed: as on Unity's quit, the prefs are written.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// call Type.Method [args] | click Name | wait Seconds | key KeyCode | screen
    /// </summary>
    public static void Execute(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        output.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "call": Call(words[1], words.Skip(2).ToArray(), output); break;
            case "click": Click(words[1], output); break;
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "screen": Screen(output); break;
            default: output.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>
    /// Calls a public method on the first active object that holds the type, as a button's click
    /// event wired in the scene would.
    /// </summary>
    static void Call(string target, string[] args, TextWriter output)
    {
        string[] parts = target.Split('.');
        Type type = new[] { typeof(GamePlayController).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == parts[0]);
        MonoBehaviour script = type == null ? null : Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent(type)).OfType<MonoBehaviour>().FirstOrDefault();
        MethodInfo method = script?.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            output.WriteLine("no active " + target + " taking " + args.Length + " arguments");
            return;
        }
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        object result;
        try
        {
            result = method.Invoke(script, values);
        }
        catch (TargetInvocationException e)
        {
            // As in Unity, a script's exception is logged and the game goes on.
            Debug.LogException(e.InnerException);
            return;
        }
        if (result is IEnumerator routine) script.StartCoroutine(routine);
        else if (method.ReturnType != typeof(void)) output.WriteLine("= " + result);
    }

    static void Click(string name, TextWriter output)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.isActiveAndEnabled || !button.interactable)
        {
            output.WriteLine("no active, interactable button " + name);
            return;
        }
        button.onClick.Invoke();
    }

    /// <summary>
    /// Prints each active text, slider and filled image with its value.
    /// </summary>
    static void Screen(TextWriter output)
    {
        output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            Slider slider = go.GetComponent<Slider>();
            Image image = go.GetComponent<Image>();
            if (text != null) output.WriteLine("  " + go.name + ": " + text.text + (text.color == Color.red ? " (red)" : ""));
            if (slider != null) output.WriteLine("  " + go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            if (image != null && image.type == Image.Type.Filled) output.WriteLine("  " + go.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}
