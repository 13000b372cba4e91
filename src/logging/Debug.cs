/*
 * The engine's log: errors and exceptions go to standard error.
 */
using System;

namespace Logging {
    public static class Debug {
        public static void LogError(string message) {
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception e) {
            Console.Error.WriteLine(e);
        }
    }
}
