using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = Path.Combine(Directory.Exists("host") ? "host" : AppContext.BaseDirectory, "save");
        Console.Write(Host.Start(Path.GetFullPath(save)));
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
            Console.Write(Host.Run(line));
    }
}

// The start's side of the engine: scene builders, frames, input commands and the text screen.
public static class Host
{
    public static bool Quit;

    public static string Start(string saveFolder)
    {
        return Capture(() =>
        {
            Quit = false;
            Engine.Reset(saveFolder);
            Engine.SceneBuilders.Clear();
            Engine.SceneBuilders["Loading"] = MenuScenes.Loading;
            Engine.SceneBuilders["LevelMain"] = MenuScenes.LevelMain;
            Engine.SceneBuilders["Levels"] = MenuScenes.Levels;
            Engine.SceneBuilders["SubLevels"] = MenuScenes.SubLevels;
            Engine.FallbackSceneBuilder = PlayScene.Build;
            LoadingController.targetSceneName = "LevelMain";
            Engine.LoadScene("Loading");
            Engine.Run(0.5f);
        });
    }

    // Runs one command line and returns what it printed (the echo, the phone-side lines, the screen).
    public static string Run(string line)
    {
        return Capture(() =>
        {
            line = line.Trim();
            if (line.Length == 0) return;
            Console.WriteLine("> " + line);
            string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(a[0].Length).Trim();
            try
            {
                switch (a[0])
                {
                    case "click": Click(rest); break;
                    case "tap": Tap(F(a[1]), F(a[2])); break;
                    case "drag": Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4])); break;
                    case "key": Engine.KeyPress((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                    case "wait": Engine.Run(F(rest)); break;
                    case "show": Console.Write(Show()); return;
                    case "quit": Quit = true; return;
                    default: Console.WriteLine("commands: click NAME, tap X Y, drag X1 Y1 X2 Y2, key NAME, wait S, show, quit"); return;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + e.Message);
                return;
            }
            Engine.Run(0.05f);
            if (Engine.QuitRequested) { Console.WriteLine("(the game quit)"); Quit = true; }
        });
    }

    static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try { action(); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }

    // NGUI sends OnClick to every component of the pressed object (button message, play animation, check box).
    public static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) { Console.WriteLine("no active object " + name); return; }
        Collider c = go.GetComponent<Collider>();
        if (c != null && !c.enabled) { Console.WriteLine(name + " is disabled"); return; }
        if (!Scene.OnScreen(go)) { Console.WriteLine(name + " is off screen"); return; }
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    public static void Tap(float x, float y)
    {
        Engine.MouseDown(x, y);
        Engine.Step();
        Engine.MouseUp(x, y);
        Engine.Step();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Engine.MouseDown(x1, y1);
        Engine.Step();
        for (int i = 1; i <= 10; i++)
        {
            Engine.MouseMove(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
            Engine.Step();
        }
        Engine.MouseUp(x2, y2);
        Engine.Step();
    }

    // The screen as text: labels, sprites, buttons on screen, what OnGUI drew, and the board.
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + Engine.SceneName);
        List<KeyValuePair<GameObject, string>> labels = new List<KeyValuePair<GameObject, string>>();
        List<KeyValuePair<GameObject, string>> sprites = new List<KeyValuePair<GameObject, string>>();
        List<KeyValuePair<GameObject, string>> buttons = new List<KeyValuePair<GameObject, string>>();
        List<KeyValuePair<GameObject, string>> audio = new List<KeyValuePair<GameObject, string>>();
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy || !Scene.OnScreen(go)) continue;
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled && label.alpha > 0) labels.Add(Pair(go, label.text.Replace("\n", " ")));
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled && sprite.alpha > 0) sprites.Add(Pair(go, sprite.spriteName));
            tk2dSprite tk = go.GetComponent<tk2dSprite>();
            if (tk != null && tk.enabled && tk.CurrentSpriteName != "" && !OnBoard(go)) sprites.Add(Pair(go, tk.CurrentSpriteName));
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null && source.clip != null) audio.Add(Pair(go, source.clip.name + (source.isPlaying ? " playing" : " stopped")));
            UICheckbox box = go.GetComponent<UICheckbox>();
            if (box != null) buttons.Add(Pair(go, box.isChecked ? "[x]" : "[ ]"));
            else if (go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UIButtonPlayAnimation>() != null) buttons.Add(Pair(go, ""));
        }
        Dictionary<string, int> names = new Dictionary<string, int>();
        foreach (GameObject go in Engine.Objects) names[go.name] = names.TryGetValue(go.name, out int n) ? n + 1 : 1;
        Section(sb, "labels", labels, names);
        Section(sb, "sprites", sprites, names);
        Section(sb, "buttons", buttons, names);
        Section(sb, "audio", audio, names);
        if (Engine.GuiLog.Count > 0)
        {
            sb.AppendLine("gui:");
            foreach (string s in Engine.GuiLog) sb.AppendLine("  " + TapPoint(s));
        }
        string board = PlayScene.Show();
        if (!string.IsNullOrEmpty(board)) sb.Append(board);
        return sb.ToString();
    }

    // GUI rects run from the top of the screen; the tap point of each rect's centre is added for the tap command.
    static string TapPoint(string entry)
    {
        Match m = Regex.Match(entry, @"(-?\d+),(-?\d+) (\d+)x(\d+)$");
        if (!m.Success) return entry;
        float x = F(m.Groups[1].Value) + F(m.Groups[3].Value) / 2, y = F(m.Groups[2].Value) + F(m.Groups[4].Value) / 2;
        return entry + "  (tap " + Mathf.RoundToInt(x) + " " + Mathf.RoundToInt(Screen.height - y) + ")";
    }

    // The board's cells are printed by PlayScene.Show.
    static bool OnBoard(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<BunTableController>() != null) return true;
        return false;
    }

    static KeyValuePair<GameObject, string> Pair(GameObject go, string s) { return new KeyValuePair<GameObject, string>(go, s); }

    // Names used more than once in the scene get their parent's name in front.
    static void Section(StringBuilder sb, string title, List<KeyValuePair<GameObject, string>> items, Dictionary<string, int> names)
    {
        if (items.Count == 0) return;
        sb.AppendLine(title + ":");
        foreach (var p in items)
        {
            string name = p.Key.name;
            if (names[name] > 1 && p.Key.transform.parent != null) name = p.Key.transform.parent.name + "/" + name;
            sb.AppendLine("  " + name + (p.Value.Length > 0 ? ": " + p.Value : ""));
        }
    }
}

// Helpers for the scene builders: objects as a scene file would hold them.
public static class Scene
{
    public const int UILayer = 8;

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.layer = parent.layer;
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static UILabel Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        UILabel label = Obj(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    public static UISprite Sprite(string name, GameObject parent, string spriteName, float x = 0, float y = 0)
    {
        UISprite sprite = Obj(name, parent, x, y).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static UISlicedSprite Sliced(string name, GameObject parent, string spriteName, float x = 0, float y = 0)
    {
        UISlicedSprite sprite = Obj(name, parent, x, y).AddComponent<UISlicedSprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    // A tappable NGUI button (collider, UIButton); with a method, a UIButtonMessage sends it to target.
    public static GameObject Button(string name, GameObject parent, GameObject target, string method, float x = 0, float y = 0, float w = 100, float h = 50)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
        go.AddComponent<UIButton>();
        if (method != null)
        {
            UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
            msg.target = target;
            msg.functionName = method;
        }
        return go;
    }

    // The button also plays clip on target (and may call back when the clip ends).
    public static UIButtonPlayAnimation PlayAnim(GameObject button, GameObject target, string clip, GameObject receiver = null, string callWhenFinished = null, bool disableWhenFinished = false)
    {
        UIButtonPlayAnimation play = button.AddComponent<UIButtonPlayAnimation>();
        play.target = target.GetComponent<Animation>() ?? target.AddComponent<Animation>();
        play.clipName = clip;
        play.eventReceiver = receiver;
        play.callWhenFinished = callWhenFinished;
        play.disableWhenFinished = disableWhenFinished;
        return play;
    }

    public static Camera Camera(string name, int layer, float x = 0, float y = 0, float z = -700)
    {
        GameObject go = Obj(name, null, x, y, z);
        go.layer = layer;
        Camera cam = go.AddComponent<Camera>();
        cam.cullingMask = 1 << layer;
        return cam;
    }

    public static Texture2D Tex(string name, int w, int h)
    {
        Texture2D t = new Texture2D(w, h);
        t.name = name;
        return t;
    }

    public static AudioSource Audio(GameObject go)
    {
        return go.AddComponent<AudioSource>();
    }

    // A prefab out of the scene (Instantiate makes live copies).
    public static GameObject Prefab(string name, GameObject root)
    {
        Resources.Register(name, root);
        return root;
    }

    // A placeholder effect prefab for Resources.Load(path): a blank object that removes itself.
    public static void Placeholder(string path)
    {
        GameObject go = new GameObject(Path.GetFileName(path));
        go.AddComponent<AutoDelayDestroy>();
        Resources.Register(path, go);
    }

    // A dialog that waits off screen; its clips move it in and out as the scene's animation clips do.
    public static GameObject Dialog(string name, GameObject parent, float z = 0)
    {
        GameObject go = Obj(name, parent, 0, DialogMotion.Away, z);
        go.AddComponent<Animation>();
        go.AddComponent<DialogMotion>();
        return go;
    }

    // Whether the object's position lies on the screen of a camera that draws its layer, in front of it.
    public static bool OnScreen(GameObject go)
    {
        foreach (Camera cam in UnityEngine.Camera.allCameras)
        {
            if ((cam.cullingMask & (1 << go.layer)) == 0) continue;
            Vector3 p = cam.WorldToScreenPoint(go.transform.position);
            return p.x >= -1 && p.x <= Screen.width + 1 && p.y >= -1 && p.y <= Screen.height + 1 && p.z >= 0;
        }
        return true;
    }
}

// Stands for the dialogs' animation clips: "Show..." clips bring the dialog to the screen centre, "Hide..." send it away.
public class DialogMotion : MonoBehaviour
{
    public const float Away = 2500f;

    string seen;
    float seenTime;

    // Moves the dialog once as each clip starts (again), so the scripts' own moves afterwards stay.
    void Update()
    {
        Animation anim = GetComponent<Animation>();
        string clip = null;
        foreach (string c in new[] { "ShowDialogs", "ShowDialogBuycoins", "HideDialogs" })
            if (anim != null && anim.IsPlaying(c)) clip = c;
        float time = clip != null ? anim[clip].time : 0f;
        bool restarted = clip == seen && time < seenTime;
        seenTime = time;
        if (clip != null && (clip != seen || restarted))
        {
            Vector3 p = transform.localPosition;
            transform.localPosition = new Vector3(0, clip == "HideDialogs" ? Away : 0, p.z);
        }
        seen = clip;
    }
}
