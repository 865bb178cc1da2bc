using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// LuaBehavior (src/GamePrimaryLua.cs) with scripts the tests ship under Resources/Lua: Awake
    /// creates the shared LuaEnv, loads the script through Loader into the object's own table and
    /// calls awake; Start calls start.
    /// </summary>
    public class LuaTests : IDisposable
    {
        public LuaTests()
        {
            GameHost.NewScene();
            // Each test starts with no LuaEnv, as the program does at its first LuaBehavior.
            LuaBehavior.luaEnv = null;
        }

        public void Dispose()
        {
            if (LuaBehavior.luaEnv != null)
            {
                LuaBehavior.luaEnv.Dispose();
                LuaBehavior.luaEnv = null;
            }
            EngineLoop.Reset();
        }

        /// <summary>What the prefab holds: the script's name and the object's own values.</summary>
        static LuaBehavior NewLuaObject(string luaFile, params Rejection2[] values)
        {
            GameObject go = new GameObject("LuaObject");
            go.SetActive(false);
            LuaBehavior lb = go.AddComponent<LuaBehavior>();
            lb.luaFile = luaFile;
            lb.unityObjects = new List<Rejection>();
            lb.dictionary = new List<Rejection2>(values);
            go.SetActive(true);
            return lb;
        }

        [Fact]
        public void LuaBehaviorRunsAFunctionOfItsScript()
        {
            LuaBehavior lb = NewLuaObject("LuaTestAdd");

            Assert.NotNull(LuaBehavior.luaEnv);
            Assert.Equal(5, lb.table.Get<Func<int, int, int>>("add")(2, 3));
        }

        [Fact]
        public void EachObjectKeepsTheScriptsStateInItsOwnTable()
        {
            LuaBehavior a = NewLuaObject("LuaTestCounter", new Rejection2 { key = "step", value = 2 });
            LuaBehavior b = NewLuaObject("LuaTestCounter", new Rejection2 { key = "step", value = 10 });

            // awake ran on each object with its own gameObject and dictionary values.
            Assert.Equal("counter2", a.gameObject.name);
            Assert.Equal("counter10", b.gameObject.name);
            Func<int> bumpA = a.table.Get<Func<int>>("bump");
            Func<int> bumpB = b.table.Get<Func<int>>("bump");
            Assert.Equal(4, bumpA());
            Assert.Equal(20, bumpB());
            Assert.Equal(6, bumpA());
            // The script's assignments stay in the object's table, not in Lua's globals.
            Assert.Null(LuaBehavior.luaEnv.Global.Get<object>("total"));
        }

        [Fact]
        public void ScriptCoroutineResumesAfterTheWaitItYields()
        {
            LuaBehavior lb = NewLuaObject("LuaTestCounter", new Rejection2 { key = "step", value = 3 });

            EngineLoop.Frame();
            // start ran on the first frame; its coroutine is still waiting.
            Assert.Null(lb.table.Get<object>("waited"));
            lb.table.Get<Func<int>>("bump")();
            EngineLoop.RunFrames(300, () => lb.table.Get<object>("waited") != null);

            Assert.Equal(6, lb.table.Get<int>("waited"));
        }
    }
}
