/*
 * Writes timestamped log lines to a UTF-16 text file and hooks itself into
 * System.Diagnostics.Trace. The full constructor registers a LogTraceListener, so every TheLog
 * call reaches WriteLine here. It then creates the directory, opens the file (truncating it when
 * overwrite is requested) and writes a product header. With keep-open off, every write reopens the
 * file in append mode and closes it again. If neither the base name nor any of nine numbered
 * alternatives can be opened, logging is switched off for the rest of the object's life. InitLog
 * is the usual entry point; Dispose detaches the listener and closes the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Garranix.Classes
{
	public class LogFile : IDisposable
	{
        private readonly bool _keepLogOpen;
        private readonly bool _logOverwrite;
        private readonly string _logProdName;
        private readonly string _logProdVersion;
        private readonly LogTraceListener _logTraceListener;
        private readonly bool _msTiming;
        /// <summary>
        /// Time the last header was written; WriteLine repeats the header once the calendar day
        /// differs from this.
        /// </summary>
        private DateTime _dateOpened;
        private bool _disposed;
        private bool _logEnabled;
        /// <summary>
        /// Starts as the requested path and is replaced by whichever numbered name actually opened.
        /// </summary>
        private string _logFile;
        private StreamWriter _logFileWriter;
        private bool _logOpened;

		public bool LogEnabled
		{
			get { return _logEnabled; }
			set { _logEnabled = value; }
		}

		public string LogFullName
		{
			get { return _logFile; }
		}

		/// <summary>
		/// Builds a disabled log with no file and no listener: OpenLog and CloseLog return at once,
		/// so every WriteLine returns false.
		/// </summary>
		public LogFile()
		{
			_logEnabled = false;
		}

		public LogFile(string sLogProdName, string sLogProdVersion, string sLogFile, bool bLogOverwrite, bool bKeepLogOpen, bool bUseMsTiming = false)
		{
			//add the logListener
			_logTraceListener = new LogTraceListener(this);
			// Dispose removes this listener again, after which Trace output no longer reaches
			// this file.
			Trace.Listeners.Add(_logTraceListener);

			_logProdName = sLogProdName;

			_msTiming = bUseMsTiming;

			_keepLogOpen = bKeepLogOpen;

			_logEnabled = true;

			_logProdVersion = sLogProdVersion;

			_logOverwrite = bLogOverwrite;
			_logFile = sLogFile;

			InitializeLog();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~LogFile()
		{
			Dispose(false);
		}

		/// <summary>
		/// Only the explicit Dispose path removes the listener. While the listener stays
		/// registered, the static Trace.Listeners collection keeps this object reachable.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					Trace.Listeners.Remove(_logTraceListener);
					CloseLog();
				}
			}
			_disposed = true;
		}

        public bool WriteLine(string line, params object[] args)
        {
            return WriteLine(LogType.Info, line, args);
        }

		public string CreateLogLine(LogType logType, string line, bool bShowHeader = true)
		{
			string time = DateTime.Now.ToString("HH:mm:ss");
			if (_msTiming)
			{
				time = DateTime.Now.ToString("HH:mm:ss.ffff");
			}
			string sLogType = logType.ToString();

			// Tabs become spaces on four-column stops, and trailing blanks are dropped before the
			// padding is added.
			line = line.ReplaceTabs(4).TrimEnd(new[] { ' ' });
			// The message starts 12 columns after the time: column 20 for "14:03:07" (8), where
			// "Info" (4) gets 20 - 8 - 4 - 1 = 7 spaces, and column 25 with ms timing (13), where
			// "Warning" (7) still gets 25 - 13 - 7 - 1 = 4.
			int timeLen = time.Length;
			int total = timeLen + 12;
			int typeLen = sLogType.Length;
			int spacesLen = total - timeLen - typeLen - 1;

			// Without the header, the message is pushed right by total + 1 spaces, which is 21
			// with the plain time format.
			return bShowHeader ? string.Format("{0} {1}{2}{3}", time, sLogType, Tools.Space(spacesLen), line)
							 : string.Format("{0} {1}", Tools.Space(total), line);
		}

		public bool WriteLine(LogType logType, string lines, params object[] args)
		{
		    bool bRetVal = false;

			try
			{
			    // Opens in append mode; when the log is already open, this returns true without
			    // touching the writer.
			    if (!OpenLog(false))
			    {
			        return false;
			    }
			    if (_logFileWriter != null && _logOpened)
			    {
			        // A run that passes midnight gets a new header, whose date marks the change of
			        // day in the file.
			        if (_dateOpened.Date != DateTime.Now.Date)
			        {
			            PrintHeader();
			        }

			        string sLine = args.Length > 0 ? string.Format(lines, args) : lines;
			        // Trailing line breaks are removed first, so "done" followed by a line break
			        // counts as one line and gets the time and type prefix. A message of several
			        // lines is written raw, with no prefix on any line.
			        sLine = sLine.TrimEnd(new[] {'\r', '\n'});
			        string[] asLines = sLine.Split(new string[] {"\r\n", "\n"}, StringSplitOptions.None);
			        if (asLines.Length == 1)
			        {
			            _logFileWriter.WriteLine(CreateLogLine(logType, asLines[0]));
			        }
			        if (asLines.Length > 1)
			        {
			            foreach (string s in asLines)
			            {
			                _logFileWriter.WriteLine(s);
			            }
			        }
			        // Flushing after every write keeps the file current for readers such as
			        // ShowLog while the writer stays open.
			        _logFileWriter.Flush();
			        bRetVal = true;
			    }
			    // Without keep-open, CloseLog adds a blank line and a dashed separator after every
			    // single write.
			    if (!_keepLogOpen)
			    {
			        CloseLog();
			    }
			}
			 
			catch (Exception ex)
			{
				// A failure shows a message box that includes the unwritten text, and returns
				// false instead of throwing.
				string message = string.Format("Eror writing to logfile {0}: {1}\r\nLast message: {2}", LogFullName, ex.Message, lines);
				MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				bRetVal = false;
			}

			return bRetVal;
		}

		public static void ShowLog()
		{
		    // Looks for the file named after the running executable in the fixed log folder; a log
		    // opened under a numbered fallback name is not the one shown.
		    string logname = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log";

            string[] asText = ReadLogFile(Path.Combine(@"C:\ACA\Logs\", logname));

			using (FrmLog log = new FrmLog(asText))
			{
				log.ShowDialog();
			}
		}

		public static string[] ReadLogFile(string sLogFile)
		{
			// FileShare.ReadWrite lets this read succeed while a writer in this process still has
			// the file open. StreamReader's default byte-order-mark detection reads the UTF-16
			// text.
			using (FileStream fs = new FileStream(sLogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				using (StreamReader reader = new StreamReader(fs))
				{
				    string tekst = reader.ReadToEnd();
				    // Splitting on both characters with empty entries removed also drops every
				    // blank line of the file.
				    string[] asText = tekst.Split(new[] { '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
					return asText;
				}
			}
		}
        #region Private Methods

        /// <summary>
        /// For counter 3, "logs\app.log" yields "logs\app(3).log". The name is built from
        /// LogFullName, and sFullName is used only for counter 0.
        /// </summary>
        private string CreateFileName(string sFullName, int counter)
		{
            if (counter > 0)
            {
                string path = Path.GetDirectoryName(LogFullName);
                string filename = Path.GetFileNameWithoutExtension(LogFullName);
                string ext = Path.GetExtension(LogFullName);
                string sNewFilename = Path.Combine(path, filename + "(" + counter + ")" + ext);
                return sNewFilename;                
            }
            return sFullName;
		}

		public bool OpenLog(bool clearLog)
		{
			if (!_logEnabled)
			{
				return false;
			}

			// Tries the base name first, then "(1)" up to "(9)", and stops at the first name that
			// opens; any exception moves on to the next name.
			for (int i = 0; i < 10; i++)
			{
			    try
			    {
			        if (!_logOpened)
			        {
			            string sFileName = CreateFileName(_logFile, i);

			            // clearLog true truncates the file; otherwise it appends.
			            _logFileWriter = new StreamWriter(sFileName, !clearLog, Encoding.Unicode);
			            GC.SuppressFinalize(_logFileWriter);
			            _logOpened = true;
			            // Later reopenings, and LogFullName, use the name that worked.
			            _logFile = sFileName;
			        }
			        return true;
			    }
			    catch (Exception)
			    {
			        continue;
			    }
			} 
			string message = string.Format("Eror Opening Logfile <{0}>, Logging Disabled.", LogFullName);
			MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

			// After all ten attempts fail, logging is disabled, so later writes return false
			// without showing this message again.
			_logOpened = false;
			_logEnabled = false;
			return false;
		}

		public void CloseLog()
		{
			// Returns without closing when logging is disabled, so code that disables logging must
			// close the writer first, as the catch in InitializeLog does.
			if (!_logEnabled)
			{
				return;
			}

			try
			{
				if (_logOpened && _logFileWriter != null) 
				{
					_logFileWriter.WriteLine();
					_logFileWriter.WriteLine("-------------------------------------------------------");
					_logFileWriter.Close();

					_logFileWriter.Dispose();
					_logFileWriter = null; 
				}
			}
			catch (ObjectDisposedException)
			{
			}
			catch (Exception ex)
			{
				string message = string.Format("Error closing logfile {0}: {1}", LogFullName, ex.GetType());
				MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			_logOpened = false;
		}

		private void InitializeLog()
		{
			if (String.IsNullOrEmpty(LogFullName))
			{
				string msg = string.Format("Empty or incorrect logname {0}. Logging disabled!", LogFullName);
				MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				LogEnabled = false;
				return;
			}
			string dir = Path.GetDirectoryName(LogFullName);
			if (dir != null && !Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}

		    // Overwrite mode can truncate only here at start-up: later opens from WriteLine
		    // append, and PrintHeader finds the log already open.
		    if (!OpenLog(_logOverwrite))
		    {
		        return;
		    }
		    try
		    {
		        PrintHeader();

		        if (!_keepLogOpen)
		        {
		            CloseLog();
		        }
		    }
		    catch (Exception ex)
		    {
		        string message = string.Format("Eror Initializing Logfile {0}: {1}", LogFullName, ex.Message);
		        MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		        // CloseLog must run while logging is still enabled; otherwise it would return
		        // without closing the writer.
		        CloseLog();

		        _logEnabled = false;
		    }
		}

		private void PrintHeader()
		{
			if (!OpenLog(_logOverwrite))
			{
				return;
			}

			_dateOpened = DateTime.Now;
            // The banner is skipped when both name and version are empty, but the day stamp above
            // is still updated.
            if (_logProdName != string.Empty || _logProdVersion != string.Empty)
			{
				_logFileWriter.WriteLine();
				_logFileWriter.WriteLine("=========== {0} {1} on {2} at {3} ================", _logProdName, _logProdVersion,
					DateTime.Now.ToString("dd/MM/yy"), DateTime.Now.ToString("HH:mm:ss"));
				_logFileWriter.WriteLine();

				_logFileWriter.WriteLine("(C) Garranix Software Development B.V. ©2005 - " + DateTime.Now.Year);
				_logFileWriter.WriteLine();
				_logFileWriter.WriteLine("=================================================================");
				_logFileWriter.WriteLine();
				_logFileWriter.Flush();
			}
		}
		#endregion //Private Methods

        /// <summary>
        /// The file goes into the fixed log folder in append mode with keep-open on. Any exception
        /// yields a disabled log from the parameterless constructor, which registers no listener.
        /// </summary>
        public static LogFile InitLog(bool writeToConsole = false, string sProductName = null, string sDescription = "", bool bUseMsTiming = false, string sLogFileName = null)
		{
			try
			{
				if (sLogFileName == null)
				{
					sLogFileName = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".log";
				}
				if (string.IsNullOrEmpty(sProductName))
				{
					sProductName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
				}
				LogFile theLog = new LogFile(sProductName, Application.ProductVersion, Path.Combine(@"C:\ACA\Logs\", sLogFileName), false, true, bUseMsTiming);

                if (!string.IsNullOrEmpty(sDescription))
				{
					theLog.WriteLine(sDescription);
				}
				if (writeToConsole)
				{
					// Added after the file listener, so each trace line reaches the file first and
					// then the console.
					Trace.Listeners.Add(new ConsoleTraceListener2());
				}

				return theLog;
			}
			catch (Exception)
			{
				MessageBox.Show(@"Failed to create logfile", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return new LogFile();
			}
			
		}


	}
}
