// The host's part of the game, which Unity plays on a device: it loads MainMenu, runs the frames and takes
// the typed commands click METHOD [ARG], tap, wait SECONDS and show from standard input until it ends.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs one command per input line until input ends. Any exception is reported and the loop
    /// goes on, using the inner exception's message because a method called through reflection in
    /// Click arrives wrapped.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // LoadScene only marks the scene as pending, so frames must run to build it and start its
        // scripts: 0.1 seconds is 6 frames.
        Wait(0.1f);
    }

    public static void Run(string command)
    {
        // Repeated spaces give no empty words, so a blank line has no first word and hits the null
        // case; a missing argument throws and Main reports it.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Click(words[1], words.Skip(2).ToArray());
                break;
            case "tap":
                Tap();
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("commands: click METHOD [ARG], tap, wait SECONDS, show");
                break;
        }
    }

    public static void Click(string method, params string[] args)
    {
        // Searches enabled behaviours on active objects in scene order and invokes only the first
        // public method with that name and argument count. Each text argument is converted to its
        // parameter's type, e.g. click SetColor 2 passes the int 2.
        foreach (var component in Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(c => c.enabled))
        {
            var m = component.GetType().GetMethods().FirstOrDefault(i => i.Name == method && i.GetParameters().Length == args.Length);
            if (m == null)
                continue;
            m.Invoke(component, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return;
        }
        Console.WriteLine("no active component has " + method);
    }

    public static void Tap()
    {
        // Every pointer-down handler on an active object receives the tap, whether or not its
        // component is enabled.
        foreach (var handler in Engine.Objects.SelectMany(o => o.GetComponents<IPointerDownHandler>()))
            handler.OnPointerDown(new PointerEventData());
    }

    public static void Wait(float seconds)
    {
        // Runs whole frames of 1/60 second, rounded: wait 0.5 runs 30 frames, while wait 0.005
        // rounds 0.3 down to none.
        for (int i = 0; i < Math.Round(seconds * 60f); i++)
            Engine.Frame(1f / 60f);
    }

    public static string Show()
    {
        // Writes one line per active object: its path, then only the properties it has or that
        // differ from the default. Newlines in text are escaped so each object stays on one line.
        var screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (var o in Engine.Objects)
        {
            screen.Append(Path(o.transform));
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            var group = o.GetComponent<CanvasGroup>();
            if (text != null)
                screen.Append(" text \"" + text.text.Replace("\n", "\\n") + "\"");
            if (image != null)
                screen.Append(" color " + image.color + (image.sprite == null ? "" : " sprite \"" + image.sprite.name + "\""));
            if (o.transform.eulerAngles.z != 0f)
                screen.Append(" rotation " + o.transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture));
            if (o.transform.localScale.x != 1f || o.transform.localScale.y != 1f)
                screen.Append(" scale " + o.transform.localScale);
            if (group != null)
                screen.Append(" alpha " + group.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            screen.Append('\n');
        }
        return screen.ToString();
    }

    /// <summary>
    /// Joins names from the root down, e.g. Menu/Buttons/Play.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
