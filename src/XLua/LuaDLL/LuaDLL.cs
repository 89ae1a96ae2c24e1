#pragma warning disable 114
using System;

namespace XLua.LuaDLL
{
#if UNITY_IPHONE && !UNITY_EDITOR && !XLUA_GENERAL
    using XLuaPInvokeCallbackAttribute_Lua_CSFunction = MonoPInvokeCallbackAttribute;
#else
    using XLuaPInvokeCallbackAttribute_Lua_CSFunction = UnityEngine.Scripting.RequiredByNativeCodeAttribute;
#endif
    
	public delegate int lua_CSFunction(System.IntPtr L);
}
