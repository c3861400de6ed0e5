/*
 * Internal records for Lua method binding: an extractor that reads an object at a Lua stack
 * position, per-argument extraction info, and a class type paired with return types.
 */
using System;

namespace LuaInterface
{
	internal delegate object ExtractValue(IntPtr luaState, int stackPos);

	internal struct MethodArgs
	{
		public int index;
		public ExtractValue extractValue;
		/// <summary>
		/// When isParamsArray is set, paramsArrayType gives the element type for the params array.
		/// </summary>
		public bool isParamsArray;
		public Type paramsArrayType;
	}

	internal struct LuaClassType
	{
		public Type klass;
		/// <summary>
		/// Jagged array, so each entry holds its own list of return types.
		/// </summary>
		public Type[][] returnTypes;
	}

	public interface ILuaGeneratedType
	{
		LuaTable __luaInterface_getLuaTable();
	}
}
