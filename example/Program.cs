using System;
using System.IO;
using UnityEngine;

// The host program: sets what the device would give Application, loads the start scene, runs some
// seconds of frames, then prints what is on screen and what was saved.
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: Example <save folder> [package file with assets/time<race><nn>]");
            return 2;
        }
        Application.persistentDataPath = Path.GetFullPath(args[0]);
        Application.dataPath = args.Length > 1 ? Path.GetFullPath(args[1]) : "";
        Application.version = "1.0";
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 1080;
        Screen.height = 1920;

        string races = Path.Combine(Application.persistentDataPath, "Races");
        int before = Directory.Exists(races) ? Directory.GetFiles(races).Length : 0;
        Scene.Build();
        for (int i = 0; i < 150; i++)
        {
            Application.RunFrame(1 / 30f);
        }

        int after = Directory.Exists(races) ? Directory.GetFiles(races).Length : 0;
        Console.WriteLine("Screen: " + UIScreenController.Instance.CurrentScreen);
        Console.WriteLine("Popup: " + (UIScreenController.Instance.TopPopup ?? "none"));
        Console.WriteLine("Race recordings copied this start: " + (after - before) + ", in the save folder: " + after
            + " (all copied: " + PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0) + ")");
        Console.WriteLine("Coins: " + GameDataInfo.Instance.amountOfCoins + ", keys: " + GameDataInfo.Instance.amountOfKeys);
        foreach (var f in Directory.GetFiles(Application.persistentDataPath))
        {
            Console.WriteLine("Saved: " + Path.GetFileName(f));
        }
        return 0;
    }
}
