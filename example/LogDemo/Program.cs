using System;
using Garranix.Classes;

namespace LogDemo
{
	/// <summary>
	/// Writes each command-line argument to the application log through TheLog, then shows the log.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] asArgs)
		{
			using (LogFile.InitLog(true, "LogDemo", "Log demo started"))
			{
				foreach (string sArg in asArgs)
				{
					TheLog.WriteLine(sArg);
				}
			}
			LogFile.ShowLog();
		}
	}
}
