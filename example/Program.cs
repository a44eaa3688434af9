// The start: it plays Unity's part for the game's scripts. It builds each scene's objects as the
// scene would, runs them, and turns typed commands into the clicks and keys a player gives.
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static readonly string[] hiddenAtFirst = { "exitPanel", "back", "totalPoints", "bikeSelectMenu", "chapterSelect", "levelSelectChapter1", "levelSelectChapter2", "loading", "bike2Selected", "bike3Selected" };

    /// <summary>
    /// Optional argument: the screen width in pixels (1280 when not given).
    /// </summary>
    public static void Main(string[] args)
    {
        Screen.width = args.Length > 0 ? int.Parse(args[0]) : 1280;
        Load("start");
        Engine.Run();
        Print();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            Command(line);
            Print();
        }
    }

    public static void Load(string scene)
    {
        Engine.build = Build;
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// The loaded scene's object of that name, made when the scene has none.
    /// </summary>
    public static GameObject Get(string name)
    {
        return Find(name) ?? new GameObject(name);
    }

    private static GameObject Find(string name)
    {
        return Engine.objects.Find(o => o.name == name);
    }

    /// <summary>
    /// "object.method" with an int where the method takes one, "sound" or "escape"; then game
    /// time runs until no coroutine waits.
    /// </summary>
    public static void Command(string line)
    {
        if (line == "escape")
        {
            Engine.Frame(KeyCode.Escape);
        }
        else
        {
            var toggle = line == "sound" ? Find("soundOnOffToggle")?.GetComponent<Toggle>() : null;
            if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
                line = "menu.soundOnOffAction";
            }
            var words = line.Split('.', ' ');
            var target = Find(words[0]);
            var script = target?.components.FirstOrDefault(c => words.Length > 1 && c.GetType().GetMethod(words[1]) != null);
            var method = script?.GetType().GetMethod(words[1]);
            if (method == null || method.GetParameters().Length != words.Length - 2)
            {
                Console.WriteLine("No such object or method: " + line);
                return;
            }
            method.Invoke(script, words.Skip(2).Select(word => (object)int.Parse(word)).ToArray());
        }
        Engine.Run();
    }

    private static void Build(string scene)
    {
        if (scene == "start")
        {
            Get("initializer").AddComponent<Initializer>();
        }
        else
        {
            Get("adManager").AddComponent<AdManager>();
        }
        if (scene == "mainmenu")
        {
            Wire(Get("menu").AddComponent<MainMenuScript>(), "", 0);
            Get("menu").AddComponent<AudioSource>();
            Wire(Get("bikeSelectMenu").AddComponent<BikeSelectMenuScript>(), "", 0);
            for (int chapter = 1; chapter <= 2; chapter++)
            {
                var levels = Get("levelSelect" + chapter).AddComponent<LevelSelectMenu>();
                levels.myChapter = chapter;
                Wire(levels, chapter.ToString(), chapter == 1 ? 18 : 11);
            }
        }
        // As in a scene file, every object has its state before any script starts.
        foreach (var made in Engine.objects.OrderBy(o => o.components.Any(c => c is MonoBehaviour)).ToList())
        {
            made.SetActive(!hiddenAtFirst.Contains(made.name));
        }
    }

    /// <summary>
    /// Sets each object field of the script to the object named after it, the chapter's panel and
    /// locks with the chapter's number too.
    /// </summary>
    private static void Wire(MonoBehaviour script, string chapter, int locks)
    {
        foreach (var field in script.GetType().GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(script, Get(field.Name));
            }
            else if (field.FieldType == typeof(GameObject[]))
            {
                field.SetValue(script, Enumerable.Range(1, locks).Select(i => Get(field.Name + chapter + "-" + i)).ToArray());
            }
            else if (field.FieldType.IsSubclassOf(typeof(Component)))
            {
                var holder = Get(field.Name + chapter);
                field.SetValue(script, holder.GetComponent(field.FieldType) ?? holder.AddComponent(field.FieldType));
            }
        }
    }

    private static void Print()
    {
        Console.WriteLine("[" + Application.loadedLevelName + "] " + string.Join(" ", Engine.objects.Where(o => o.activeSelf).Select(o => o.name)));
        if (Application.loadedLevelName == "mainmenu")
        {
            Func<string, float> x = name => Get(name).GetComponent<RectTransform>().localPosition.x;
            Console.WriteLine("'" + Get("TotalPointsText").GetComponent<Text>().text + "', level panels x " + x("levelSelectPanel1") + " " + x("levelSelectPanel2") + ", bike panel x " + x("bikeSelectionPanel") + ", volume " + AudioListener.volume);
        }
    }
}
