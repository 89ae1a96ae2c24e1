// Stand-in for the xLua runtime, not xLua itself: the attributes and types that the declarations in
// src/XLua, src/XLuaTest and src/Tutorial name, with no behaviour of their own.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface)]
    public class CSharpCallLuaAttribute : Attribute { }

    public class LuaCallCSharpAttribute : Attribute
    {
        public GenFlag Flag { get; }
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No) { Flag = flag; }
    }

    [AttributeUsage(AttributeTargets.Delegate)]
    public class HotfixDelegateAttribute : Attribute { }

    public class LuaTable { }
}

namespace XLuaTest
{
    public struct MyStruct { }
}

public class HotfixCalc { }

public struct StructTest { }
