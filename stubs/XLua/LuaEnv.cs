// Stand-in for xLua's LuaEnv: xLua (a native Lua 5.3 with C# bindings) is not available here.
// The Lua work is handed to MoonSharp, a managed Lua interpreter: one MoonSharp Script per LuaEnv,
// with require served by the loaders added here, the CS table (C# types by full name), typeof and
// xLua's own xlua.util module. C# objects reach Lua through MoonSharp's reflection, not through
// xLua's generated wraps.
using System;
using System.Collections.Generic;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Loaders;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        internal readonly Script script;
        readonly LuaTable global;
        readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        readonly Dictionary<string, LuaDLL.lua_CSFunction> buildin = new Dictionary<string, LuaDLL.lua_CSFunction>();
        bool disposed;

        public LuaEnv()
        {
            LuaInterop.Setup();
            script = new Script(CoreModules.Preset_Complete);
            script.Options.DebugPrint = s => UnityEngine.Debug.Log("LUA: " + s);
            script.Options.ScriptLoader = new EnvScriptLoader(this);
            global = new LuaTable(this, script.Globals);
            LuaInterop.InstallGlobals(this);
        }

        public LuaTable Global
        {
            get { return global; }
        }

        /// <summary>
        /// Registers a library written in C against the native Lua API. Its name is known to require,
        /// but it cannot be opened here: requiring it raises a Lua error.
        /// </summary>
        public void AddBuildin(string name, LuaDLL.lua_CSFunction initer)
        {
            CheckLive();
            buildin[name] = initer;
        }

        /// <summary>
        /// Adds a loader that require asks, in the order added, after the built-in libraries. It
        /// returns the module's text (UTF-8) or null when it has no file of that name, and may change
        /// filepath to the name the chunk is shown under.
        /// </summary>
        public void AddLoader(CustomLoader loader)
        {
            CheckLive();
            customLoaders.Add(loader);
        }

        /// <summary>
        /// Runs chunk with env as its global environment (the LuaEnv's globals when null) and gives
        /// the chunk's return values, or null when it returns nothing.
        /// </summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            CheckLive();
            DynValue ret;
            try
            {
                ret = script.DoString(chunk ?? string.Empty, env == null ? script.Globals : env.table, chunkName);
            }
            catch (InterpreterException e)
            {
                throw LuaInterop.ToLuaException(e);
            }
            return LuaInterop.ToResults(this, ret);
        }

        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return DoString(LuaInterop.DecodeText(chunk), chunkName, env);
        }

        public LuaTable NewTable()
        {
            CheckLive();
            return new LuaTable(this, new Table(script));
        }

        /// <summary>
        /// xLua's periodic step, which frees Lua values whose C# references were dropped. MoonSharp's
        /// values are .NET objects that the .NET collector frees, so there is nothing to release.
        /// </summary>
        public void Tick()
        {
            CheckLive();
        }

        public void Dispose()
        {
            disposed = true;
        }

        void CheckLive()
        {
            if (disposed)
            {
                throw new InvalidOperationException("try to use a disposed LuaEnv");
            }
        }

        /// <summary>
        /// require's search, in xLua's order: built-in libraries, the added loaders, then
        /// Resources/&lt;name with dots as slashes&gt;.lua, then xLua's own xlua.util.
        /// </summary>
        internal bool FindModule(string name, out string text, out string chunkName)
        {
            text = null;
            chunkName = name;
            if (buildin.ContainsKey(name))
            {
                throw new ScriptRuntimeException("module '" + name + "' is a native library of xLua and cannot be opened here");
            }
            foreach (CustomLoader loader in customLoaders)
            {
                string path = name;
                byte[] bytes = loader(ref path);
                if (bytes != null)
                {
                    text = LuaInterop.DecodeText(bytes);
                    chunkName = path;
                    return true;
                }
            }
            UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(name.Replace('.', '/') + ".lua");
            if (asset == null)
            {
                asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(name.Replace('.', '/'));
            }
            if (asset != null)
            {
                text = asset.text;
                return true;
            }
            if (name == "xlua.util")
            {
                text = XLuaUtilSource.Text;
                return true;
            }
            return false;
        }

        /// <summary>MoonSharp's hook for require: resolves module names through FindModule.</summary>
        class EnvScriptLoader : ScriptLoaderBase
        {
            readonly LuaEnv env;
            readonly Dictionary<string, string> found = new Dictionary<string, string>();

            public EnvScriptLoader(LuaEnv env)
            {
                this.env = env;
            }

            public override string ResolveModuleName(string modname, Table globalContext)
            {
                string text;
                string chunkName;
                if (!env.FindModule(modname, out text, out chunkName))
                {
                    return null;
                }
                found[chunkName] = text;
                return chunkName;
            }

            public override string ResolveFileName(string filename, Table globalContext)
            {
                return filename;
            }

            public override bool ScriptFileExists(string name)
            {
                string text;
                string chunkName;
                return found.ContainsKey(name) || env.FindModule(name, out text, out chunkName);
            }

            public override object LoadFile(string file, Table globalContext)
            {
                string text;
                if (found.TryGetValue(file, out text))
                {
                    found.Remove(file);
                    return text;
                }
                string chunkName;
                if (env.FindModule(file, out text, out chunkName))
                {
                    return text;
                }
                throw new ScriptRuntimeException("module '" + file + "' not found");
            }
        }
    }
}
