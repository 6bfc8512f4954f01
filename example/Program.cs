/*
 * Runs the game as a text console: it builds a Scene, lets one second pass and prints the state,
 * then reads commands line by line until input ends or the game quits. Run turns each recognised
 * command into Scene calls that move the pointer, press a key, wait or set the volume; Main then
 * lets another second pass, and Print reads the state back off the UI objects. An unrecognised
 * line only prints the command list, and no time passes.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player: builds the scene, runs its frames and turns each typed command into the player's input, then prints the
/// screen as text, read from the objects the game drew on.
/// </summary>
public static class Program
{
    private const string Commands = "commands: left | right | up | hold left|right|up | drop | key 0..6 | key p | wait N | volume V";
    /// <summary>
    /// The order matters: a word's index is cast to Choice.Type and also indexes Scene.Choices and
    /// ChoiceTexts, so left, right and up must stay 0, 1 and 2.
    /// </summary>
    private static readonly string[] Directions = { "left", "right", "up" };
    private static readonly string[] StatNames = { "environment", "resources", "welfare" };
    private static readonly string[] IconNames = { "forest", "money", "smile" };

    public static void Main(string[] args)
    {
        // With the invariant culture, "wait 0.5" parses with a point and numbers print with one,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = new Scene(args.Contains("debug"), args.Contains("removePlayedCards"));
        // One second is ten frames of a tenth of a second, and the first frame runs Awake and
        // Start, so the first print shows a started game.
        scene.Wait(1);
        Print(scene);

        string line;
        // hasQuit is checked before reading, so a quit caused by the last command ends the loop;
        // ReadLine gives null at the end of input.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            if (!Run(scene, line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine(Commands);
            else if (!Application.hasQuit)
            {
                // A second passes after each command, so the bars and the music move.
                scene.Wait(1);
                Print(scene);
            }
        }
        if (Application.hasQuit)
            Console.WriteLine("The game quit.");
    }

    private static bool Run(Scene scene, string[] words)
    {
        KeyCode key;
        float number;
        if (words.Length == 1 && Directions.Contains(words[0]))
        {
            // A bare direction is a whole swipe: the card is held over that choice for half a
            // second, then dropped there.
            scene.Hold((Choice.Type)Array.IndexOf(Directions, words[0]));
            scene.Drop();
        }
        else if (words.Length == 2 && words[0] == "hold" && Directions.Contains(words[1]))
            scene.Hold((Choice.Type)Array.IndexOf(Directions, words[1]));
        else if (words.Length == 1 && words[0] == "drop")
            scene.Drop();
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1] == "p" ? "P" : "Alpha" + words[1], out key) && Enum.IsDefined(key))
            scene.Press(key);
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out number))
            scene.Wait(number);
        else if (words.Length == 2 && words[0] == "volume" && float.TryParse(words[1], out number))
            scene.Volume.value = number;
        else
            return false;
        // True tells Main that a command ran, so a second passes and the screen is printed.
        return true;
    }

    private static void Print(Scene scene)
    {
        if (scene.CardViewer.IsVisible)
        {
            // P0 in the invariant culture prints a fill of 0.5 as "50 %".
            Console.WriteLine($"== Card {scene.CardId.text}: {scene.CardTitle.text}   (card timer {scene.TimerFiller.fillAmount:P0})");
            Console.WriteLine("   " + scene.CardDescription.text);
            for (int i = 0; i < 3; i++)
            {
                if (scene.Choices[i].IsActive)
                    Console.WriteLine($"   {Directions[i]}: {scene.ChoiceTexts[i].text}{(scene.Choices[i].IsVisible ? "   <- shown" : "")}");
            }
            // The same index picks the Image and its name, so IconNames must follow Scene.Icons'
            // order: forest, money, smile.
            string icons = string.Join(" ", Enumerable.Range(0, 3).Where(i => scene.Icons[i].enabled).Select(i => IconNames[i]));
            Console.WriteLine("   icons lit: " + (icons == "" ? "none" : icons));
        }
        else
            Console.WriteLine("== No card");

        Console.WriteLine("Bars: " + string.Join(" | ", Enumerable.Range(0, 3).Select(i => $"{StatNames[i]} {scene.Bars[i].value} (change {scene.ChangeBars[i].value})")));
        Console.WriteLine($"Progress: {scene.Progress.value} / {scene.Progress.maxValue}");
        Console.WriteLine($"Music: main loop {Loop(scene.MainLoop)}, tense loop {Loop(scene.TenseLoop)}");
        // A missing sprite converts to false through Object's bool operator, so it prints "none".
        Console.WriteLine($"Sky: snow {(scene.Snow.activeSelf ? "on" : "off")}, storm {(scene.Storm.activeSelf ? "on" : "off")}, background {(scene.Background.sprite ? scene.Background.sprite.name : "none")}");
        Console.WriteLine("Pause panel: " + (scene.PausePanel.activeSelf ? "open" : "closed"));
    }

    private static string Loop(AudioSource source)
    {
        // "0.##" drops trailing zeros: 0.5 prints "0.5" and 1 prints "1".
        return source.isPlaying ? $"playing at volume {source.volume:0.##}" : "stopped";
    }
}
