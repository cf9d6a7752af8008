using UnityEngine;

namespace SybeVo.Utils
{
    /// <summary>
    /// The framework's log, printed only while EnableLog is set.
    /// </summary>
    public static class Debugger
    {
        public static bool EnableLog = true;

        public static void Log(object message)
        {
            if (EnableLog)
            {
                Debug.Log(message);
            }
        }
    }
}
