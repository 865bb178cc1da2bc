using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// What the example does for each test: the server stand-in on a free port with the game's
    /// address setting pointing at it, saved data in a fresh folder, and a clean scene.
    /// </summary>
    public static class GameHost
    {
        static GameServer.GameServerStub server;

        public static GameServer.GameServerStub Server
        {
            get
            {
                if (server == null)
                {
                    server = new GameServer.GameServerStub();
                    server.Start();
                    Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
                    // The fixed addresses the code names (order authentication) answer from this machine too.
                    Environment.SetEnvironmentVariable("GAME_SERVER_HOSTS", "trade.example:5000");
                }
                return server;
            }
        }

        /// <summary>Clears the scene and the saved data; the server keeps running.</summary>
        public static void NewScene()
        {
            GameServer.GameServerStub s = Server;
            EngineLoop.Reset();
            EngineLoop.SleepMillisecondsPerFrame = 4;
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = dir;
        }

        /// <summary>Starts the program as the example does and runs frames until a panel stands under PopLayer.</summary>
        public static BasePanel StartGame(Action beforeStart = null)
        {
            NewScene();
            return Launch(beforeStart);
        }

        /// <summary>Starts the program again in a clean scene on the save folder of the run before (as a second launch of the app).</summary>
        public static BasePanel RestartGame()
        {
            EngineLoop.Reset();
            EngineLoop.SleepMillisecondsPerFrame = 4;
            return Launch(null);
        }

        static BasePanel Launch(Action beforeStart)
        {
            GameObject start = new GameObject("GameStart");
            start.SetActive(false);
            start.AddComponent<GameStart>();
            if (beforeStart != null)
            {
                beforeStart();
            }
            start.SetActive(true);
            EngineLoop.RunFrames(300, () => LoadedPanel() != null);
            return LoadedPanel();
        }

        /// <summary>The first object under PopLayer that carries a panel.</summary>
        public static BasePanel LoadedPanel()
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

        /// <summary>The panel on top of UIManager's stack (pushed once its OnEnter has run).</summary>
        public static BasePanel TopPanel()
        {
            UIManager ui = UIManager.Instance;
            if (ui == null) return null;
            ICollection stack = typeof(UIManager).GetField("panelStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui) as ICollection;
            if (stack == null || stack.Count == 0) return null;
            foreach (BasePanel p in stack) return p;
            return null;
        }

        public static int StackCount()
        {
            ICollection stack = typeof(UIManager).GetField("panelStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIManager.Instance) as ICollection;
            return stack == null ? 0 : stack.Count;
        }
    }
}
