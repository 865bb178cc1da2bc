#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;


namespace XLua.CSObjectWrap
{
    public class SolraroDelayPlayerWrap 
    {
		
		
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(Solraro.DelayPlayer);
			Utils.BeginObjectRegister(type, L, translator, 0, 4, 1, 1, -1);
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "DelayDo", _m_DelayDo);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Update", _m_Update);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DoAndDelayShowGameObject", _m_DoAndDelayShowGameObject);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject", _m_DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "actionToDo", _g_get_actionToDo);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "actionToDo", _s_set_actionToDo);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 2, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "NewDelayDo", _m_NewDelayDo_xlua_st_);
            
			
			
            
			Utils.EndClassRegister(type, L, translator);
        }
		
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    Solraro.DelayPlayer gen_ret = new Solraro.DelayPlayer();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Solraro.DelayPlayer constructor!");
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_DelayDo(RealStatePtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Solraro.DelayPlayer gen_to_be_invoked = (Solraro.DelayPlayer)translator.FastGetCSObj(L, 1);
                System.Action _delayAction = translator.GetDelegate<System.Action>(L, 2);
                float _delaySeconds = (float)LuaAPI.lua_tonumber(L, 3);
                
                    Solraro.DelayPlayer gen_ret = gen_to_be_invoked.DelayDo( _delayAction, _delaySeconds );
                    translator.Push(L, gen_ret);
                
                
                
                
                return 1;
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_NewDelayDo_xlua_st_(RealStatePtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            
            
                
                {
                    if(LuaAPI.lua_gettop(L) == 3 && translator.Assignable<UnityEngine.GameObject>(L, 1) && translator.Assignable<System.Action>(L, 2) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                    {
                        UnityEngine.GameObject _go = (UnityEngine.GameObject)translator.GetObject(L, 1, typeof(UnityEngine.GameObject));
                        System.Action _delayAction = translator.GetDelegate<System.Action>(L, 2);
                        float _delaySeconds = (float)LuaAPI.lua_tonumber(L, 3);
                        
                        Solraro.DelayPlayer gen_ret = Solraro.DelayPlayer.NewDelayDo( _go, _delayAction, _delaySeconds );
                        translator.Push(L, gen_ret);
                        
                        return 1;
                    }
                }
                
                {
                    if(LuaAPI.lua_gettop(L) == 3 && translator.Assignable<UnityEngine.MonoBehaviour>(L, 1) && translator.Assignable<System.Action>(L, 2) && LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TNUMBER)
                    {
                        UnityEngine.MonoBehaviour _go = (UnityEngine.MonoBehaviour)translator.GetObject(L, 1, typeof(UnityEngine.MonoBehaviour));
                        System.Action _delayAction = translator.GetDelegate<System.Action>(L, 2);
                        float _delaySeconds = (float)LuaAPI.lua_tonumber(L, 3);
                        
                        Solraro.DelayPlayer gen_ret = Solraro.DelayPlayer.NewDelayDo( _go, _delayAction, _delaySeconds );
                        translator.Push(L, gen_ret);
                        
                        return 1;
                    }
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to Solraro.DelayPlayer.NewDelayDo!");
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Update(RealStatePtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Solraro.DelayPlayer gen_to_be_invoked = (Solraro.DelayPlayer)translator.FastGetCSObj(L, 1);
            
                gen_to_be_invoked.Update(  );
            
            
            
            return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_DoAndDelayShowGameObject(RealStatePtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Solraro.DelayPlayer gen_to_be_invoked = (Solraro.DelayPlayer)translator.FastGetCSObj(L, 1);
                UnityEngine.GameObject _newGameObj = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
                UnityEngine.Vector3 _bornPosition;translator.Get(L, 3, out _bornPosition);
                System.Action _actionToDoAfterShowGameObject = translator.GetDelegate<System.Action>(L, 4);
                
                gen_to_be_invoked.DoAndDelayShowGameObject( _newGameObj, _bornPosition, _actionToDoAfterShowGameObject );
                
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(RealStatePtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Solraro.DelayPlayer gen_to_be_invoked = (Solraro.DelayPlayer)translator.FastGetCSObj(L, 1);
                UnityEngine.GameObject _newGameObj = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
                System.Action _actionToDoAfterShowGameObject = translator.GetDelegate<System.Action>(L, 3);
                
                gen_to_be_invoked.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject( _newGameObj, _actionToDoAfterShowGameObject );
                
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_actionToDo(RealStatePtr L)
        {
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Solraro.DelayPlayer gen_to_be_invoked = (Solraro.DelayPlayer)translator.FastGetCSObj(L, 1);
                    translator.Push(L, gen_to_be_invoked.actionToDo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_actionToDo(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    Solraro.DelayPlayer gen_to_be_invoked = (Solraro.DelayPlayer)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.actionToDo = translator.GetDelegate<System.Action>(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
