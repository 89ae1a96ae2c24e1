/*
 * Test types for xLua: delegates and an interface marked for Lua implementation, covering arrays,
 * a custom struct, decimal, an enum, int and Vector3, plus two types opened to Lua.
 */
using System;
using UnityEngine;
using XLua;

namespace XLuaTest
{
    [CSharpCallLua]
    public delegate void ArrayAccess(Array arr);

    [CSharpCallLua]
    public delegate MyStruct CustomValueTypeParam(MyStruct p);

    [CSharpCallLua]
    public delegate decimal DecimalParam(decimal p);

    [CSharpCallLua]
    public delegate MyEnum EnumParam(MyEnum p);

    [CSharpCallLua]
    public interface IExchanger
    {
        void exchange(Array arr);
    }

    [CSharpCallLua]
    public delegate int IntParam(int p);

    [LuaCallCSharp(GenFlag.No)]
    public enum MyEnum
    {
        First,
        Second
    }

    /// <summary>
    /// GCOptimize is used on a struct with a single byte field.
    /// </summary>
    [LuaCallCSharp(GenFlag.GCOptimize)]
    public struct Pedding
    {
        public byte Value;
    }

    [CSharpCallLua]
    public delegate Vector3 Vector3Param(Vector3 p);
}
