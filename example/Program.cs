using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does Unity's part for the scripts in src/: opens the game scene, then reads the player's commands
/// from standard input (click N, wait S, start, load N) and prints the scene after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.SceneBuilder = Scenes.Build;
        Engine.Load(1);
        Console.WriteLine(Scenes.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Scenes.Show());
        }
    }

    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                Scenes.Towers[int.Parse(words[1])].GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
                break;
            case "wait":
                Engine.Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "start":
                Scenes.StartOptions.StartGame();
                break;
            case "load":
                Engine.Load(int.Parse(words[1]));
                break;
            default:
                Console.WriteLine("commands: click N, wait S, start, load N");
                break;
        }
    }
}
