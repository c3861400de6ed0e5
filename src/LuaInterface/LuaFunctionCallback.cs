/*
 * Declares two delegates with the same signature; only LuaCSFunction carries the Cdecl
 * unmanaged-pointer attribute for native marshalling.
 */
using System;
using System.Runtime.InteropServices;

namespace LuaInterface
{
	public delegate Int32 LuaFunctionCallback(IntPtr luaState);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate Int32 LuaCSFunction(IntPtr luaState);
}
