// The start: does Unity's part for the boot scene (there is no scene file here). It sets the stand-in engine's
// data folder, creates the boot scene's script objects, runs frames and prints what the player then has.
// Usage: dotnet run --project example -- [data folder]   (GAME_SERVER_URL points the loaders at stubs/GameServer)
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        string dataDir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "race-data");
        Directory.CreateDirectory(dataDir);
        UnityHost.SetFolders(dataDir);

        // The boot scene: InitAll first, then the scripts that read what it loaded.
        var boot = new GameObject("InitAll");
        boot.AddComponent<InitAll>();
        boot.AddComponent<DateChange>();
        UnityHost.RunFrames(90);

        var user = DataManager.getUserData();
        Console.WriteLine("gold " + user.GoldNumber + ", diamonds " + user.DiamondNumber + ", gas " + user.gasNumber + "/" + user.maxGas);
        Console.WriteLine("cars: " + string.Join(", ", CarDataManager.GetOwnCarList().Select(c => c.id + " " + c.name)));
        var racer = RacerDataManager.GetCurrentRacer();
        Console.WriteLine("racer: " + (racer == null ? "none" : racer.id + " " + racer.name));
        Console.WriteLine("mails: " + MailDataManager.mailList.Count);
    }
}
