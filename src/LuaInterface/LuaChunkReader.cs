/*
 * Delegate shapes for loading Lua code: a reader that fills a size and returns text, and a
 * name-to-bytes file loader.
 */
using System;

namespace LuaInterface
{
	public struct ReaderInfo
	{
		public string chunkData;
		public bool finished;
	}

	public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

	public delegate byte[] ReadLuaFile(string name);
}
