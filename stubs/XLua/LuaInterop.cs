// Part of the XLua stand-in (xLua is not available here): moves values between C# and MoonSharp,
// the managed Lua interpreter that runs the Lua code. Lua tables and functions come to C# as
// LuaTable / LuaFunction, Lua functions become C# delegates of any delegate type, C# objects go to
// Lua as MoonSharp userdata (members found by reflection), and the CS table and typeof give Lua
// the C# types by their full names, as in xLua.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

namespace XLua
{
    internal static class LuaInterop
    {
        static bool setup;
        static readonly object gate = new object();
        static readonly HashSet<Type> convertedDelegates = new HashSet<Type>();
        static readonly ConditionalWeakTable<Script, LuaEnv> envs = new ConditionalWeakTable<Script, LuaEnv>();
        static readonly ConditionalWeakTable<Delegate, LuaDelegateTarget> luaDelegates = new ConditionalWeakTable<Delegate, LuaDelegateTarget>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static HashSet<string> namespaces;
        static LuaEnv lastEnv;
        static readonly ConditionalWeakTable<Table, Type> typeTables = new ConditionalWeakTable<Table, Type>();

        /// <summary>
        /// Once per process: every C# type may reach Lua as userdata, and a Lua function passed where
        /// C# wants a delegate becomes that delegate (for the delegate types that the program's
        /// public members take).
        /// </summary>
        internal static void Setup()
        {
            lock (gate)
            {
                if (setup)
                {
                    return;
                }
                setup = true;
                // MoonSharp takes the UnityEngine stand-in for Unity and tries, at its first use, to
                // read Unity's asset loader by reflection, printing the failure. LuaEnv sets its own
                // script loader, so that message is kept off the console.
                TextWriter stdout = Console.Out;
                TextWriter stderr = Console.Error;
                try
                {
                    Console.SetOut(TextWriter.Null);
                    Console.SetError(TextWriter.Null);
                    RuntimeHelpers.RunClassConstructor(typeof(Script).TypeHandle);
                }
                finally
                {
                    Console.SetOut(stdout);
                    Console.SetError(stderr);
                }
                UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
                // Lua tables and functions handed to C# methods arrive as LuaTable / LuaFunction,
                // and go back to Lua as what they wrap.
                CustomConvertersCollection conv = Script.GlobalOptions.CustomConverters;
                conv.SetScriptToClrCustomConversion(DataType.Table, typeof(LuaTable), v => new LuaTable(EnvOf(v.Table.OwnerScript), v.Table));
                conv.SetScriptToClrCustomConversion(DataType.Table, typeof(LuaBase), v => new LuaTable(EnvOf(v.Table.OwnerScript), v.Table));
                conv.SetScriptToClrCustomConversion(DataType.Function, typeof(LuaFunction), v => new LuaFunction(EnvOf(v), v));
                conv.SetScriptToClrCustomConversion(DataType.ClrFunction, typeof(LuaFunction), v => new LuaFunction(EnvOf(v), v));
                conv.SetScriptToClrCustomConversion(DataType.Function, typeof(LuaBase), v => new LuaFunction(EnvOf(v), v));
                conv.SetClrToScriptCustomConversion(typeof(LuaTable), (script, o) => DynValue.NewTable(((LuaTable)o).table));
                conv.SetClrToScriptCustomConversion(typeof(LuaFunction), (script, o) => ((LuaFunction)o).function);
                foreach (Type t in DelegateTypesOf(typeof(LuaInterop).Assembly))
                {
                    RegisterDelegateConversion(t);
                }
            }
        }

        static IEnumerable<Type> DelegateTypesOf(Assembly asm)
        {
            HashSet<Type> found = new HashSet<Type>();
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            foreach (Type type in types)
            {
                if (!type.IsPublic && !type.IsNestedPublic)
                {
                    continue;
                }
                List<Type> candidates = new List<Type>();
                foreach (MethodInfo m in type.GetMethods(flags))
                {
                    candidates.AddRange(m.GetParameters().Select(p => p.ParameterType));
                }
                foreach (ConstructorInfo c in type.GetConstructors(flags))
                {
                    candidates.AddRange(c.GetParameters().Select(p => p.ParameterType));
                }
                candidates.AddRange(type.GetFields(flags).Select(f => f.FieldType));
                candidates.AddRange(type.GetProperties(flags).Select(p => p.PropertyType));
                candidates.AddRange(type.GetEvents(flags).Select(e => e.EventHandlerType));
                foreach (Type c in candidates)
                {
                    if (c != null && typeof(Delegate).IsAssignableFrom(c) && c != typeof(Delegate) && c != typeof(MulticastDelegate)
                        && !c.ContainsGenericParameters && !c.IsByRef)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        static void RegisterDelegateConversion(Type delegateType)
        {
            lock (gate)
            {
                if (!convertedDelegates.Add(delegateType))
                {
                    return;
                }
            }
            Func<DynValue, object> conv = v => ToDelegate(EnvOf(v), v, delegateType);
            Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Function, delegateType, conv);
            Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.ClrFunction, delegateType, conv);
        }

        static LuaEnv EnvOf(DynValue function)
        {
            return EnvOf(function.Type == DataType.Function ? function.Function.OwnerScript : null);
        }

        static LuaEnv EnvOf(Script script)
        {
            LuaEnv env;
            if (script != null && envs.TryGetValue(script, out env))
            {
                return env;
            }
            return lastEnv;
        }

        /// <summary>Globals xLua adds to every state: CS (C# types by full name) and typeof.</summary>
        internal static void InstallGlobals(LuaEnv env)
        {
            envs.Add(env.script, env);
            lastEnv = env;
            Script script = env.script;
            script.Globals["CS"] = NamespaceTable(script, string.Empty);
            script.Globals["typeof"] = DynValue.NewCallback((ctx, args) =>
            {
                DynValue a = args.Count > 0 ? args[0] : DynValue.Nil;
                Type type;
                if (a.Type == DataType.Table && typeTables.TryGetValue(a.Table, out type))
                {
                    return UserData.Create(type);
                }
                if (a.Type == DataType.UserData && a.UserData.Object == null && a.UserData.Descriptor != null)
                {
                    return UserData.Create(a.UserData.Descriptor.Type);
                }
                return DynValue.Nil;
            }, "typeof");
        }

        /// <summary>
        /// A table standing for a C# namespace: reading a name gives the type of that full name
        /// (see TypeTable), or the sub-namespace.
        /// </summary>
        static DynValue NamespaceTable(Script script, string prefix)
        {
            Table t = new Table(script);
            Table meta = new Table(script);
            meta["__index"] = DynValue.NewCallback((ctx, args) =>
            {
                DynValue key = args.Count > 1 ? args[1] : DynValue.Nil;
                if (key.Type != DataType.String)
                {
                    return DynValue.Nil;
                }
                string full = prefix.Length == 0 ? key.String : prefix + "." + key.String;
                Type type = FindType(full);
                DynValue r;
                if (type != null)
                {
                    r = TypeTable(script, type);
                }
                else if (IsNamespace(full))
                {
                    r = NamespaceTable(script, full);
                }
                else
                {
                    return DynValue.Nil;
                }
                t.Set(key, r);
                return r;
            }, "CS." + prefix);
            t.MetaTable = meta;
            return DynValue.NewTable(t);
        }

        /// <summary>
        /// A table standing for a C# type, as xLua's CS.X: its static members (read and written
        /// through MoonSharp's static userdata of the type), nested types by name, and calling it
        /// runs a constructor.
        /// </summary>
        static DynValue TypeTable(Script script, Type type)
        {
            DynValue statics = UserData.CreateStatic(type);
            Table t = new Table(script);
            Table meta = new Table(script);
            meta["__index"] = DynValue.NewCallback((ctx, args) =>
            {
                DynValue key = args.Count > 1 ? args[1] : DynValue.Nil;
                if (key.Type == DataType.String)
                {
                    Type nested = type.GetNestedType(key.String, BindingFlags.Public);
                    if (nested != null)
                    {
                        DynValue r = TypeTable(script, nested);
                        t.Set(key, r);
                        return r;
                    }
                }
                if (statics == null)
                {
                    return DynValue.Nil;
                }
                return statics.UserData.Descriptor.Index(script, null, key, true) ?? DynValue.Nil;
            }, type.FullName);
            meta["__newindex"] = DynValue.NewCallback((ctx, args) =>
            {
                if (statics == null || !statics.UserData.Descriptor.SetIndex(script, null, args[1], args[2], true))
                {
                    throw new ScriptRuntimeException("cannot set " + type.FullName + "." + args[1].ToPrintString());
                }
                return DynValue.Nil;
            }, type.FullName);
            meta["__call"] = DynValue.NewCallback((ctx, args) =>
            {
                DynValue[] rest = new DynValue[Math.Max(0, args.Count - 1)];
                for (int i = 0; i < rest.Length; i++)
                {
                    rest[i] = args[i + 1];
                }
                if (rest.Length == 0 && type.IsValueType)
                {
                    return DynValue.FromObject(script, Activator.CreateInstance(type));
                }
                DynValue ctor = statics == null ? null : statics.UserData.Descriptor.Index(script, null, DynValue.NewString("__new"), true);
                if (ctor == null || ctor.IsNil())
                {
                    throw new ScriptRuntimeException("no public constructor for " + type.FullName);
                }
                return script.Call(ctor, rest);
            }, type.FullName);
            t.MetaTable = meta;
            lock (gate)
            {
                typeTables.Add(t, type);
            }
            return DynValue.NewTable(t);
        }

        static Type FindType(string fullName)
        {
            lock (gate)
            {
                Type found;
                if (typeCache.TryGetValue(fullName, out found))
                {
                    return found;
                }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    found = asm.GetType(fullName, false);
                    if (found != null)
                    {
                        break;
                    }
                }
                typeCache[fullName] = found;
                return found;
            }
        }

        static bool IsNamespace(string name)
        {
            lock (gate)
            {
                if (namespaces == null)
                {
                    namespaces = new HashSet<string>();
                    foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try
                        {
                            types = asm.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            types = e.Types.Where(x => x != null).ToArray();
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        foreach (Type type in types)
                        {
                            string ns = type.Namespace;
                            while (!string.IsNullOrEmpty(ns) && namespaces.Add(ns))
                            {
                                int dot = ns.LastIndexOf('.');
                                ns = dot < 0 ? null : ns.Substring(0, dot);
                            }
                        }
                    }
                }
                return namespaces.Contains(name);
            }
        }

        internal static string DecodeText(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            string s = Encoding.UTF8.GetString(bytes);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        internal static LuaException ToLuaException(InterpreterException e)
        {
            return new LuaException(e.DecoratedMessage ?? e.Message, e);
        }

        // ---- C# to Lua ----

        internal static DynValue ToLua(LuaEnv env, object o)
        {
            if (o == null)
            {
                return DynValue.Nil;
            }
            DynValue dv = o as DynValue;
            if (dv != null)
            {
                return dv;
            }
            LuaTable lt = o as LuaTable;
            if (lt != null)
            {
                return DynValue.NewTable(lt.table);
            }
            LuaFunction lf = o as LuaFunction;
            if (lf != null)
            {
                return lf.function;
            }
            Delegate d = o as Delegate;
            LuaDelegateTarget target;
            if (d != null && luaDelegates.TryGetValue(d, out target))
            {
                // A delegate made from a Lua function goes back as that function.
                return target.function;
            }
            return DynValue.FromObject(env.script, o);
        }

        // ---- Lua to C# ----

        /// <summary>table[key] with Lua's __index rules.</summary>
        internal static DynValue Index(LuaEnv env, Table table, DynValue key)
        {
            // Stops after 100 __index steps with Lua's own error message, whereas Lua 5.3 follows
            // up to 2000 steps before raising it.
            for (int depth = 0; depth < 100; depth++)
            {
                DynValue v = table.RawGet(key);
                if (v != null && !v.IsNil())
                {
                    return v;
                }
                Table meta = table.MetaTable;
                DynValue handler = meta == null ? null : meta.RawGet("__index");
                if (handler == null || handler.IsNil())
                {
                    return DynValue.Nil;
                }
                if (handler.Type == DataType.Table)
                {
                    table = handler.Table;
                    continue;
                }
                try
                {
                    return env.script.Call(handler, DynValue.NewTable(table), key).ToScalar();
                }
                catch (InterpreterException e)
                {
                    throw ToLuaException(e);
                }
            }
            throw new LuaException("'__index' chain too long; possible loop");
        }

        /// <summary>table[key] = value with Lua's __newindex rules.</summary>
        internal static void NewIndex(LuaEnv env, Table table, DynValue key, DynValue value)
        {
            // The same 100-step limit as Index applies to __newindex chains, whereas Lua 5.3
            // allows up to 2000.
            for (int depth = 0; depth < 100; depth++)
            {
                DynValue old = table.RawGet(key);
                Table meta = table.MetaTable;
                DynValue handler = meta == null ? null : meta.RawGet("__newindex");
                if ((old != null && !old.IsNil()) || handler == null || handler.IsNil())
                {
                    table.Set(key, value);
                    return;
                }
                if (handler.Type == DataType.Table)
                {
                    table = handler.Table;
                    continue;
                }
                try
                {
                    env.script.Call(handler, DynValue.NewTable(table), key, value);
                }
                catch (InterpreterException e)
                {
                    throw ToLuaException(e);
                }
                return;
            }
            throw new LuaException("'__newindex' chain too long; possible loop");
        }

        internal static DynValue Call(LuaEnv env, DynValue function, object[] args)
        {
            DynValue[] dargs = new DynValue[args == null ? 0 : args.Length];
            for (int i = 0; i < dargs.Length; i++)
            {
                dargs[i] = ToLua(env, args[i]);
            }
            try
            {
                return env.script.Call(function, dargs);
            }
            catch (InterpreterException e)
            {
                throw ToLuaException(e);
            }
        }

        /// <summary>A chunk's or function's results as C# objects; null when there are none.</summary>
        internal static object[] ToResults(LuaEnv env, DynValue ret)
        {
            if (ret == null || ret.Type == DataType.Void)
            {
                return null;
            }
            if (ret.Type == DataType.Tuple)
            {
                if (ret.Tuple.Length == 0)
                {
                    return null;
                }
                return ret.Tuple.Select(v => FromLua(env, v, typeof(object))).ToArray();
            }
            return new object[] { FromLua(env, ret, typeof(object)) };
        }

        internal static object FromLua(LuaEnv env, DynValue v, Type type)
        {
            if (v != null && v.Type == DataType.Tuple)
            {
                v = v.Tuple.Length == 0 ? DynValue.Nil : v.Tuple[0];
            }
            if (v == null || v.IsNil())
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(DynValue))
            {
                return v;
            }
            if (type == typeof(object))
            {
                switch (v.Type)
                {
                    case DataType.Boolean:
                        return v.Boolean;
                    case DataType.Number:
                        double n = v.Number;
                        if (Math.Floor(n) == n && n >= long.MinValue && n <= long.MaxValue)
                        {
                            return (long)n;
                        }
                        return n;
                    case DataType.String:
                        return v.String;
                    case DataType.Table:
                        return new LuaTable(env, v.Table);
                    case DataType.Function:
                    case DataType.ClrFunction:
                        return new LuaFunction(env, v);
                    case DataType.UserData:
                        return v.UserData.Object;
                    default:
                        return v.ToObject();
                }
            }
            if (type == typeof(LuaTable) || type == typeof(LuaBase) && v.Type == DataType.Table)
            {
                if (v.Type != DataType.Table)
                {
                    throw new InvalidCastException("a Lua " + v.Type.ToLuaTypeString() + " is not a table");
                }
                return new LuaTable(env, v.Table);
            }
            if (type == typeof(LuaFunction) || type == typeof(LuaBase))
            {
                if (v.Type != DataType.Function && v.Type != DataType.ClrFunction)
                {
                    throw new InvalidCastException("a Lua " + v.Type.ToLuaTypeString() + " is not a function");
                }
                return new LuaFunction(env, v);
            }
            if (typeof(Delegate).IsAssignableFrom(type) && (v.Type == DataType.Function || v.Type == DataType.ClrFunction))
            {
                RegisterDelegateConversion(type);
                return ToDelegate(env, v, type);
            }
            if (v.Type == DataType.UserData && v.UserData.Object != null && type.IsInstanceOfType(v.UserData.Object))
            {
                return v.UserData.Object;
            }
            try
            {
                return v.ToObject(type);
            }
            catch (InterpreterException e)
            {
                throw new InvalidCastException("a Lua " + v.Type.ToLuaTypeString() + " cannot be read as " + type.FullName, e);
            }
        }

        /// <summary>
        /// A delegate of delegateType that calls the Lua function: arguments go to Lua, the first
        /// result comes back as the delegate's return type.
        /// </summary>
        internal static Delegate ToDelegate(LuaEnv env, DynValue function, Type delegateType)
        {
            if (function.Type == DataType.ClrFunction && function.Callback != null)
            {
                // A C# function that went to Lua comes back as a delegate again.
                Delegate inner = function.Callback.AdditionalData as Delegate;
                if (inner != null && delegateType.IsInstanceOfType(inner))
                {
                    return inner;
                }
            }
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterInfo[] ps = invoke.GetParameters();
            ParameterExpression[] pars = ps.Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            LuaDelegateTarget target = new LuaDelegateTarget(env, function);
            Expression args = Expression.NewArrayInit(typeof(object), pars.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            Expression call = Expression.Call(Expression.Constant(target), typeof(LuaDelegateTarget).GetMethod("Invoke"), args,
                Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? (Expression)Expression.Block(typeof(void), call)
                : Expression.Convert(call, invoke.ReturnType);
            Delegate d = Expression.Lambda(delegateType, body, pars).Compile();
            luaDelegates.Add(d, target);
            return d;
        }
    }

    /// <summary>The Lua function behind a delegate made by LuaInterop.ToDelegate.</summary>
    internal class LuaDelegateTarget
    {
        internal readonly LuaEnv env;
        internal readonly DynValue function;

        internal LuaDelegateTarget(LuaEnv env, DynValue function)
        {
            this.env = env;
            this.function = function;
        }

        public object Invoke(object[] args, Type returnType)
        {
            Script script = function.Type == DataType.Function ? function.Function.OwnerScript : env.script;
            DynValue[] dargs = new DynValue[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                dargs[i] = env != null ? LuaInterop.ToLua(env, args[i]) : DynValue.FromObject(script, args[i]);
            }
            DynValue ret;
            try
            {
                ret = script.Call(function, dargs);
            }
            catch (InterpreterException e)
            {
                throw LuaInterop.ToLuaException(e);
            }
            if (returnType == typeof(void))
            {
                return null;
            }
            return LuaInterop.FromLua(env, ret, returnType);
        }
    }
}
