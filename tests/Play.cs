using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep their singletons and events in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example afresh: a new save folder, sticks at rest, the main menu loaded.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
        Do("stick left 0 0", "stick right 0 0");
        Load(0);
    }

    protected static string SaveFile => Path.Combine(Application.dataPath, "savedata.json");

    protected static int ActiveScene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// Loads a scene as the program does; loading the main menu again stands for a restart.
    /// </summary>
    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Engine.Frame();
    }

    protected static void Do(params string[] commands) => Program.Run(new StringReader(string.Join("\n", commands)));

    protected static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    protected static string[] Shown() => Object.FindObjectsOfType<ScreenController>().Where(s => s.isScreenActive).Select(s => s.name).ToArray();

    protected static string[] Triggers(string name) => Find<Transform>(name).GetComponentInChildren<Animator>().Triggers.ToArray();

    protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
