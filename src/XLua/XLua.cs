/*
 * Lua value-type tags and thread status codes with fixed numbers, and two delegates that check or
 * convert the value at a given index.
 */
using System;

namespace XLua
{
    /// <summary>
    /// Declared out of numeric order; the explicit values are the standard Lua type tags, so order
    /// does not matter but the numbers do.
    /// </summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
        LUA_TLIGHTUSERDATA = 2,
    } 

    public enum LuaThreadStatus
    {
        LUA_RESUME_ERROR = -1,
        LUA_OK = 0,              
        LUA_YIELD = 1,           
        LUA_ERRRUN = 2,          
        LUA_ERRSYNTAX = 3,      
        LUA_ERRMEM = 4,      
        LUA_ERRERR = 5,     
    }

	public delegate object ObjectCast(IntPtr L, int idx, object target);
	public delegate bool ObjectCheck(IntPtr L, int idx);
}
