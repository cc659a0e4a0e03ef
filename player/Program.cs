// The start: does the engine's part of running the game and no more. It registers what a Unity build
// carries (layers, the Connector prefab, the scenes, the data folder), loads scene 0, then runs
// frames and takes typed commands from standard input, one a line (README.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game headless: Main picks a save folder, Boot resets the engine, registers what a build
/// would carry and loads scene 0, and each line read afterwards goes through Execute. Commands
/// change Input and then call Engine.Step, so the game sees each one only inside the frame that
/// follows; aim, show, quit and unknown words run no frame. The loop ends on quit, at the end of
/// input, or once the game sets Application.quitRequested.
/// </summary>
public static class Program
{
    // Saves go to this folder of the user's, or where the variable points.
    public const string DataVariable = "BLOCKS_DATA";

    public static void Main()
    {
        string data = Environment.GetEnvironmentVariable(DataVariable);
        // An unset or empty variable falls back to LocalApplicationData/block-puzzle.
        if (string.IsNullOrEmpty(data))
            data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "block-puzzle");
        Boot(data);
        string line;
        // quitRequested is tested before reading, so no line is consumed after the game quits; all
        // the work happens in Execute, hence the empty body.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && Execute(line, Console.Out))
        {
        }
    }

    public static void Boot(string dataFolder)
    {
        // Reset comes first, so a second Boot starts from no objects, scenes or registrations.
        Engine.Reset();
        LayerMask.AddLayer(Scenes.BlocksLayer, "Blocks");
        LayerMask.AddLayer(Scenes.MenuLayer, "Menu");
        Resources.Register("Prefabs", Scenes.Connector());
        // Build index 0 is the menu, told how many levels exist; level k then gets build index k.
        // The lambda delays building until the scene is loaded.
        SceneManager.AddScene(() => Scenes.MainMenu(Scenes.Levels.Length));
        foreach (Action level in Scenes.Levels)
            SceneManager.AddScene(level);
        Directory.CreateDirectory(dataFolder);
        // Trailing slashes are trimmed, as Unity's persistentDataPath has none.
        Application.persistentDataPath = Path.GetFullPath(dataFolder).TrimEnd('/');
        SceneManager.LoadScene(0);
        // Step ends with SceneManager.LoadPending, so the scene is built in this frame and its
        // behaviours run Start on the next one.
        Engine.Step();
    }

    // Runs one command; false once the program should end.
    public static bool Execute(string line, TextWriter output)
    {
        // Empty entries are dropped, so repeated spaces are harmless, but only spaces separate
        // words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        switch (words[0])
        {
            case "aim":
                Aim(words, output);
                break;
            case "down":
                // The press is visible to exactly this frame's OnMouseDown and Update calls.
                Input.PressMouse();
                Engine.Step();
                break;
            case "up":
                Input.ReleaseMouse();
                Engine.Step();
                break;
            case "key":
                KeyCode key;
                // Enum.TryParse is case-sensitive, so "key Escape" works and "key escape" prints
                // the error.
                if (words.Length > 1 && Enum.TryParse(words[1], out key))
                {
                    Input.PressKey(key);
                    Engine.Step();
                }
                else
                    output.WriteLine("no such key");
                break;
            case "wait":
                // At 60 frames a second, "wait 0.5" runs 30 frames; no argument, zero or a
                // negative value still runs one.
                int frames = words.Length > 1 ? (int)Math.Round(Number(words[1]) * 60f) : 1;
                for (int i = 0; i < Math.Max(1, frames) && !Application.quitRequested; i++)
                    Engine.Step();
                break;
            case "show":
                Show(words.Length > 1 ? words[1] : null, output);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("commands: aim NAME [CAMERA] | aim X Y Z [CAMERA] | down | up | key NAME | wait SECONDS | show [NAME] | quit");
                break;
        }
        // Returns false after any command that led the game to quit, not only after quit.
        return !Application.quitRequested;
    }

    private static float Number(string word)
    {
        // The invariant culture reads "0.5" the same everywhere; other text makes float.Parse
        // throw FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Puts the pointer on a world point, or on the centre of the nearest object of that name in
    // front of the camera.
    private static void Aim(string[] words, TextWriter output)
    {
        float unused;
        // It is the point form only with at least four words and a numeric second word, so "aim 1
        // 2" looks for an object named "1". The camera name is then word 4, as in "aim 1 2 3
        // MenuCam", else word 2.
        bool point = words.Length >= 4 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out unused);
        int cameraWord = point ? 4 : 2;
        Camera cam = Camera.main;
        if (words.Length > cameraWord)
        {
            GameObject holder = GameObject.Find(words[cameraWord]);
            cam = holder == null ? null : holder.GetComponent<Camera>();
        }
        // A bare "aim" lands here too and gets the same message.
        if (cam == null || words.Length < 2)
        {
            output.WriteLine("no such camera");
            return;
        }
        Vector3 target;
        if (point)
            target = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
        else
        {
            float nearest = float.PositiveInfinity;
            target = Vector3.zero;
            foreach (GameObject o in Engine.Objects())
            {
                Vector3 centre = Centre(o);
                float distance = (centre - cam.transform.position).magnitude;
                // Only active objects of that name whose centre has positive depth are candidates,
                // and the closest one to the camera wins.
                if (o.name == words[1] && o.activeInHierarchy && cam.WorldToScreenPoint(centre).z > 0f && distance < nearest)
                {
                    nearest = distance;
                    target = centre;
                }
            }
            if (float.IsPositiveInfinity(nearest))
            {
                output.WriteLine("nothing named " + words[1] + " in front of " + cam.name);
                return;
            }
        }
        Vector3 screen = cam.WorldToScreenPoint(target);
        // The screen depth is dropped; the pointer keeps only pixel x and y.
        Input.mousePosition = new Vector3(screen.x, screen.y, 0f);
    }

    private static Vector3 Centre(GameObject o)
    {
        // The collider's centre comes first, so an offset block such as the long block is aimed at
        // its middle, not its pivot.
        BoxCollider box = o.GetComponent<BoxCollider>();
        if (box != null)
            return o.transform.TransformPoint(box.center);
        Renderer renderer = o.GetComponent<Renderer>();
        return renderer != null ? renderer.bounds.center : o.transform.position;
    }

    private static void Show(string name, TextWriter output)
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject o in Engine.Objects())
        {
            if (!o.activeInHierarchy || (name != null && o.name != name))
                continue;
            StringBuilder line = new StringBuilder(PathOf(o.transform));
            line.Append(" pos " + o.transform.position + " rot " + o.transform.rotation.eulerAngles + " scale " + o.transform.localScale);
            Renderer renderer = o.GetComponent<Renderer>();
            if (renderer != null)
                line.Append(" colour " + renderer.material.color);
            Text text = o.GetComponent<Text>();
            if (text != null)
                line.Append(" text \"" + text.text + "\" textcolour " + text.color);
            TextMesh mesh = o.GetComponent<TextMesh>();
            if (mesh != null)
                line.Append(" text \"" + mesh.text + "\"");
            Image image = o.GetComponent<Image>();
            if (image != null)
                line.Append(" image " + image.color);
            AudioSource audio = o.GetComponent<AudioSource>();
            if (audio != null)
                line.Append(string.Format(CultureInfo.InvariantCulture, " audio {0} volume {1:F2} last {2}", audio.isPlaying ? "playing" : "stopped",
                    audio.volume, audio.lastOneShot == null ? "none" : audio.lastOneShot.name + " at " + audio.lastOneShotVolume.ToString("F2", CultureInfo.InvariantCulture)));
            output.WriteLine(line);
        }
    }

    private static string PathOf(Transform t)
    {
        // Joins names from the root down, as in "MainMenuManager/MenuCamera/MenuCam".
        return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    }
}
