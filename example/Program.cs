// The start: does the engine's part for the loading scene and no more. It starts the game-server
// stand-in, builds the loading scene's objects, runs frames until the scene asks for the menu and
// prints what the player has.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static int Main()
    {
        using (var server = Stubs.GameServer.Start())
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            bool menu = false;
            EngineHost.RegisterScene("loading", BuildLoading);
            EngineHost.RegisterScene("menu", () => menu = true);
            SceneManager.LoadScene("loading");
            for (int i = 0; i < 3000 && !menu; i++)
            {
                EngineHost.Frame();
            }
            if (!menu)
            {
                Console.Error.WriteLine("The loading scene never asked for the menu.");
                return 1;
            }
            // Frames for the login's answer from the server stand-in.
            EngineHost.Frames(30);

            var player = DataStorage.Player;
            Console.WriteLine("Coins: " + player.Coins + ", jems: " + player.Jems);
            Console.WriteLine("Flyers: " + string.Join(", ", player.Bugs.Select(b => b.Id)));
            Console.WriteLine("Daily tasks: " + string.Join(", ", player.Tasks.Select(t => t.Type + " " + t.Value)));
            Console.WriteLine("Arcade tasks: " + string.Join(", ", player.ArcadeTasks.Select(t => t.Task.Type + " " + t.Task.Value)));
            Console.WriteLine("Language: " + Lang.Instance.CurLang);
            return 0;
        }
    }

    /// <summary>
    /// The loading scene's objects: the data loader, the context with its screen and the
    /// publisher singletons.
    /// </summary>
    public static void BuildLoading()
    {
        new GameObject("DataLoader").AddComponent<DataLoader>();
        var context = new GameObject("LoadingContext");
        var screen = new GameObject("loading");
        screen.transform.SetParent(context.transform);
        screen.AddComponent<LoadingWnd>();
        context.AddComponent<LoadingContext>();
        new GameObject("PrileTor").AddComponent<PrileTor>();
        new GameObject("TaldaTo").AddComponent<TaldaTo>();
        new GameObject("MJSDK").AddComponent<MJSDK>();
    }
}
