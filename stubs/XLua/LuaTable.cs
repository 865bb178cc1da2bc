// Stand-in for xLua's LuaBase, LuaTable, LuaFunction and LuaException: xLua (a native Lua 5.3
// with C# bindings) is not available here. The Lua work is handed to MoonSharp, a managed Lua
// interpreter: a LuaTable wraps a MoonSharp table and a LuaFunction a MoonSharp function, both
// owned by one LuaEnv.
using System;
using MoonSharp.Interpreter;

namespace XLua
{
    /// <summary>
    /// Lua执行出错时抛出（语法错误或运行时错误）
    /// </summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }

        public LuaException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// C#持有的Lua对象引用
    /// </summary>
    public abstract class LuaBase : IDisposable
    {
        protected readonly LuaEnv luaEnv;
        protected bool disposed;

        protected LuaBase(LuaEnv luaEnv)
        {
            this.luaEnv = luaEnv;
        }

        /// <summary>
        /// Releases C#'s reference. The Lua value lives on as long as Lua itself still refers to it.
        /// </summary>
        public virtual void Dispose()
        {
            disposed = true;
        }
    }

    public class LuaTable : LuaBase
    {
        internal readonly Table table;

        internal LuaTable(LuaEnv luaEnv, Table table) : base(luaEnv)
        {
            this.table = table;
        }

        /// <summary>
        /// Reads table[key] as Lua does (metatable __index included) and converts it to TValue;
        /// nil gives TValue's default.
        /// </summary>
        public TValue Get<TValue>(string key)
        {
            return Get<string, TValue>(key);
        }

        public TValue Get<TKey, TValue>(TKey key)
        {
            DynValue v = LuaInterop.Index(luaEnv, table, LuaInterop.ToLua(luaEnv, key));
            return (TValue)LuaInterop.FromLua(luaEnv, v, typeof(TValue));
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = Get<TKey, TValue>(key);
        }

        /// <summary>
        /// Writes table[key] = value as Lua does (metatable __newindex included).
        /// </summary>
        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            LuaInterop.NewIndex(luaEnv, table, LuaInterop.ToLua(luaEnv, key), LuaInterop.ToLua(luaEnv, value));
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            table.MetaTable = metaTable == null ? null : metaTable.table;
        }

        /// <summary>
        /// "table :" and the table's identity; two LuaTable objects for the same Lua table give the
        /// same text.
        /// </summary>
        public override string ToString()
        {
            return "table :" + table.ReferenceID;
        }
    }

    public class LuaFunction : LuaBase
    {
        internal readonly DynValue function;

        internal LuaFunction(LuaEnv luaEnv, DynValue function) : base(luaEnv)
        {
            this.function = function;
        }

        /// <summary>
        /// Calls the function with args; gives its results, or null when it returns nothing.
        /// </summary>
        public object[] Call(params object[] args)
        {
            DynValue ret = LuaInterop.Call(luaEnv, function, args);
            return LuaInterop.ToResults(luaEnv, ret);
        }

        public override string ToString()
        {
            return "function :" + (function.Type == DataType.Function ? function.Function.ReferenceID : function.GetHashCode());
        }
    }
}
