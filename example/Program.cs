// The host's part, as the Unity player would do it: starts the game's server stand-in, creates the
// scene's first GameObject with the program's start class (GameStart) on it, runs the engine
// stand-in's frame loop for a bounded time and exits 0 once UIManager has loaded the first panel.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        GameServer.GameServerStub server = new GameServer.GameServerStub();
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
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
            // A few more frames so the panel's own start-up shows in the log.
            EngineLoop.RunFrames(30);
            Console.WriteLine("first panel loaded: " + panel.GetType().Name + " under " + panel.transform.parent.name + " after " + frames + " frames");
            return 0;
        }
        finally
        {
            EngineLoop.Reset();
            server.Stop();
        }
    }

    /// <summary>The panel on top of UIManager's stack: pushed there once its OnEnter has run.</summary>
    static BasePanel FirstPanel()
    {
        UIManager ui = UIManager.Instance;
        if (ui == null) return null;
        FieldInfo stackField = typeof(UIManager).GetField("panelStack", BindingFlags.Instance | BindingFlags.NonPublic);
        ICollection stack = stackField.GetValue(ui) as ICollection;
        if (stack == null || stack.Count == 0) return null;
        foreach (BasePanel p in stack) return p;
        return null;
    }
}
