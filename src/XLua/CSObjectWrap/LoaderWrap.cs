/*
 * Exposes the Loader type to xLua. __Register builds the instance-side tables (two methods, plus a
 * luaScripts getter and setter) and the class-side table (a constructor, static Init, and a static
 * instance getter and setter). Each callback looks up the ObjectTranslator for the calling Lua
 * state and reads its arguments from the Lua stack. It calls into Loader and returns how many
 * values it pushed. Every callback catches any C# exception and reports it through luaL_error, so
 * failures surface as Lua errors.
 */
using System;
using System.Collections.Generic;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
	public class LoaderWrap
	{
		/// <summary>
		/// 注册Loader到lua
		/// </summary>
		public static void __Register(IntPtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Type type = typeof(Loader);
			// The counts 2, 1 and 1 reserve slots for two methods, one getter and one setter,
			// matching the RegisterFunc calls below. Stack index -3 is the method table, -2 the
			// getter table and -1 the setter table.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 1, 1, -1);
			Utils.RegisterFunc(L, -3, "OnDownloadScriptsComplete", _m_OnDownloadScriptsComplete);
			Utils.RegisterFunc(L, -3, "LoadLuaFile", _m_LoadLuaFile);
			Utils.RegisterFunc(L, -2, "luaScripts", _g_get_luaScripts);
			Utils.RegisterFunc(L, -1, "luaScripts", _s_set_luaScripts);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

			// Here -4 is the class table that holds static methods; -2 and -1 are the static
			// getter and setter tables, sized 1 and 1 by this call.
			Utils.BeginClassRegister(type, L, __CreateInstance, 2, 1, 1);
			Utils.RegisterFunc(L, -4, "Init", _m_Init_xlua_st_);
			Utils.RegisterFunc(L, -2, "instance", _g_get_instance);
			Utils.RegisterFunc(L, -1, "instance", _s_set_instance);
			Utils.EndClassRegister(type, L, translator);
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int __CreateInstance(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A stack of exactly one value means no constructor arguments were passed. Any
				// other count falls through to the invalid-arguments error below.
				if (LuaAPI.lua_gettop(L) == 1)
				{
					Loader created = new Loader();
					translator.Push(L, created);
					return 1;
				}
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return LuaAPI.luaL_error(L, "invalid arguments to Loader constructor!");
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _m_Init_xlua_st_(IntPtr L)
		{
			try
			{
				Loader.Init();
				return 0;
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _m_OnDownloadScriptsComplete(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// Instance callbacks find their Loader at stack index 1, the receiver of a colon
				// call from Lua.
				Loader target = (Loader)translator.FastGetCSObj(L, 1);
				target.OnDownloadScriptsComplete();
				return 0;
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _m_LoadLuaFile(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Loader target = (Loader)translator.FastGetCSObj(L, 1);
				// Argument 2 is the file name; the loaded text is pushed back as the single return
				// value.
				string fileName = LuaAPI.lua_tostring(L, 2);
				string content = target.LoadLuaFile(fileName);
				LuaAPI.lua_pushstring(L, content);
				return 1;
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _g_get_luaScripts(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Loader target = (Loader)translator.FastGetCSObj(L, 1);
				// The return count of 1 is only reached when no exception occurs.
				translator.Push(L, target.luaScripts);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _g_get_instance(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				translator.Push(L, Loader.instance);
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _s_set_luaScripts(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				Loader target = (Loader)translator.FastGetCSObj(L, 1);
				// Argument 2 is converted to a Dictionary<string, string> before it replaces the
				// field.
				target.luaScripts = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
		private static int _s_set_instance(IntPtr L)
		{
			try
			{
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				// A static setter has no receiver, so the new value sits at index 1.
				Loader.instance = (Loader)translator.GetObject(L, 1, typeof(Loader));
			}
			catch (Exception e)
			{
				return LuaAPI.luaL_error(L, "c# exception:" + e);
			}
			return 0;
		}
	}
}
