// Stand-in for UnityEngine.Debug (plain): prints to the console; errors are also kept in Host.Errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message)
        {
            Host.Errors.Add("" + message);
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
