/*
 * Defines the xLua configuration contracts. The interfaces list the types to treat for GC
 * optimisation, reflection, Lua-to-C# and C#-to-Lua access, plus a blacklist. The enums give
 * generation and hotfix flags and the Lua garbage-collector options.
 */
#pragma warning disable 114, 108
using System;

namespace XLua
{
    public interface GCOptimizeConfig
    {
        System.Collections.Generic.List<Type> TypeList { get; }
        System.Collections.Generic.Dictionary<Type, System.Collections.Generic.List<string>> AdditionalProperties { get; }
    }

    public enum GenFlag
    {
        No,
        GCOptimize
    }

    public interface ReflectionConfig
    {
        System.Collections.Generic.List<Type> ReflectionUse { get; }
    }

    public enum HotfixFlag
    {
        Stateless,
        Stateful,
    }

    public interface GenConfig
    {

        System.Collections.Generic.List<System.Type> LuaCallCSharp { get; }

        System.Collections.Generic.List<System.Type> CSharpCallLua { get; } 

        /// <summary>
        /// Each entry is a list of strings instead of a Type, so members can be named one by one.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.List<string>> BlackList { get; }
    }

    /// <summary>
    /// Numbered to match the option codes of Lua's lua_gc, so the values must not be renumbered.
    /// </summary>
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }
}
