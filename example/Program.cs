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
    /// call Type.Method [args] | click Name | wait Seconds | key KeyCode [Frames] | screen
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
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                int frames = words.Length > 2 ? int.Parse(words[2]) : 1;
                for (int i = 0; i < frames; i++)
                {
                    Engine.Press(key);
                    Engine.Frame();
                }
                Engine.Release();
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
        // As Unity's raycast: the first active button of that name that no canvas group above it
        // hides from touches or makes non-interactable.
        Button button = Engine.Objects.Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.isActiveAndEnabled && b.interactable && !Blocked(b.transform));
        if (button == null)
        {
            output.WriteLine("no active, interactable button " + name);
            return;
        }
        button.onClick.Invoke();
    }

    static bool Blocked(Transform transform)
    {
        for (; transform != null; transform = transform.parent)
        {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            if (group != null && (!group.blocksRaycasts || !group.interactable)) return true;
        }
        return false;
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
