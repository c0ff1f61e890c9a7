// Stand-in for the maker's framework (BrariVan.Utility.Common, .Logging and .CodeGeneration),
// which can't be had: only the members that the component calls, written from its callers.
using System;

namespace BrariVan.Utility.Common
{
    public static class ValueUtility
    {
        public static bool IsEmptyOrNullString(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNotEmptyOrNullString(string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }

    /// <summary>
    /// Measures the time between Log.TraceIn and Log.TraceOut.
    /// </summary>
    public class Stopwatch
    {
        private readonly System.Diagnostics.Stopwatch _stopwatch = System.Diagnostics.Stopwatch.StartNew();

        public TimeSpan Elapsed
        {
            get { return _stopwatch.Elapsed; }
        }
    }
}

namespace BrariVan.Utility.Common.Logging
{
    public class LoggingCategory
    {
        public LoggingCategory(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Warnings and errors go to standard error with their category; traces go to
    /// System.Diagnostics.Trace.
    /// </summary>
    public static class Log
    {
        public static Stopwatch TraceIn(LoggingCategory category)
        {
            System.Diagnostics.Trace.WriteLine("[" + category.Name + "] in");
            return new Stopwatch();
        }

        public static void TraceOut(LoggingCategory category, Stopwatch stopwatch)
        {
            System.Diagnostics.Trace.WriteLine("[" + category.Name + "] out after " + stopwatch.Elapsed.TotalMilliseconds + " ms");
        }

        public static void Warn(LoggingCategory category, string message)
        {
            Console.Error.WriteLine("WARN [" + category.Name + "] " + message);
        }

        public static void Warn(string format, params object[] parameters)
        {
            Console.Error.WriteLine("WARN " + string.Format(format, parameters));
        }

        public static void Error(LoggingCategory category, Exception exception)
        {
            Console.Error.WriteLine("ERROR [" + category.Name + "] " + exception);
        }
    }
}

// The component imports this namespace and uses nothing from it; a namespace exists in an
// assembly only through a type, hence this empty internal class.
namespace BrariVan.Utility.CodeGeneration
{
    internal static class NamespaceMarker
    {
    }
}
