/*
 * Logger keeps its output target in two static fields. init resolves and creates the folder, Start
 * picks that day's file in it, and Write appends to the file under a lock, or writes to standard
 * error while no file is chosen.
 */
using System;
using System.IO;

namespace Core
{
    /// <summary>
    /// Writes the application log: one file a day in the app folder's LogDir once Config.init has
    /// run, standard error before that. Lines above the configured LogLevel are dropped. Never throws.
    /// </summary>
    public static class Logger
    {
        static readonly object sync = new object();
        static string logDir;
        static string logFile;

        public static void init()
        {
            try
            {
                // The LogDir config value is taken relative to the app folder, with "Log" when it
                // is missing.
                logDir = Config.PlatformInfo.PathCombine(Config.PlatformInfo.AppFolder, (string)Config.Values["LogDir"] ?? "Log");
                Directory.CreateDirectory(logDir);
            }
            catch (Exception ex)
            {
                // A null folder keeps Start from choosing a file, so logging stays on standard
                // error.
                logDir = null;
                Console.Error.WriteLine("Logger.init: " + ex.Message);
            }
        }

        public static void Start()
        {
            if (logDir != null)
                logFile = Path.Combine(logDir, DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        public static void Write(LogLevel level, string message)
        {
            try
            {
                object max = Config.Values["LogLevel"];
                // An unset or non-LogLevel config value counts as ERROR. OFF is never written.
                if (level == LogLevel.OFF || level > (max is LogLevel l ? l : LogLevel.ERROR))
                    return;
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message;
                // The lock keeps concurrent appends to the file from interleaving.
                lock (sync)
                {
                    if (logFile == null)
                        Console.Error.WriteLine(line);
                    else
                        File.AppendAllText(logFile, line + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Logger: " + ex.Message + ": " + message);
            }
        }

        public static void LogException(string tag, Exception ex)
        {
            Write(LogLevel.ERROR, tag + ": " + ex);
        }
    }
}
