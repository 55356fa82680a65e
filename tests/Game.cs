using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as play/ does, with no save, and runs the player's commands through it.
/// </summary>
public abstract class Game
{
    readonly StringWriter output = new StringWriter();

    protected Game()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Application.quitting = false;
        AdsCaller.showVideo = AdsCaller.showInterstitial = false;
    }

    protected static void Start(int scene) => Play.Start(scene);

    // What the commands print.
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands)
            Play.Command(command);
        return output.ToString();
    }

    protected static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
}
