// Stand-in for Unity's Debug: prints to the console; errors are also kept for the host.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
            Host.errors.Add(Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            LogError(exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
    }
}
