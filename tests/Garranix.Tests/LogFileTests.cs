/*
 * Tests LogFile by writing real log files into the per-test temporary folder and reading them back
 * with ReadLogFile. After name, version and path, the constructor's first flag picks overwriting
 * over appending and its third turns on millisecond timing. Entries also reach a log through the
 * static TheLog, but only until that log is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garranix.Classes;
using Xunit;

namespace Garranix.Tests
{
	public class LogFileTests : TempFolder
	{
		#region Usage

		[Fact]
		public void FileLogWritesHeaderTypedEntriesAndFooter()
		{
			string sFile = Path.Combine(_folder, "file.log");
			using (LogFile log = new LogFile("Prod", "1.2", sFile, true, true))
			{
				Assert.True(log.WriteLine(LogType.Warning, "disk {0}", "full"));
				Assert.True(log.WriteLine("a\tb"));
				Assert.True(log.WriteLine(LogType.Error, "first\nsecond"));
			}

			string[] asLines = LogFile.ReadLogFile(sFile);
			Assert.Equal(8, asLines.Length);
			Assert.StartsWith("=========== Prod 1.2 on ", asLines[0]);
			Assert.StartsWith("(C) Garranix Software Development B.V.", asLines[1]);
			// Each entry is an hh:mm:ss time, a space and the type padded to eleven characters, so
			// Warning gets four spaces and Info seven.
			Assert.Matches(@"^\d\d:\d\d:\d\d Warning    disk full$", asLines[3]);
			Assert.Matches(@"^\d\d:\d\d:\d\d Info       a   b$", asLines[4]);
			Assert.Equal(new[] { "first", "second", "-------------------------------------------------------" }, asLines.Skip(5));
		}

		[Fact]
		public void InitLogWritesTheApplicationLogAndEchoesToTheConsole()
		{
			TextWriter oldOut = Console.Out;
			StringWriter console = new StringWriter();
			Console.SetOut(console);
			try
			{
				using (LogFile.InitLog(true, "Demo", "Started"))
				{
					TheLog.WriteLine(LogType.Error, "boom {0}", 7);
				}
			}
			finally
			{
				Console.SetOut(oldOut);
				// InitLog with true adds one ConsoleTraceListener2 to the shared Trace.Listeners,
				// and removing it keeps later tests from echoing to the console.
				Trace.Listeners.Remove(Trace.Listeners.OfType<ConsoleTraceListener2>().Single());
			}

			string sFile = Path.Combine(@"C:\ACA\Logs\", Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log");
			string[] asLines = LogFile.ReadLogFile(sFile);
			Assert.StartsWith("=========== Demo ", asLines[0]);
			Assert.Matches(@"^\d\d:\d\d:\d\d Info       Started$", asLines[3]);
			Assert.Matches(@"^\d\d:\d\d:\d\d Error      boom 7$", asLines[4]);
			// The console copy holds the type and the message without the time.
			Assert.Equal("Error boom 7" + Environment.NewLine, console.ToString());
		}

		[Fact]
		public void TheLogReachesALogWithItsTypeUntilItIsDisposed()
		{
			string sFile = Path.Combine(_folder, "trace.log");
			using (new LogFile("Prod", "1.2", sFile, true, false))
			{
				TheLog.WriteLine(LogType.Warning, "disk {0}", "full");
			}
			// Once the log is disposed, TheLog writes no longer reach its file.
			TheLog.WriteLine("after dispose");

			string[] asLines = LogFile.ReadLogFile(sFile);
			Assert.Matches(@"^\d\d:\d\d:\d\d Warning    disk full$", asLines[4]);
			Assert.DoesNotContain(asLines, s => s.EndsWith("after dispose"));
		}

		[Fact]
		public void ReadLogFileReadsWhileTheWriterHoldsTheFile()
		{
			string sFile = Path.Combine(_folder, "open.log");
			using (LogFile log = new LogFile("Prod", "1.2", sFile, true, true))
			{
				log.WriteLine("still open");

				// The file can be read while the writer still has it open, and the entry is
				// already in it.
				Assert.EndsWith("still open", LogFile.ReadLogFile(sFile).Last());
			}
		}

		#endregion

		#region Rules

		[Fact]
		public void AppendKeepsEarlierEntriesAndOverwriteDropsThem()
		{
			string sFile = Path.Combine(_folder, "modes.log");
			using (LogFile log = new LogFile("Prod", "1.2", sFile, true, false))
			{
				log.WriteLine("one");
			}
			using (LogFile log = new LogFile("Prod", "1.2", sFile, false, false))
			{
				log.WriteLine("two");
			}
			string[] asAppended = LogFile.ReadLogFile(sFile);
			Assert.Equal(2, asAppended.Count(s => s.StartsWith("=========== Prod")));
			Assert.Contains(asAppended, s => s.EndsWith("one"));

			// Passing true starts the file afresh and drops both earlier entries, while the false
			// above appended a second header.
			using (new LogFile("Prod", "1.2", sFile, true, false))
			{
			}
			Assert.DoesNotContain(LogFile.ReadLogFile(sFile), s => s.EndsWith("one") || s.EndsWith("two"));
		}

		[Fact]
		public void DisabledLogWritesNothing()
		{
			using (LogFile log = new LogFile())
			{
				// A LogFile built without arguments writes nothing, and WriteLine returns false.
				Assert.False(log.WriteLine("lost"));
			}
		}

		[Fact]
		public void MsTimingPutsEveryMessageInOneColumn()
		{
			using (LogFile log = new LogFile("Prod", "1.2", Path.Combine(_folder, "ms.log"), true, false, true))
			{
				foreach (LogType logType in new[] { LogType.Info, LogType.Warning, LogType.Error })
				{
					// With millisecond timing the prefix is 25 characters for every type and ends
					// in a space at index 24, so Substring(25) is the message alone.
					string sLine = log.CreateLogLine(logType, "disk full");
					Assert.Equal("disk full", sLine.Substring(25));
					Assert.Equal(' ', sLine[24]);
				}
			}
		}

		[Fact]
		public void TraceLineReadsTheTypeFromALeadingDigit()
		{
			// A typed line is written with ToString and parsed back, and the message starting with
			// the digit 5 still keeps its Error type and its text.
			TraceLine typed = new TraceLine(new TraceLine(LogType.Error, "5 files").ToString());
			Assert.Equal(LogType.Error, typed.LogType);
			Assert.Equal("5 files", typed.Message);

			// Text without a leading digit is read as an unchanged Info message.
			TraceLine plain = new TraceLine("no digit");
			Assert.Equal(LogType.Info, plain.LogType);
			Assert.Equal("no digit", plain.Message);
		}

		#endregion
	}
}
