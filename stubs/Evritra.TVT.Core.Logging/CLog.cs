// Stand-in for the maker's logging library Evritra.TVT.Core.Logging (an outside library, not part
// of this project). It holds only what 005 and 008 call: CLog.UNHANDLED_EXCEPTION and
// writeError / writeException / writeInformation. Each entry is appended as one line to
// <LocalApplicationData>\Evritra\Logs\<program name>.log.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Evritra.TVT.Core.Logging
{
    public static class CLog
    {
        public const string UNHANDLED_EXCEPTION = "Unhandled exception";

        private static readonly object FileLock = new object();

        private static string LogFilePath
        {
            get
            {
                string folder = Path.Combine(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Evritra"), "Logs");
                return Path.Combine(folder, Process.GetCurrentProcess().ProcessName + ".log");
            }
        }

        public static void writeError(string message, string method, long code = 0, object data = null, StackTrace trace = null)
        {
            Write("ERROR", message, method, code, null, data, trace);
        }

        public static void writeException(string message, string method, Exception exception, long code = 0, object data = null, StackTrace trace = null)
        {
            Write("EXCEPTION", message, method, code, exception, data, trace);
        }

        public static void writeInformation(string message, string method, long code = 0, object data = null, StackTrace trace = null)
        {
            Write("INFO", message, method, code, null, data, trace);
        }

        private static void Write(string level, string message, string method, long code, Exception exception, object data, StackTrace trace)
        {
            StringBuilder line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(' ').Append(level)
                .Append(" [").Append(method).Append("] ").Append(message);
            if (code != 0) line.Append(" code=").Append(code);
            if (data != null) line.Append(" data=").Append(data);
            if (exception != null) line.Append(Environment.NewLine).Append(exception);
            if (trace != null) line.Append(Environment.NewLine).Append(trace);
            try
            {
                string path = LogFilePath;
                lock (FileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, line.ToString() + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                // A log that cannot be written must not stop the program.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
