/// <summary>
/// Holds one LuaScriptMgr, created on the first read of LuaMgr and returned on every later read.
/// </summary>
public class Dto
{
	static LuaScriptMgr _LuaMgr = null;
    public static LuaScriptMgr LuaMgr
    {
        get
        {
            if (_LuaMgr == null)
            {
                _LuaMgr = new LuaScriptMgr();
            }
            return _LuaMgr;
        }
    }

}
