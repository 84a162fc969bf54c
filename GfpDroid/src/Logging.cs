namespace NorvaTro.Gfp.Droid
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Gfp.Design;

    public static class Logging
    {
        private const string PlatformPathAndroid = "/storage/emulated/0/Android/data/com.lanrebex.telvomex.faberitc/files";
        private const string FolderName = "NorvaTro";
        private const string FileName = "log.txt";
        private static readonly object threadsafeLock = new object();

        // Levels that should be shown are specified with a | so more than 1 can be shown
        private static uint componentIds = uint.MaxValue;
        private static uint projectIds = uint.MaxValue;
        /// <summary>
        /// By default only warnings and above pass; other levels need a call to
        /// SetFilterProjectComponentLevel.
        /// </summary>
        private static LogLevel levels = LogLevel.WarningOrAbove;

        /// <summary>
        /// Replaces all three filters at once. Each value is a bit mask, so several projects,
        /// components or levels can pass together; uint.MaxValue lets every id through.
        /// </summary>
        public static void SetFilterProjectComponentLevel(uint projectIds, uint componentIds, LogLevel levels)
        {
            Logging.projectIds = projectIds;
            Logging.componentIds = componentIds;
            Logging.levels = levels;
        }

        /// <summary>Writes a log statement to a file.</summary>
        /// <returns>Always 0.</returns>
        private static int LogToFile(string log)
        {
            string projectPath = PlatformPathAndroid;
            string folderPath = Path.Combine($"{projectPath}", $"{FolderName}");

            // The folder is created on first write, so the file's parent exists before AppendText
            // opens it.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            string filePath = Path.Combine(folderPath, $"{FileName}");
            // Appends from several threads share one file; the lock keeps each line whole and
            // prevents two writers opening the file at once.
            lock (threadsafeLock)
            {
                // AppendText creates the file if absent and always adds to the end; the writer is
                // disposed per line, so nothing stays buffered between calls.
                using (StreamWriter sw = File.AppendText(filePath))
                {
                    sw.WriteLine(log);
                }
            }

            return 0;
        }

        /// <summary>Extension method to log information.</summary>
        /// <typeparam name="T">Type of any object.</typeparam>
        /// <param name="sender">Any object, for the type (T).</param>
        /// <param name="projectId">The id of the project.</param>
        /// <param name="componentId">The id of the component.</param>
        /// <param name="componentName">The name of the component.</param>
        /// <param name="level">Importance of the log. e.g. <see cref="LogLevel.Error_1"/>.</param>
        /// <param name="message">Message to log.</param>
        /// <param name="callerFilePath">Defined automatically, do not input yourselve.</param>
        /// <param name="callerMemberName">Defined automatically, do not input yourselve.</param>
        /// <param name="callerLineNumber">Defined automatically, do not input yourselve.</param>
        public static void Log<T>(this T sender, uint projectId, uint componentId, string componentName, LogLevel level, string message, [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0)
        {
        }

        /// <summary>
        /// Keeps the last count parts of text split on chars and joins them again. For "a/b/c/d"
        /// with count 2 and '/', the result is "c/d". If count exceeds the part count, Skip gets a
        /// negative number and the whole text is kept.
        /// </summary>
        private static string ExtractProjectFilePath(string text, int count, params char[] chars)
        {
            string[] words = text.Split(chars);
            // Joins with all of chars in a row, so with more than one separator the output differs
            // from the input.
            return words.Skip(words.Length - count).Aggregate((first, second) => first + new string(chars) + second);
        }
    }
}
