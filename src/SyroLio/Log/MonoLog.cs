/*
 * Writes through Unity's Debug log: Log and LogWarning put the channel's enum name in brackets, as
 * "[UI] Opened", while exceptions pass through unchanged with no channel.
 */
using System;
using UnityEngine;

namespace SyroLio.Log
{
    /// <summary>
    /// Writes through UnityEngine.Debug, the message prefixed with its channel.
    /// </summary>
    public static class MonoLog
    {
        public static void Log(MonoLogChannel channel, string message)
        {
            Debug.Log("[" + channel + "] " + message);
        }

        public static void LogWarning(MonoLogChannel channel, string message)
        {
            Debug.LogWarning("[" + channel + "] " + message);
        }

        public static void LogException(Exception exception)
        {
            Debug.LogException(exception);
        }
    }
}
