/*
 * Formats one log line per call and writes it with Trace.WriteLine, so it reaches whatever trace
 * listeners are registered. Every overload ends in the full Log<T> that takes a project id and a
 * component id. The shorter overloads fill in the FenveDex project id, a component number and
 * name, and a level. Caller file, member and line are filled in by the caller attributes at the
 * outermost call and then handed down explicitly, so the line names the real caller and not this
 * class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp
{
    /// <summary>
    /// Writes log lines (time, level, project/component, sender type, caller, message) to the
    /// trace listeners.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Extension on any sender. Only the static type T goes into the line, not the instance, so
        /// a sender held as object logs "Object".
        /// </summary>
        public static void Log<T>(this T sender, uint projectId, uint componentId, string componentName, LogLevel level, string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            Trace.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {projectId}.{componentId} {componentName} " +
                $"{typeof(T).Name} {Path.GetFileName(callerFilePath)}:{callerLineNumber} {callerMemberName}: {message}");
        }

        /// <summary>
        /// Uses component id 0 with a free component name. The caller values are passed on
        /// explicitly so the forwarding call does not replace them with its own.
        /// </summary>
        public static void Log<T>(this T sender, string componentName, LogLevel level, string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(sender, (uint)MessageIdentifier.FenveDex, 0u, componentName, level, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// Uses the enum's numeric value as the component id and its name as the component text.
        /// </summary>
        public static void Log<T>(this T sender, Component component, LogLevel level, string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(sender, (uint)MessageIdentifier.FenveDex, (uint)component, $"{component}", level, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// Same as the component overload, with the text widened to "component/interface".
        /// </summary>
        public static void Log<T>(this T sender, Component component, Interface iface, LogLevel level, string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(sender, (uint)MessageIdentifier.FenveDex, (uint)component, $"{component}/{iface}", level, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// Short form: the message (empty logs just the caller) at Info_1 unless a level is given.
        /// </summary>
        public static void Log<T>(this T sender, string message = "", LogLevel level = LogLevel.Info_1,
            [CallerLineNumber] int callerLineNumber = 0, [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "") =>
            Log(sender, (uint)MessageIdentifier.FenveDex, 0u, $"{Component.Onbekend}", level, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// The static helpers pass string.Empty as sender, so the type column always reads String.
        /// They use component 0 and the text Onbekend.
        /// </summary>
        public static void LogInformation(string message = "",
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(string.Empty, (uint)MessageIdentifier.FenveDex, 0u, $"{Component.Onbekend}", LogLevel.Info_1, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// Logs at Warn_1; otherwise the same as LogInformation.
        /// </summary>
        public static void LogWarning(string message = "",
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(string.Empty, (uint)MessageIdentifier.FenveDex, 0u, $"{Component.Onbekend}", LogLevel.Warn_1, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// A value or call the caller does not handle; without a message just the caller is logged.
        /// </summary>
        public static void LogNotSupported(string message = "",
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(string.Empty, (uint)MessageIdentifier.FenveDex, 0u, $"{Component.Onbekend}", LogLevel.Warn_2, message, callerFilePath, callerMemberName, callerLineNumber);

        /// <summary>
        /// Unlike the other static helpers, the message is required here. It is logged at Error_1.
        /// </summary>
        public static void Error(string message,
            [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLineNumber = 0) =>
            Log(string.Empty, (uint)MessageIdentifier.FenveDex, 0u, $"{Component.Onbekend}", LogLevel.Error_1, message, callerFilePath, callerMemberName, callerLineNumber);
    }
}
