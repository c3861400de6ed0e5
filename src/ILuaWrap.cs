/// <summary>
/// Single-method contract: implementers supply a parameterless Register that returns nothing.
/// </summary>
public interface ILuaWrap
{
    void Register();
}
