/*
 * Runs the game headless from text commands. Main makes the data folder if needed, registers the
 * scene builders, asks for scene 0 and steps one frame so that request is carried out, then passes
 * standard input to Run. Run splits each line into words and matches them against a fixed set of
 * commands: set a stick, press a button, click a named button, step frames, or print a summary of
 * the scene. It stops when input ends or when Application.quitting is raised.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's loop: loads the main menu, then reads one command a line until the input ends or
/// the game quits. Its argument is the folder used as Application.dataPath.
/// </summary>
public static class Program
{
    private const string LEFT_STICK = "<Gamepad>/leftStick";
    private const string RIGHT_STICK = "<Gamepad>/rightStick";

    public static void Main(string[] args)
    {
        // CreateDirectory returns the folder's info whether or not it already existed, and
        // FullName makes a relative argument absolute.
        Application.dataPath = Directory.CreateDirectory(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory()).FullName;
        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only records the request; this frame lays out scene 0 at its end and runs the
        // Start methods.
        Engine.Frame();
        Run(Console.In);
    }

    /// <summary>
    /// Commands: stick left|right X Y, press south|start, click NAME, wait N, look.
    /// </summary>
    public static void Run(TextReader input)
    {
        bool quit = false;
        // The handler is kept in a variable so the same delegate can be removed after the loop.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        string line;
        // The flag is tested before each read, so a command that quits stops the loop before
        // another line is taken.
        while (!quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words)
            {
                // Invariant culture makes "0.5" parse the same in every locale. "stick left 0 1"
                // sets the left stick to (0, 1); a number that does not parse falls through to the
                // unknown-command branch.
                case ["stick", "left" or "right", var x, var y] when float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out float stickX)
                                                                  && float.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out float stickY):
                    InputSystem.Set(words[1] == "left" ? LEFT_STICK : RIGHT_STICK, new Vector2(stickX, stickY));
                    break;
                case ["press", "south" or "start"]:
                    InputSystem.Press(words[1] == "south" ? "<Gamepad>/buttonSouth" : "<Gamepad>/start");
                    break;
                case ["click", var name]:
                    Click(name);
                    break;
                // "wait 10" steps 10 frames, or 0.2 s of game time at 0.02 s a frame; a negative
                // count steps none.
                case ["wait", var count] when int.TryParse(count, out int frames):
                    for (int i = 0; i < frames; i++)
                        Engine.Frame();
                    break;
                case ["look"]:
                    Look();
                    break;
                // A blank line splits into no words and does nothing.
                case []:
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line.Trim());
                    break;
            }
        }
        Application.quitting -= onQuit;
    }

    /// <summary>
    /// The enabled camera with the highest m_Priority wins. Ties go to the first one found, because
    /// OrderByDescending is stable. With no enabled camera the result is null, and Look then prints
    /// an empty name.
    /// </summary>
    public static CinemachineVirtualCamera LiveCamera() =>
        Object.FindObjectsOfType<CinemachineVirtualCamera>().Where(c => c.enabled).OrderByDescending(c => c.m_Priority).FirstOrDefault();

    private static void Click(string name)
    {
        // Every button with that name is collected, and Any clicks them in turn until one runs its
        // onClick.
        Button[] buttons = Object.FindObjectsOfType<Button>().Where(b => b.name == name).ToArray();
        if (buttons.Length == 0)
            Console.WriteLine("No button named " + name);
        else if (!buttons.Any(b => b.Click()))
            Console.WriteLine(name + " cannot be clicked");
    }

    private static void Look()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        Console.WriteLine("screens: " + string.Join(" ", Object.FindObjectsOfType<ScreenController>().Where(s => s.isScreenActive).Select(s => s.name)));
        // A slot counts as shown while its alpha is above 0. Slots start at 0.
        Console.WriteLine("slots: " + string.Join(" ", Object.FindObjectsOfType<InventoryItemSlotController>().Where(s => s.itemInfo.alpha > 0f).Select(s => s.name)));
        Console.WriteLine("controls: " + InputManager.Instance.GetControlsType());
        Console.WriteLine("camera: " + LiveCamera()?.name);
        foreach (Collider collider in Object.FindObjectsOfType<Collider>())
        {
            Animator animator = collider.GetComponentInChildren<Animator>();
            // The animator may be on the collider's object or below it. Triggers stay listed until
            // they are reset.
            Console.WriteLine(collider.name + " " + collider.transform.position + (animator == null ? "" : " " + string.Join(" ", animator.Triggers)));
        }
    }
}
