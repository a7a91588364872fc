using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's part of a launch: the storage folder, the boot object holding AppDelegate, frames until the launch has
// loaded its scenes, then the pause message that saves the player. Progress is kept in ".save" under the current folder.
static class Program
{
    static bool IsOpen(string name)
    {
        return SceneManager.GetSceneByName(name).isLoaded;
    }

    static int Main()
    {
        Application.persistentDataPath = Path.Combine(Environment.CurrentDirectory, ".save");
        Directory.CreateDirectory(Application.persistentDataPath);

        var boot = new GameObject("AppDelegate");
        boot.AddComponent<AppDelegate>();

        int frames = 0;
        while (!((IsOpen("MainMenu") || IsOpen("OpenBug")) && IsOpen("MenuBack")) && frames < 600)
        {
            Host.Frame(1f / 60f);
            frames++;
        }

        Host.Send(boot, "OnApplicationPause", true);
        Host.Frame(1f / 60f);

        for (int i = 0; i < SceneManager.sceneCount; i++)
            Console.WriteLine("Scene loaded: " + SceneManager.GetSceneAt(i).name);
        Console.WriteLine("Saved to " + Application.persistentDataPath);
        return frames < 600 && Host.Errors.Count == 0 ? 0 : 1;
    }
}
