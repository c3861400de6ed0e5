// Stand-in for Junfine.Debuger: the Debuger log wrapper, written from the calls in src/, writing
// through UnityEngine.Debug.
namespace Junfine.Debuger
{
    public static class Debuger
    {
        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
