// Console host that does the engine's part for the scripts in src/, on the engine stand-in in stubs/: it registers
// the Resources assets (blank placeholders for the art), builds the scenes "Start1", "Start2" and "King" as their
// scene files would, loads "Start1" and runs frames for the commands read from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: press X Y | move X Y | release | key escape | click METHOD NAME | wait SECONDS | show";

    public static void Main()
    {
        Boot();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
        }
    }

    /// <summary>Registers the assets and the scenes, then loads "Start1" and runs its first frame.</summary>
    public static void Boot()
    {
        var sound = new GameObject("SoundManager");
        var manager = sound.AddComponent<SoundManager>();
        manager.sourceSound = Make("SoundSource", sound.transform).AddComponent<AudioSource>();
        manager.sourceMusic = Make("MusicSource", sound.transform).AddComponent<AudioSource>();
        manager.introSound = new AudioClip { name = "intro" };
        manager.clap = new AudioClip { name = "clap" };
        manager.clickBtnSound = new AudioClip { name = "click" };
        manager.hit = new AudioClip { name = "hit" };
        manager.bgSounds = new[] { new AudioClip { name = "bg1" }, new AudioClip { name = "bg2" }, new AudioClip { name = "bg3" } };
        Resources.Register("SoundManager", sound);
        foreach (Equipment e in Enum.GetValues(typeof(Equipment)))
        {
            Resources.Register("Sparking/Sparking" + e, new GameObject("Sparking" + e));
            Resources.Register("Bruise/" + e, new GameObject("Bruise" + e));
            Resources.Register("Tools/" + e, new Sprite { name = e.ToString() });
        }
        Scene("Start1", Start1);
        Scene("Start2", () => Make("Back").AddComponent<BackScene>());
        Scene("King", King);
        SceneManager.LoadScene("Start1");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Registers a scene's builder; each scene has its camera.</summary>
    static void Scene(string name, Action build) => Engine.scenes[name] = () =>
    {
        Make("Camera", null, 0, 0, -10).AddComponent<Camera>();
        build();
    };

    static void Start1()
    {
        var menu = Make("Menu").AddComponent<StartScene>();
        menu.soundButton = Make("Sound", menu.transform).AddComponent<Button>();
        menu.disableLine = Hidden("DisableLine", menu.soundButton.transform);
    }

    static void King()
    {
        var character = Make("Character").AddComponent<Character>();
        character.gameObject.AddComponent<Animator>();
        character.arrowUp = Arrow("ArrowUp", character.transform, -3, -1.5f, 1.5f);
        character.arrowDown = Arrow("ArrowDown", character.transform, 3, 1.5f, -1.5f);
        Box(Make("Bottom", null, 0, -1), 2).tag = "DragEndSparking";
        var hand = Box(Make("Hand", null, 6, -3));
        hand.tag = "DragStartSparking";
        hand.AddComponent<Sparking>();

        var score = Make("Score").AddComponent<Score>();
        score.gameObject.AddComponent<Animator>();
        score.tTarget = Label("Target", score.transform);
        score.tScore = Label("Points", score.transform);
        score.tLevel = Label("Level", score.transform);
        var result = score.result = Make("Result", null, 0, -12, 90).AddComponent<ButtonResult>();
        result.next = Make("Next", result.transform);
        result.title = Label("Title", result.transform, "Win");
        score.tScoreResult = Label("ScoreResult", result.transform);
        score.tHScoreResult = Label("BestScore", result.transform);
        result.stars = new[] { Hidden("Star1", result.transform), Hidden("Star2", result.transform), Hidden("Star3", result.transform) };
        Label("AddScore", null, "", 2).gameObject.AddComponent<AddScore>().enabled = false;

        var tool = Make("Tool", null, 5.3f, 0, 90).AddComponent<Tool>();
        tool.gameObject.AddComponent<Collider2D>().size = new Vector3(0.2f, 10, 1);
        tool.item = Hidden("Item", tool.transform);
        var item = tool.item.AddComponent<ToolItem>();
        item.image = Make("Image", tool.item.transform).AddComponent<Image>();
        item.label = Label("Label", tool.item.transform);
        item.bg = Make("Bg", tool.item.transform).AddComponent<Image>();
        item.bg.color = new Color(0.5f, 0.5f, 0.5f, 1);
        item.goLock = Make("Lock", tool.item.transform);
        foreach (bool left in new[] { true, false })
        {
            var anchor = Make(left ? "AnchorLeft" : "AnchorRight", null, 0, 0, 90).AddComponent<AnchorSpaking>();
            anchor.left = left;
            anchor.gameObject.AddComponent<Collider2D>().size = new Vector3(0.2f, 10, 1);
        }

        var music = Make("Music").AddComponent<MusicButton>();
        music.soundButton = music.gameObject.AddComponent<Button>();
        music.disableLine = Hidden("DisableLine", music.transform);
        Make("Back").AddComponent<BackScene>();
    }

    /// <summary>An arrow under the character: its start point is dragged along x from one y to the other.</summary>
    static GameObject Arrow(string name, Transform character, float x, float from, float to)
    {
        var arrow = Make(name, character).AddComponent<ArrowHandler>();
        arrow.startPoint = Box(Make("StartPoint", arrow.transform, x, from));
        arrow.startPoint.tag = "DragStartPoint";
        arrow.EndPoint = Box(Make("EndPoint", arrow.transform, x, to));
        arrow.EndPoint.AddComponent<DragEndPoint>();
        return arrow.gameObject;
    }

    /// <summary>A new object at a local offset under the parent.</summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        parent?.children.Add(g.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Hidden(string name, Transform parent)
    {
        var g = Make(name, parent);
        g.SetActive(false);
        return g;
    }

    static GameObject Box(GameObject g, float width = 1)
    {
        g.AddComponent<Collider>().size = new Vector3(width, 1, 1);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "", float y = 0)
    {
        var label = Make(name, parent, 0, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>Runs one command line and its frames.</summary>
    public static void Command(string line)
    {
        var w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "press" or "move" when w.Length == 3 && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y):
                Input.held = true;
                var cam = Camera.main;
                float unit = Screen.height / (2 * cam.orthographicSize);
                Input.mousePosition = new Vector3(Screen.width / 2f + (x - cam.transform.position.x) * unit,
                    Screen.height / 2f + (y - cam.transform.position.y) * unit, 0);
                break;
            case "release":
                Input.held = false;
                break;
            case "key" when w.Length == 2 && w[1] == "escape":
                Input.key = KeyCode.Escape;
                break;
            case "click" when w.Length == 3:
                Click(w[1], w[2]);
                break;
            case "wait" when w.Length == 2 && float.TryParse(w[1], out float seconds):
                for (int n = (int)Math.Round(seconds * 60); n > 1; n--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Engine.objects.Where(g => g.transform.parent == null).ToList().ForEach(g => Show(g, ""));
                return;
            default:
                Console.WriteLine(Help);
                return;
        }
        Engine.Frame();
    }

    /// <summary>What a UI button's onClick does: calls the method on the named object, or the one showing the name, or above it.</summary>
    static void Click(string method, string name)
    {
        var g = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && (o.name == name || o.GetComponent<Text>()?.text == name));
        for (var t = g?.transform; t != null; t = t.parent)
        {
            var target = t.gameObject.components.FirstOrDefault(c => c.GetType().GetMethod(method) != null);
            if (target != null)
            {
                Engine.Send(target, method);
                return;
            }
        }
        Console.WriteLine("nothing to click: " + method + " on " + name);
    }

    static void Show(GameObject g, string indent)
    {
        if (!g.activeSelf) return;
        var shows = g.components.Select(c => c switch
        {
            Text t => "\"" + t.text + "\"" + (t.color.a == 0 ? " hidden" : ""),
            Image i => i.sprite != null ? "sprite " + i.sprite.name : i.color.r < 1 ? "grey" : "white",
            Animator a => string.Join(" ", a.values.Select(p => p.Key + "=" + p.Value)),
            AudioSource s => (s.isPlaying ? "playing " + s.clip.name : "stopped") + (s.mute ? " muted" : ""),
            _ => null
        });
        Console.WriteLine(indent + g.name + " " + g.transform.position + " " + string.Join(" ", shows.Where(s => s != null)));
        foreach (var child in g.transform.children)
        {
            Show(child.gameObject, indent + "  ");
        }
    }
}
