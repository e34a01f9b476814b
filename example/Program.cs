// The start: plays Unity's part for the app's scripts. Sets the data folder, screen, version and
// system language, starts the backend stand-in, registers the scenes, loads "menu", then runs frames
// and reads commands from standard input, one a line (see README.md).
//   dotnet run --project example -- DATA [--port N] [--backend DIR] [--version V] [--language NAME]
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

/// <summary>
/// Reads one command per line and carries it out on the running scenes: finding objects by path,
/// reading and writing members and invoking methods through reflection, and setting keyboard, mouse
/// and touch state between frames.
/// </summary>
static class Program
{
    /// <summary>
    /// DeclaredOnly limits each lookup to one type, so Member walks the BaseType chain itself. Call
    /// removes DeclaredOnly so that GetMethods also returns inherited public and protected methods.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Mouse position from before the last "mouse" command that gave coordinates. Value uses it to
    /// set the delta of a PointerEventData.
    /// </summary>
    static Vector3 lastMouse;

    static void Main(string[] args)
    {
        // With the invariant culture, int.Parse, float.Parse and Convert read "1.5" with a dot on
        // every machine, and the printed numbers use a dot as well.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Returns the word after the first occurrence of the flag. If the flag is absent or is the
        // last word, the default is used; "--port 9000" gives "9000".
        string Option(string name, string value) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault() ?? value;
        // The first argument is the data folder unless it starts with "--". Otherwise "data" under
        // the working directory is used. The folder is created if needed, and its full path
        // becomes persistentDataPath.
        Application.persistentDataPath = Directory.CreateDirectory(args.Length > 0 && !args[0].StartsWith("--") ? args[0] : "data").FullName;
        // Starts as a portrait 1080x1920 screen at 400 dpi. The "screen" command can change all
        // three later.
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 400f;
        Application.version = Option("--version", "1.0");
        // Enum.Parse throws on an unknown language name, which stops the program before the first
        // frame.
        Application.systemLanguage = Enum.Parse<SystemLanguage>(Option("--language", "English"));
        int port = int.Parse(Option("--port", "8765"));
        HttpListener server = BackendServer.Start(Option("--backend", Path.Combine(AppContext.BaseDirectory, "server", "backend")), port);
        // Must run before LoadScene, because the menu builder reads the stored URL to point
        // DBManager at this port.
        Scenes.Register("http://127.0.0.1:" + port);
        SceneManager.LoadScene("menu");
        Engine.EndOfFrame();
        Engine.Frame();

        string line;
        // The loop stops when a frame sets Engine.quit, when input ends, or when a line reads
        // "quit".
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Blank lines are skipped. A failing command prints only its innermost exception
            // message, and the loop goes on. Words are split on single spaces, so a double space
            // yields an empty word.
            try { if (line.Trim().Length > 0) Run(line.Trim().Split(' ')); }
            catch (Exception ex) { Console.WriteLine("error: " + ex.GetBaseException().Message); }
        }
        // The backend listener is stopped only after the command loop has ended.
        server.Stop();
    }

    static void Run(string[] w)
    {
        // Joins the words from the given index back together with single spaces, so paths and
        // arguments may contain spaces.
        string Rest(int from) => string.Join(" ", w.Skip(from));
        float F(int i) => float.Parse(w[i]);
        switch (w[0])
        {
            // Example: "frames 30". The loop stops early if a frame sets quit.
            case "frames": for (int i = 0; i < int.Parse(w[1]) && !Engine.quit; i++) Engine.Frame(); break;
            case "load": SceneManager.LoadScene(w[1]); break;
            case "show": Engine.roots.ToList().ForEach(g => Show(g, 0)); break;
            case "click":
                // Find throws if nothing matches the path. The click is invoked only when the
                // object is active in the hierarchy, so a button inside a hidden panel reports
                // "not shown".
                Button button = Find(Rest(1)).GetComponent<Button>();
                if (button.gameObject.activeInHierarchy) button.onClick.Invoke();
                else Console.WriteLine("not shown: " + Rest(1));
                break;
            case "call": Call(w[1], w[2], Rest(3)); break;
            // Example: "get Managers CampaignManager.categories.0" prints the first category;
            // lists are printed as bracketed items.
            case "get": Console.WriteLine(w[1] + " " + w[2] + " = " + Text(Member(w[1], w[2], out _, out _))); break;
            case "set":
                // Member returns, through target, the object that owns the last step, so the new
                // value is written back into that object.
                Member(w[1], w[2], out object target, out MemberInfo member);
                if (member is FieldInfo f) f.SetValue(target, Value(Rest(3), f.FieldType));
                else ((PropertyInfo)member).SetValue(target, Value(Rest(3), ((PropertyInfo)member).PropertyType));
                break;
            case "new": Scenes.New(Rest(1)); break;
            case "add": Find(w[1]).AddComponent(FindType(w[2])); break;
            case "send": Find(w[1]).SendMessage(w[2]); break;
            // Presses the key, runs a frame, releases the key and runs another frame, so scripts
            // see the press and the release in separate frames.
            case "key": Key(w[1], true); Engine.Frame(); Key(w[1], false); Engine.Frame(); break;
            case "hold": Key(w[1], true); break;
            case "release": Key(w[1], false); break;
            case "mouse":
                // "mouse down 500 900" moves the pointer and presses the button; "mouse move 520
                // 900" only moves it. Without coordinates, the position and lastMouse stay
                // unchanged.
                if (w.Length > 3) { lastMouse = Input.mousePosition; Input.mousePosition = new Vector3(F(2), F(3), 0f); }
                if (w[1] == "down") Input.mouseHeld = Input.mouseDown = true;
                if (w[1] == "up") { Input.mouseHeld = false; Input.mouseUp = true; }
                break;
            case "touch":
                // Reads the i-th coordinate pair, which starts at the third word.
                Vector2 At(int i) => new Vector2(F(2 + 2 * i), F(3 + 2 * i));
                // "touch begin 100 200 300 400" starts two touches, at (100,200) and (300,400). An
                // odd trailing word is ignored.
                if (w[1] == "begin") Input.touches = Enumerable.Range(0, (w.Length - 2) / 2).Select(i => new Touch { position = At(i), phase = TouchPhase.Began }).ToList();
                // Each current touch moves by its own pair, so "touch move 10 0 0 -5" needs a pair
                // for every touch. The pair is also stored as that touch's delta.
                if (w[1] == "move") Input.touches = Input.touches.Select((t, i) => new Touch { position = t.position + At(i), deltaPosition = At(i), phase = TouchPhase.Moved }).ToList();
                // Ends every touch where it last was.
                if (w[1] == "end") Input.touches = Input.touches.Select(t => new Touch { position = t.position, phase = TouchPhase.Ended }).ToList();
                break;
            case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); Screen.dpi = F(3); break;
            case "pause":
            case "resume":
                // Calls OnApplicationPause on every Behaviour that is found, with true for "pause"
                // and false for "resume".
                foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>()) Engine.Send(b, "OnApplicationPause", w[0] == "pause");
                break;
            case "marker":
                CloudRecoBehaviour reco = Object.FindObjectOfType<CloudRecoBehaviour>();
                if (reco == null) Console.WriteLine("no AR scene is loaded");
                else reco.Recognise(Rest(1));
                break;
            // Stores a surface at the given x, y and z with no rotation, for PlaneFinderBehaviour
            // to use.
            case "surface": PlaneFinderBehaviour.surface = new HitTestResult { Position = new Vector3(F(1), F(2), F(3)), Rotation = Quaternion.identity }; break;
            case "light":
                IlluminationManager light = TrackerManager.Instance.GetStateManager().GetIlluminationManager();
                light.AmbientIntensity = F(1);
                light.AmbientColorTemperature = F(2);
                break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static void Show(GameObject g, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!g.activeSelf) return;
        Text text = g.GetComponent<Text>();
        // Indents two spaces per level and appends the Text content when the object has a Text
        // component.
        Console.WriteLine(new string(' ', depth * 2) + g.name + (text != null ? ": " + text.text : ""));
        foreach (Transform child in g.transform) Show(child.gameObject, depth + 1);
    }

    static void Key(string name, bool down)
    {
        // Key names are the KeyCode enum names, for example "Space".
        KeyCode key = Enum.Parse<KeyCode>(name);
        if (down) { Input.held.Add(key); Input.down.Add(key); }
        else { Input.held.Remove(key); Input.up.Add(key); }
    }

    // A path from a scene root, e.g. Canvas/Settings/Save; Name#2 is the third child of that name.
    internal static GameObject Find(string path)
    {
        // Starts as null so that the first path part is matched against the scene roots.
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string[] p = part.Split('#');
            // With "Canvas/Content#1", Content#1 is the second child named Content under Canvas.
            // Inactive objects also match. When there is no such element, the result is null,
            // which throws "no object".
            found = (found == null ? Engine.roots : found.transform.children.Select(t => t.gameObject))
                .Where(g => g.name == p[0]).ElementAtOrDefault(p.Length > 1 ? int.Parse(p[1]) : 0) ?? throw new Exception("no object " + path);
        }
        return found;
    }

    /// <summary>
    /// Searches the engine assembly and the assembly that holds MenuManager for a top-level type
    /// with this simple name. Namespaces are ignored, so the first match wins.
    /// </summary>
    static Type FindType(string name) => new[] { typeof(GameObject).Assembly, typeof(MenuManager).Assembly }
        .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && !t.IsNested) ?? throw new Exception("no type " + name);

    // The component of that type at the path, the object itself, or null for a static member.
    static object Target(string path, Type type)
    {
        if (type == typeof(GameObject)) return Find(path);
        // A path of "-" or a type that is not a component gives a null target, so only static
        // members can be reached.
        if (path == "-" || !typeof(Component).IsAssignableFrom(type)) return null;
        // Takes the first component that is an instance of the type, so naming a base type also
        // finds a component of a derived type.
        return Find(path).components.FirstOrDefault(type.IsInstanceOfType) ?? throw new Exception("no " + type.Name + " at " + path);
    }

    // Comp.member.member...: fields and properties, list indices and dictionary keys.
    static object Member(string path, string chain, out object target, out MemberInfo member)
    {
        string[] names = chain.Split('.');
        // The first name is the type. For example, "CampaignManager.categories.0" reads the
        // categories list of the CampaignManager at the path and then takes index 0.
        Type type = FindType(names[0]);
        object value = target = Target(path, type);
        member = null;
        foreach (string name in names.Skip(1))
        {
            // Remembers the object that owns this step so that "set" can write to the last member.
            target = value;
            member = null;
            // A numeric name indexes a list. Any other name on a dictionary is used as a string
            // key.
            if (value is IList list && int.TryParse(name, out int i)) { value = list[i]; continue; }
            if (value is IDictionary map) { value = map[name]; continue; }
            // Starts at the runtime type, or at the named type when the value is null, as it is
            // for statics. It climbs the base types because All includes DeclaredOnly. At each
            // level a field is preferred over a property of the same name.
            for (Type t = value?.GetType() ?? type; member == null && t != null; t = t.BaseType)
                member = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
            value = member is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)member ?? throw new Exception("no member " + name)).GetValue(value);
        }
        return value;
    }

    static void Call(string path, string name, string arg)
    {
        Type type = FindType(name.Split('.')[0]);
        object target = Target(path, type);
        // Counts the argument words so that overloads with that many parameters can be tried
        // first.
        int words = arg.Length == 0 ? 0 : arg.Split(' ').Length;
        // OrderBy puts false before true, so overloads whose parameter count equals the word count
        // come first.
        foreach (MethodInfo m in type.GetMethods(All & ~BindingFlags.DeclaredOnly).Where(m => m.Name == name.Split('.')[1]).OrderBy(m => m.GetParameters().Length != words))
        {
            ParameterInfo[] ps = m.GetParameters();
            // The last parameter takes the rest of the line. A one-parameter method given "a b c"
            // receives "a b c". The Max is needed because a split count of 0 would return an empty
            // array even when text is present.
            string[] parts = arg.Length == 0 ? new string[0] : arg.Split(' ', Math.Max(ps.Length, 1));
            // A method whose parameters are all PointerEventData can be called with no words, as
            // an event handler would be.
            if (parts.Length != ps.Length && !(parts.Length == 0 && ps.All(p => p.ParameterType == typeof(PointerEventData)))) continue;
            try
            {
                // Missing words become "", which is reached only for PointerEventData parameters.
                object result = m.Invoke(target, ps.Select((p, i) => Value(i < parts.Length ? parts[i] : "", p.ParameterType)).ToArray());
                if (m.ReturnType != typeof(void)) Console.WriteLine(name + " => " + Text(result));
            }
            catch (TargetInvocationException ex) { Engine.LogException(ex.InnerException); }
            return;
        }
        throw new Exception("no method " + name + " for " + arg);
    }

    static object Value(string s, Type type)
    {
        if (type == typeof(string)) return s;
        // Builds the pointer from the current mouse position and its change since lastMouse.
        if (type == typeof(PointerEventData)) return new PointerEventData(EventSystem.current) { position = Input.mousePosition, delta = Input.mousePosition - lastMouse };
        // Objects and components are given as paths, which Target resolves.
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return Target(s, type);
        if (type.IsEnum) return Enum.Parse(type, s);
        if (type == typeof(Vector2) || type == typeof(Vector3))
        {
            // "1,2" gives a vector whose z is 0. Vector2 drops z.
            float[] v = s.Split(',').Select(float.Parse).ToArray();
            var vector = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
            return type == typeof(Vector2) ? (Vector2)vector : vector;
        }
        // PATH:Comp.member... names an object that a component holds, e.g. Managers:CampaignManager.categories.0
        if (!type.IsValueType && s.Contains(':')) return Member(s.Split(':')[0], s.Split(':')[1], out _, out _);
        // Handles numbers and booleans such as "3" or "true".
        return Convert.ChangeType(s, type);
    }

    /// <summary>
    /// Prints null as "null" and collections as bracketed lists, item by item and nested. A string
    /// is printed whole, not as characters.
    /// </summary>
    static string Text(object value) => value == null ? "null"
        : value is IEnumerable items && !(value is string) ? "[" + string.Join(", ", items.Cast<object>().Select(Text)) + "]"
        : value.ToString();
}
