// The host's part, as the Unity player would do it: starts the game's server stand-in, creates the
// scene's first GameObject with the program's start class (GameStart) on it, runs the engine
// stand-in's frame loop for a bounded time and exits 0 once UIManager has loaded the first panel.
using System;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        GameServer.GameServerStub server = new GameServer.GameServerStub();
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        // The fixed addresses the code names (order authentication) answer from this machine too.
        Environment.SetEnvironmentVariable("GAME_SERVER_HOSTS", "trade.example:5000");
        Console.WriteLine("server stand-in at " + server.Url);
        try
        {
            EngineLoop.SleepMillisecondsPerFrame = 5;
            new GameObject("GameStart").AddComponent<GameStart>();
            int frames = EngineLoop.RunFrames(600, () => FirstPanel() != null || Application.QuitRequested);
            BasePanel panel = FirstPanel();
            if (panel == null)
            {
                Console.WriteLine("no panel came up after " + frames + " frames");
                return 1;
            }
            // More frames so the panel's own Start and OnEnter show in the log.
            EngineLoop.RunFrames(60);
            Console.WriteLine("first panel loaded: " + panel.GetType().Name + " under " + panel.transform.parent.name + " after " + frames + " frames");
            return 0;
        }
        finally
        {
            EngineLoop.Reset();
            server.Stop();
        }
    }

    /// <summary>The first panel that UIManager has loaded: an object under PopLayer carrying a BasePanel.</summary>
    static BasePanel FirstPanel()
    {
        GameObject popLayer = GameObject.Find("PopLayer");
        if (popLayer == null) return null;
        foreach (Transform child in popLayer.transform)
        {
            BasePanel panel = child.GetComponent<BasePanel>();
            if (panel != null) return panel;
        }
        return null;
    }
}
