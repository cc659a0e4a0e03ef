using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the player afresh and drives it with its own commands.
public static class Game
{
    public static string Data;

    // A new run of the player on a data folder (a new one unless given), from the main menu or
    // straight into a level.
    public static void Start(int scene = 0, string data = null)
    {
        // the saves that SaveManager keeps in memory belong to the last run
        foreach (string field in new[] { "_progress", "_options" })
            typeof(SaveManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Data = data ?? Directory.CreateTempSubdirectory().FullName;
        Program.Boot(Data);
        if (scene > 0)
            SceneManager.LoadScene(scene);
        Do("wait 0.3");
    }

    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            Program.Execute(command, output);
        return output.ToString();
    }

    public static void Click(string name, string camera = "")
    {
        Do("aim " + name + " " + camera, "down", "up", "wait 0.1");
    }

    // Presses on an object or point, moves the pointer to a point and lets go; a block is taken by
    // the middle of its front face, and the point lies on that face's plane.
    public static void Drag(string from, string to, string camera = "")
    {
        Do("aim " + from + " " + camera, "down", "aim " + to + " " + camera, "wait 0.3", "up", "wait 0.1");
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static Vector3 Pos(string name) { return Find(name).transform.position; }
    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }
    public static AudioSource Sfx { get { return Find("Audio").GetComponent<AudioSource>(); } }

    public static void Near(float expected, float actual, float within = 0.01f)
    {
        Assert.InRange(actual, expected - within, expected + within);
    }

    public static void NearAngle(float expected, float actual)
    {
        Near(0f, ((actual - expected) % 360f + 540f) % 360f - 180f, 1f);
    }

    public static void At(string name, float x, float y, float z)
    {
        Assert.True(Pos(name) == new Vector3(x, y, z), name + " is at " + Pos(name));
    }
}
