// Stand-in for xLua's raw Lua C API (XLua.LuaDLL.Lua, the native xlua library), ObjectTranslator,
// ObjectTranslatorPool and Utils, as used by the generated wraps in src/XLua/CSObjectWrap.
// PLAIN STAND-IN: the native Lua library (a lua_State behind an IntPtr) is not available here and
// no served package offers that C API in managed code. These members only let the wraps compile;
// they throw NotSupportedException when called. Lua code runs through LuaEnv (MoonSharp), which
// reaches C# objects by reflection and does not use these wraps.
using System;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public class ObjectTranslator
    {
        static Exception NoNative()
        {
            return new NotSupportedException("xLua's native Lua state is not available here; Lua runs through LuaEnv");
        }

        public void Push(IntPtr L, object o)
        {
            throw NoNative();
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            throw NoNative();
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            throw NoNative();
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            throw NoNative();
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            throw NoNative();
        }

        public void Get<T>(IntPtr L, int index, out T v)
        {
            throw NoNative();
        }
    }

    public class ObjectTranslatorPool
    {
        static readonly ObjectTranslatorPool instance = new ObjectTranslatorPool();

        public static ObjectTranslatorPool Instance
        {
            get { return instance; }
        }

        public ObjectTranslator Find(IntPtr L)
        {
            throw new NotSupportedException("xLua's native Lua state is not available here; Lua runs through LuaEnv");
        }
    }

    public static class Utils
    {
        public const int OBJ_META_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;
        public const int CLS_META_IDX = -3;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        static Exception NoNative()
        {
            return new NotSupportedException("xLua's native Lua state is not available here; Lua runs through LuaEnv");
        }

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
            int getter_count, int setter_count, int type_id = -1)
        {
            throw NoNative();
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            throw NoNative();
        }

        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            throw NoNative();
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            throw NoNative();
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            throw NoNative();
        }
    }
}

namespace XLua.LuaDLL
{
    public partial class Lua
    {
        static Exception NoNative()
        {
            return new NotSupportedException("the native Lua library of xLua is not available here; Lua runs through LuaEnv");
        }

        public static int lua_gettop(IntPtr L)
        {
            throw NoNative();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            throw NoNative();
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            throw NoNative();
        }

        public static string lua_tostring(IntPtr L, int index)
        {
            throw NoNative();
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            throw NoNative();
        }

        public static int luaL_error(IntPtr L, string message)
        {
            throw NoNative();
        }

        /// <summary>Native opener of the lpeg library; only its name can be registered with LuaEnv.AddBuildin.</summary>
        public static int LoadLpeg(IntPtr L)
        {
            throw NoNative();
        }

        /// <summary>Native opener of lua-protobuf ("pb"); only its name can be registered with LuaEnv.AddBuildin.</summary>
        public static int LoadLuaProfobuf(IntPtr L)
        {
            throw NoNative();
        }

        /// <summary>Native opener of rapidjson; only its name can be registered with LuaEnv.AddBuildin.</summary>
        public static int LoadRapidJson(IntPtr L)
        {
            throw NoNative();
        }
    }
}
