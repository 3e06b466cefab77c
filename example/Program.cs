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

        // The boot scene: InitAll first, then the scripts that read what it loaded, then the loaders,
        // which fall back to local data when no server answers.
        var boot = new GameObject("InitAll");
        boot.AddComponent<InitAll>();
        boot.AddComponent<DateChange>();
        foreach (Type loader in new[] { typeof(GetSignList), typeof(LoadServerConfig), typeof(CheckLogin), typeof(CheckUpdate),
            typeof(GetCarConfig), typeof(GetRacerConfig), typeof(GetShopList), typeof(GetLotteryList), typeof(GetTaskList),
            typeof(GetNoticeList), typeof(GetMailList), typeof(UploadData) })
        {
            boot.AddComponent(loader);
        }
        for (int frame = 0; frame < 90; frame++)
        {
            UnityHost.RunFrames(1);
            System.Threading.Thread.Sleep(10); // real time for the requests
        }

        var user = DataManager.getUserData();
        Console.WriteLine("gold " + user.GoldNumber + ", diamonds " + user.DiamondNumber + ", gas " + user.gasNumber + "/" + user.maxGas);
        Console.WriteLine("cars: " + string.Join(", ", CarDataManager.GetOwnCarList().Select(c => c.id + " " + c.name)));
        var racer = RacerDataManager.GetCurrentRacer();
        Console.WriteLine("racer: " + (racer == null ? "none" : racer.id + " " + racer.name));
        Console.WriteLine("mails: " + MailDataManager.mailList.Count);
        Console.WriteLine("account: " + (NormalRaceInfo.isLogin ? DataManager.GetAccountInfo().UserId : "offline"));
    }
}
