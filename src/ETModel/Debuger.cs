/*
 * Wraps Unity's Debug logging behind one static switch. When EnableLogger is false, Log,
 * LogWarning and LogError all print nothing, errors included.
 */
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// 日志输出，EnableLogger 由 GlobalConfig.isLog 控制
    /// </summary>
    public class Debuger
    {
        /// <summary>
        /// Starts true, so messages print until something sets it false.
        /// </summary>
        public static bool EnableLogger = true;

        public static void Log(object message)
        {
            if (EnableLogger)
            {
                Debug.Log(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (EnableLogger)
            {
                Debug.LogWarning(message);
            }
        }

        public static void LogError(object message)
        {
            if (EnableLogger)
            {
                Debug.LogError(message);
            }
        }
    }
}

/// <summary>
/// 不引用 ETModel 的脚本通过此名使用 ETModel.Debuger
/// </summary>
public class Debuger : ETModel.Debuger
{
}
