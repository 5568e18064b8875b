/*
 * Text helpers for log formatting, and a listener that decodes Trace strings into a LogFile.
 */
using System;
using System.Diagnostics;

namespace Garranix.Classes
{
	internal static class Tools
	{
		public static string ReplaceTabs(this string sText, int tabInSpaces)
		{
			if (sText == null) return null;

			int iIndex;
			// Pads each tab to the next multiple of tabInSpaces: with 4, "ab", tab, "c" gets two
			// spaces.
			while ((iIndex = sText.IndexOf('\t')) > -1)
			{
				int space = iIndex % tabInSpaces;
				string part1 = sText.Substring(0, iIndex);
				string part2 = sText.Substring(iIndex + 1);
				sText = part1 + Space(tabInSpaces - space) + part2;
			}
			return sText;
		}

		public static string Space(int count)
		{
			string spc = "";
			for (int i = 0; i < count; i++)
			{
				spc += " ";
			}
			return spc;
		}
	}

	public class LogTraceListener : TraceListener
	{
		private readonly LogFile _theLog;

		public LogTraceListener()
		{
			throw new NotSupportedException();
		}

		public LogTraceListener(LogFile theLog)
		{
			_theLog = theLog;
		}

		public override void Write(string sLine)
		{
			TraceLine l = new TraceLine(sLine);
			// The message goes with no arguments, so it is never reparsed as a format string.
			_theLog.WriteLine(l.LogType, l.Message);
		}

		public override void WriteLine(string sLine)
		{
			TraceLine l = new TraceLine(sLine);
			_theLog.WriteLine(l.LogType, l.Message);
		}
	}
}
