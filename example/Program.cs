// The start: does the engine's part (scenes, frames, input) and prints what the player would see.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Scenes.BuildStartScene();
        Host.Seconds(3.5f);
        Console.WriteLine("scene: " + Host.CurrentScene);
    }
}
