/*
 * Appends a timestamped line tagged with the source to the file named in SCLineInit.LoggingFile;
 * if that setting is empty or the write fails, the message is dropped silently.
 */
using System;
using System.IO;

namespace ManagedLib
{
    internal static class Logger
    {
        public static void WriteMessage(string source, string message)
        {
            try
            {
                if (string.IsNullOrEmpty(SCLineInit.LoggingFile))
                    return;

                File.AppendAllText(SCLineInit.LoggingFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{source}] {message}{Environment.NewLine}");
            }
            catch
            {
            }
        }
    }
}
