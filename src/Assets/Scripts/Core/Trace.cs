using UnityEngine;

namespace Game.Core
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class Trace
    {
        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
