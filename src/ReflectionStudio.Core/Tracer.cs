/*
 * Writes an error to trace listeners and to standard error, with the exception message first.
 */
namespace ReflectionStudio.Core.Events
{
    using System;
    using System.Diagnostics;

    public static class Tracer
    {
        public static void Error(string strMessage, Exception exception)
        {
            string strText = exception.Message + Environment.NewLine + strMessage;
            Trace.TraceError(strText);
            Console.Error.WriteLine(strText);
        }
    }
}
