/*
 * Types marked with xLua attributes: a Lua-implemented delegate with out and ref parameters, an
 * adder interface, a data struct and an enum.
 */
using XLua;

[CSharpCallLua]
public delegate int TestOutDelegate(HotfixCalc calc, int a, out double b, ref string c);

namespace Tutorial
{
    [LuaCallCSharp(GenFlag.No)]
    public interface Calc
    {
        int add(int a, int b);
    }

    public struct Param1
    {
        public int Number;
        public string Text;
    }

    [LuaCallCSharp(GenFlag.No)]
    public enum TestEnum
    {
        First,
        Second
    }
}
