using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using B83.Win32;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityHost;

namespace Velletra.Example
{
    /// <summary>
    /// Plays the Unity player's part: loads the app's prefabs, creates each scene's root objects
    /// when the code loads that scene, hands the command line to the program (Unity passes it on
    /// unchanged) and runs the player loop until the program quits. Nothing is drawn: "show"
    /// prints what the screen would show, "wait" waits until it shows a text, "highlighted" until
    /// something in the room is drawn highlighted; "click", "type", "point", "key", "wheel", "drop"
    /// and "quit" act as the user would.
    /// </summary>
    public static class Program
    {
        /// <summary>The build's scenes: the boot scene (LoadingScript) and the main scene it loads.</summary>
        public static readonly string[] Scenes = { "Boot", "Main" };

        /// <summary>The version this build of the client carries (its window title names it too).</summary>
        public const string BuildVersion = "2025.1.22";

        /// <summary>The shader the app draws an object's highlight with (a ping over it).</summary>
        private const string HighlightShader = "Velletra/Highlight";

        private static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();

        /// <summary>The first start's arguments, which a restarted player (started without any) takes over.</summary>
        private const string RestartArguments = "VELLETRA_EXAMPLE_ARGS";

        /// <summary>
        /// velletra-example [link] [--show] [--profile dir]: the link (first, e.g.
        /// priravik://127.0.0.1:5080/open) sets the server host; --show prints the screen whenever it
        /// changes; --profile keeps the user's saved data (PlayerPrefs, content) in that folder.
        /// </summary>
        public static int Main(string[] args)
        {
            // The client restarts its player (XR device choice) as the executable beside its data
            // folder, <name>_Data, with no arguments: that is this program (see Example.csproj), which
            // then takes the arguments of the start that restarted it from its environment.
            string saved = Environment.GetEnvironmentVariable(RestartArguments);
            bool restarted = args.Length == 0 && saved != null;
            if (restarted)
                args = JsonSerializer.Deserialize<string[]>(saved);
            Environment.SetEnvironmentVariable(RestartArguments, JsonSerializer.Serialize(args));
            bool follow = args.Contains("--show");
            int profile = Array.IndexOf(args, "--profile");
            if (profile >= 0 && profile + 1 < args.Length)
                Application.persistentDataPath = Path.GetFullPath(args[profile + 1]);
            Boot(FindPrefabFolder());
            // The player's own data folder (Boot's is the prefabs' folder), with the StreamingAssets
            // copied into it (see Example.csproj).
            Application.dataPath = Path.Combine(AppContext.BaseDirectory, typeof(Program).Assembly.GetName().Name + "_Data").Replace('\\', '/');
            // The client reads its link from the process's command line, which the restart left
            // empty: the first start's link is handed to it before the first frame, as that would be.
            if (restarted)
                CommandLineArgHandler.HandleCommandLineArguments(new[] { Environment.GetCommandLineArgs()[0] }.Concat(args).ToArray());

            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    commands.Enqueue(line);
                commands.Enqueue("quit");
            }) { IsBackground = true };
            reader.Start();

            string lastScreen = null, pending = null;
            var deadline = DateTime.MinValue;
            Player.Run(() =>
            {
                // One command a frame. A click, typing or wait whose control or text is not on the
                // screen yet waits for it (up to a minute), as a user waits for the screen to show it.
                if (pending == null && commands.TryDequeue(out pending))
                    deadline = DateTime.UtcNow.AddMinutes(1);
                if (pending != null)
                {
                    string result = Execute(pending);
                    if (!result.StartsWith("no ") || DateTime.UtcNow > deadline)
                    {
                        Console.WriteLine(result);
                        pending = null;
                    }
                }
                if (follow)
                {
                    string screen = ScreenReader.Read();
                    if (screen != lastScreen)
                        Console.WriteLine(lastScreen = screen);
                }
                return false;
            });
            return 0;
        }

        /// <summary>
        /// Registers the app's prefabs and queues the boot scene, as the player does when it
        /// starts; the first frame loads it.
        /// </summary>
        public static void Boot(string prefabFolder)
        {
            // Prefab data names the app's component types: the app and the libraries it uses must
            // be loaded before the prefabs are read.
            var app = Assembly.Load("Velletra");
            foreach (var reference in app.GetReferencedAssemblies())
                Assembly.Load(reference);

            // The build's player settings.
            Application.productName = "PriraVik";
            Application.version = BuildVersion;
            // The player's data folder (its StreamingAssets ship beside the prefabs).
            Application.dataPath = Path.GetDirectoryName(prefabFolder);

            Player.EnsureInitialized();
            PrefabLoader.RegisterFolder(prefabFolder);
            Player.BuildScenes = Scenes;
            Player.SceneLoader = CreateSceneRoots;
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// A scene's root objects are the prefabs under Scenes/&lt;scene name&gt;/, created in name
        /// order; each keeps its prefab's name, as objects placed in a scene do.
        /// </summary>
        private static void CreateSceneRoots(int buildIndex, string sceneName)
        {
            foreach (var root in Resources.LoadAll<GameObject>("Scenes/" + sceneName).OrderBy(r => r.name, StringComparer.Ordinal))
                UnityEngine.Object.Instantiate(root).name = root.name;
        }

        /// <summary>The prefab data ships with the app, in 002_Velletra/Prefabs beside its sources.</summary>
        public static string FindPrefabFolder()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "002_Velletra", "Prefabs");
                    if (Directory.Exists(candidate))
                        return candidate;
                }
            }
            throw new DirectoryNotFoundException("002_Velletra/Prefabs not found above " + AppContext.BaseDirectory);
        }

        /// <summary>
        /// show | wait &lt;text&gt; | highlighted | click &lt;label&gt; | type &lt;field&gt; &lt;text&gt; |
        /// point &lt;x&gt; &lt;y&gt; | key &lt;key&gt; down|up | wheel &lt;notches&gt; | drop &lt;file&gt; [&lt;file&gt;…] | quit.
        /// Clicks and typing go through the mouse and keyboard, over the following frames; "point" moves
        /// the mouse to that screen point (pixels from the bottom left) and a key stays held from its
        /// "down" to its "up" (Mouse0 clicks there, W walks, G pings); "wheel" turns the mouse wheel
        /// there (positive away from the user) and "drop" drops the files on the window there, as the
        /// operating system does.
        /// </summary>
        public static string Execute(string command)
        {
            var parts = command.Trim().Split(' ', 2);
            switch (parts[0])
            {
                case "":
                    return string.Empty;
                case "show":
                    return ScreenReader.Read();
                case "wait":
                    return parts.Length > 1 && ScreenReader.Read().Contains(parts[1]) ? "shown " + parts[1] : "no text " + (parts.Length > 1 ? parts[1] : "");
                case "click":
                    return parts.Length > 1 && ScreenReader.Click(parts[1]) ? "clicked " + parts[1] : "no button " + (parts.Length > 1 ? parts[1] : "");
                case "type":
                    // A field's name may hold spaces ("Local Server"): the longest leading words that name a shown field.
                    var words = parts.Length > 1 ? parts[1].Split(' ') : new string[0];
                    for (int n = words.Length - 1; n > 0; n--)
                        if (ScreenReader.Type(string.Join(' ', words, 0, n), string.Join(' ', words, n, words.Length - n)))
                            return "typed into " + string.Join(' ', words, 0, n);
                    return "no field " + (words.Length > 0 ? words[0] : "");
                case "highlighted":
                    var shown = UnityEngine.Object.FindObjectsOfType<Renderer>()
                        .Where(r => r.sharedMaterials.Any(m => m != null && m.shader != null && m.shader.name == HighlightShader))
                        .Select(r => r.name).Distinct().ToArray();
                    return shown.Length > 0 ? "highlighted " + string.Join(", ", shown) : "no highlight";
                case "point":
                    var at = parts.Length > 1 ? parts[1].Split(' ') : new string[0];
                    if (at.Length == 2 && float.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && float.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                    {
                        HostInput.SetMousePosition(new Vector2(x, y));
                        return "point " + parts[1];
                    }
                    goto default;
                case "key":
                    var key = parts.Length > 1 ? parts[1].Split(' ') : new string[0];
                    if (key.Length == 2 && Enum.TryParse(key[0], true, out KeyCode code) && (key[1] == "down" || key[1] == "up"))
                    {
                        HostInput.SetKey(code, key[1] == "down");
                        return "key " + parts[1];
                    }
                    goto default;
                case "wheel":
                    if (parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var notches))
                    {
                        HostInput.Scroll(new Vector2(0, notches));
                        return "wheel " + parts[1];
                    }
                    goto default;
                case "drop":
                    // The operating system's drop point is in client pixels from the window's top left.
                    // A path with spaces is given in double quotes.
                    var files = parts.Length > 1 ? System.Text.RegularExpressions.Regex.Matches(parts[1], "\"([^\"]*)\"|\\S+").Select(m => Path.GetFullPath(m.Groups[1].Success ? m.Groups[1].Value : m.Value)).ToList() : new List<string>();
                    if (files.Count == 0)
                        goto default;
                    UnityDragAndDropHook.DropFiles(files, new POINT((int)Input.mousePosition.x, Screen.height - (int)Input.mousePosition.y));
                    return "dropped " + files.Count + " files";
                case "quit":
                    Application.Quit();
                    return "quitting";
                default:
                    return "commands: show | wait <text> | highlighted | click <label> | type <field> <text> | point <x> <y> | key <key> down|up | wheel <notches> | drop <file> [<file>…] | quit";
            }
        }
    }
}
