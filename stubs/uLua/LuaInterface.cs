// Stand-in for uLua's LuaInterface.LuaFunction and LuaInterface.LuaTable, and its LuaStringBuffer,
// written from the calls in src/ and handing on to NLua's real Lua.
using System;
using System.Collections;
using System.Collections.Specialized;

namespace LuaInterface
{
    // A Lua function. Call returns Lua's results with numbers as double, tables as LuaTable and
    // functions as LuaFunction, or null when the function returns nothing.
    public class LuaFunction
    {
        readonly NLua.LuaFunction function;
        readonly NLua.Lua lua;

        public LuaFunction(NLua.LuaFunction function, NLua.Lua lua)
        {
            this.function = function;
            this.lua = lua;
        }

        internal NLua.LuaFunction Inner { get { return function; } }

        // A Lua error throws NLua.Exceptions.LuaScriptException.
        public object[] Call(params object[] args)
        {
            object[] lua_args = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < lua_args.Length; i++)
            {
                lua_args[i] = LuaValues.ToLua(args[i]);
            }
            return LuaValues.Results(function.Call(lua_args), lua);
        }

        // Two wrappers are equal when they hold the same Lua function.
        IntPtr Address()
        {
            lua.Push(function);
            IntPtr p = lua.State.ToPointer(-1);
            lua.State.Pop(1);
            return p;
        }
        public override bool Equals(object obj)
        {
            LuaFunction other = obj as LuaFunction;
            return other != null && other.lua == lua && other.Address() == Address();
        }
        public override int GetHashCode()
        {
            return Address().GetHashCode();
        }
    }

    // A Lua table. Enumerating it gives DictionaryEntry pairs, keys and values converted as for
    // LuaFunction.Call.
    public class LuaTable : IEnumerable
    {
        readonly NLua.LuaTable table;
        readonly NLua.Lua lua;

        public LuaTable(NLua.LuaTable table, NLua.Lua lua)
        {
            this.table = table;
            this.lua = lua;
        }

        internal NLua.LuaTable Inner { get { return table; } }

        public object this[string key]
        {
            get { return LuaValues.ToHost(table[key], lua); }
            set { table[key] = LuaValues.ToLua(value); }
        }
        public object this[int index]
        {
            get { return LuaValues.ToHost(table[(object)(long)index], lua); }
            set { table[(object)(long)index] = LuaValues.ToLua(value); }
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            OrderedDictionary entries = new OrderedDictionary();
            foreach (var kv in lua.GetTableDict(table))
            {
                entries.Add(LuaValues.ToHost(kv.Key, lua), LuaValues.ToHost(kv.Value, lua));
            }
            return entries.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // Converts values between NLua and the uLua shapes the scripts expect (Lua 5.1 numbers are doubles).
    internal static class LuaValues
    {
        public static object ToHost(object value, NLua.Lua lua)
        {
            if (value is long) return (double)(long)value;
            NLua.LuaTable t = value as NLua.LuaTable;
            if (t != null) return new LuaTable(t, lua);
            NLua.LuaFunction f = value as NLua.LuaFunction;
            if (f != null) return new LuaFunction(f, lua);
            return value;
        }

        public static object ToLua(object value)
        {
            if (value is LuaTable) return ((LuaTable)value).Inner;
            if (value is LuaFunction) return ((LuaFunction)value).Inner;
            return value;
        }

        public static object[] Results(object[] results, NLua.Lua lua)
        {
            if (results == null || results.Length == 0) return null;
            object[] list = new object[results.Length];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = ToHost(results[i], lua);
            }
            return list;
        }
    }
}

// Holds a block of bytes meant for the scripts (uLua's way to carry binary strings).
public class LuaStringBuffer
{
    public byte[] buffer;

    public LuaStringBuffer(byte[] buffer)
    {
        this.buffer = buffer;
    }
}
