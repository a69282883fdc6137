/*
 * Static helpers for assertions, tracing and exception text. TraceRelease prefixes each message
 * with the local time as HH:mm:ss and passes it to CTraceFile.Current, which drops it while
 * tracing is switched off. The formatted overloads apply string.Format first.
 */
using System;
using System.Text;

namespace ObbeNex
{
	public class CObject
	{
		public static void ASSERT(bool bAssert)
		{
		}

        public static void ASSERT(bool bAssert, string message)
        {
        }

        static string GetTextLine(string Meldung)
		{
			return string.Format("{0} {1}", DateTime.Now.ToString("HH:mm:ss"), Meldung);
		}

		public static void TraceDebug( string Meldung)
		{
		}

		public static void TraceDebug( string format, params object[] args)
		{
			TraceDebug(string.Format(format, args));
		}

		public static void TraceRelease( string Meldung)
		{
			TraceDebug( Meldung);
			CTraceFile.Current.WriteLine(GetTextLine(Meldung));
		}

		public static void TraceRelease( string format, params object[] args)
		{
			TraceRelease(string.Format(format, args));
		}

		/// <summary>
		/// Walks the InnerException chain from the outermost exception inward, adding each message
		/// and stack trace on its own line; null input gives an empty string.
		/// </summary>
		public static string FlattenException(Exception exception)
		{
			var stringBuilder = new StringBuilder();

			while (exception != null)
			{
				stringBuilder.AppendLine(exception.Message);
				stringBuilder.AppendLine(exception.StackTrace);

				exception = exception.InnerException;
			}

			return stringBuilder.ToString();
		}

		public static void TryCatch(Action act)
		{
			try
			{
				act();
			}
			catch (Exception)
			{
			}
		}
	}
}
