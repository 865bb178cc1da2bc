// Stand-in for xLua's configuration attributes (LuaCallCSharp, CSharpCallLua) and its
// MonoPInvokeCallback attribute (the one its generated wraps use, as Unity's AOT one): xLua and the
// Unity player are not available here. The attributes only mark types and members for xLua's code
// generator and for AOT compilation; nothing reads them at run time.
using System;

namespace XLua
{
    /// <summary>
    /// 标记可被Lua访问的C#类型；flag说明是否为其生成适配代码
    /// </summary>
    public class LuaCallCSharpAttribute : Attribute
    {
        GenFlag flag;

        public GenFlag Flag
        {
            get { return flag; }
        }

        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
            this.flag = flag;
        }
    }

    /// <summary>
    /// 标记需要映射到Lua函数或表的委托、接口（或其所在的字段、类）
    /// </summary>
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    /// <summary>
    /// 标记会被原生Lua回调的静态方法（IL2CPP/AOT平台需要）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
