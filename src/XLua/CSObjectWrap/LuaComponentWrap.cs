/*
 * Exposes LuaComponent to Lua by registering C# callbacks with the Lua state. __Register adds two
 * instance methods (Awake and Update) and a luaTable property with a getter and a setter, then the
 * static functions New and Get plus a no-argument constructor. Each callback finds the
 * ObjectTranslator for the state, reads its arguments from the Lua stack and pushes any result. It
 * returns how many values it left for Lua, and any C# exception becomes a Lua error carrying the
 * exception text.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap
{
	public class LuaComponentWrap
	{
		public static void __Register(IntPtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Type type = typeof(LuaComponent);
			// The trailing counts match what is registered below: no metamethods, two methods, one
			// getter and one setter.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 1, 1, -1);
			Utils.RegisterFunc(L, -3, "Awake", _m_Awake);
			Utils.RegisterFunc(L, -3, "Update", _m_Update);
			// Negative indices pick the tables BeginObjectRegister left on the stack, so -3 takes
			// methods, -2 getters and -1 setters.
			Utils.RegisterFunc(L, -2, "luaTable", _g_get_luaTable);
			Utils.RegisterFunc(L, -1, "luaTable", _s_set_luaTable);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
			Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
			Utils.RegisterFunc(L, -4, "New", _m_New_xlua_st_);
			Utils.RegisterFunc(L, -4, "Get", _m_Get_xlua_st_);
			Utils.EndClassRegister(type, L, translator);
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int __CreateInstance(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Only a call with exactly one stack value builds a component; any other count
				// skips this branch and hits the argument error below.
				if (LuaDLL.Lua.lua_gettop(L) == 1)
				{
					LuaComponent o = new LuaComponent();
					translator.Push(L, o);
					return 1;
				}
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
			return LuaDLL.Lua.luaL_error(L, "invalid arguments to LuaComponent constructor!");
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int _m_New_xlua_st_(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				LuaTable arg1 = (LuaTable)translator.GetObject(L, 2, typeof(LuaTable));
				LuaTable o = LuaComponent.New(arg0,arg1);
				// The cast to LuaBase selects the Push overload for Lua references, so the
				// returned table reaches Lua as a table.
				translator.Push(L, (LuaBase)o);
				return 1;
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int _m_Get_xlua_st_(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
				LuaTable arg1 = (LuaTable)translator.GetObject(L, 2, typeof(LuaTable));
				LuaTable o = LuaComponent.Get(arg0,arg1);
				translator.Push(L, (LuaBase)o);
				return 1;
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int _m_Awake(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Slot 1 holds the receiver of a colon call such as comp:Awake(), fetched here
				// without a type check.
				LuaComponent obj = (LuaComponent)translator.FastGetCSObj(L, 1);
				obj.Awake();
				// Zero means nothing is returned to Lua.
				return 0;
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int _m_Update(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				LuaComponent obj = (LuaComponent)translator.FastGetCSObj(L, 1);
				obj.Update();
				return 0;
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int _g_get_luaTable(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				LuaComponent obj = (LuaComponent)translator.FastGetCSObj(L, 1);
				translator.Push(L, (LuaBase)obj.luaTable);
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
			// One result, the table pushed in the try block.
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		static int _s_set_luaTable(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				LuaComponent obj = (LuaComponent)translator.FastGetCSObj(L, 1);
				// Argument 2 is the assigned value, converted to a LuaTable before it replaces the
				// field.
				obj.luaTable = (LuaTable)translator.GetObject(L, 2, typeof(LuaTable));
			}
			catch(Exception e)
			{
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}
	}
}
