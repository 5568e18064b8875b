/*
 * Shows log text in a colour-coded, read-only dialog and holds the tracing plumbing behind it.
 * TheLog turns a LogType and a message into one string whose first character is the type's number,
 * and passes it to Trace.WriteLine. Each registered listener rebuilds a TraceLine from that string
 * to recover the type and the message; ConsoleTraceListener2 then prints them to the console.
 * TORLADORWarnings keeps a separate marker file at a fixed path, which can be created, appended to
 * only while it exists, read back and deleted with retries.
 */
using System;
using System.Collections.Generic; 
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Garranix.Classes
{
	/// <summary>
	/// The title bar has no control box; the OK button is the accept button and closes the dialog
	/// with DialogResult.OK.
	/// </summary>
	public class FrmLog : System.Windows.Forms.Form
	{
		#region Public Methods
		public FrmLog(string[] sLogText)
		{ 
			InitializeComponent(); 
			// Mono wipes colours set before the text box has a handle, so it is made first.
			IntPtr hRichTextBox = _richTextBox1.Handle;
			foreach (string line in sLogText)
			{ 
				// Every line starts as black, and the colour chosen here applies to the text
				// appended next. A line holding both words ends up orange because the warning test
				// runs last.
				_richTextBox1.SelectionColor = Color.Black;
				// Matching is case-insensitive and looks anywhere in the line, so "Errors: 0" is
				// also shown in red.
				if (line.ToLower().Contains("error"))
				{
					_richTextBox1.SelectionColor = Color.Red; 
				}
				if (line.ToLower().Contains("warning"))
				{
					_richTextBox1.SelectionColor = Color.DarkOrange;
				} 
				_richTextBox1.AppendText(line + "\r\n");
			} 
		}
		#endregion
		#region Protected Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region Private Methods
		#region Designer generated code

		private Button _btnOk;
		private RichTextBox _richTextBox1;

		#region Required Designer variable

		private Container components = null;

		#endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this._btnOk = new Button(); 
			this._richTextBox1 = new RichTextBox();
			SuspendLayout();

			this._btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._btnOk.DialogResult = DialogResult.OK;
			this._btnOk.Location = new Point(586, 382);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new Size(75, 23);
			this._btnOk.TabIndex = 0;
			this._btnOk.Text = "OK"; 
			this._richTextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._richTextBox1.BackColor = Color.White;
			this._richTextBox1.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this._richTextBox1.Location = new Point(8, 12);
			this._richTextBox1.Name = "_richTextBox1";
			this._richTextBox1.ReadOnly = true;
			this._richTextBox1.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
			this._richTextBox1.Size = new Size(658, 354);
			this._richTextBox1.TabIndex = 3;
			this._richTextBox1.WordWrap = false; 
			AcceptButton = this._btnOk;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = Color.White;
			this.ClientSize = new Size(674, 416);
			this.ControlBox = false;
			this.Controls.Add(this._richTextBox1);
			this.Controls.Add(this._btnOk);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FrmLog";
			this.Text = "Log File";
			Activated += frmLog_Activated;
			Load += frmLog_Load;
			ResumeLayout(false);

		}

		#endregion

		private void frmLog_Load(object sender, EventArgs e)
		{ 
		}

		private void frmLog_Activated(object sender, EventArgs e)
		{
			//set the caret at the end of all the text 
			this._richTextBox1.Focus();
			// Clearing the selection before moving its start leaves a bare caret at the end rather
			// than a highlighted range.
			this._richTextBox1.SelectionLength = 0;
			this._richTextBox1.SelectionStart = this._richTextBox1.TextLength + 1;
		}

		#endregion //Private Methods
	}

	#region Trace Listener Section
	/// <summary>
	/// Pairs a LogType with its message and converts between that pair and the one-string form sent
	/// through Trace: ToString puts the type's number in front, so Warning with "Disk full" becomes
	/// "1Disk full".
	/// </summary>
	public class TraceLine
	{
		public LogType LogType;
		public string Message;

		public override string ToString()
		{
			return ((int) LogType) + Message;
		}
		
		public TraceLine(string sLine)
		{
			try
			{ 
				// "2Disk full" gives Error and "Disk full". A first character that is not a digit,
				// an empty string or null lands in the catch, which keeps the whole text as an
				// Info message.
				char cLogType = sLine[0];
                LogType = (LogType)int.Parse(cLogType.ToString());
                Message = sLine.Substring(1);
			}
			catch (Exception)
			{
                LogType = LogType.Info;
				Message = sLine;
			}
		}

		public TraceLine(LogType logType, string sMessage)
		{
			LogType = logType;
			Message = sMessage;
		}
	}

	public class ConsoleTraceListener2 : System.Diagnostics.TraceListener
	{

		public ConsoleTraceListener2()
		{
		}
		 
		/// <summary>
		/// Both overrides decode the type prefix and print the type's name, so "1Disk full" appears
		/// as "Warning Disk full".
		/// </summary>
		public override void Write(string sLine)
		{
			TraceLine l = new TraceLine(sLine);
			Console.WriteLine(l.LogType + " " + l.Message);
		}
 
		public override void WriteLine(string sLine)
		{
			TraceLine l = new TraceLine(sLine);
			Console.WriteLine(l.LogType+" " + l.Message);
		}
	}

	public static class TORLADORWarnings
	{
		private const string WarningFile = @"c:\aca\logs\Garranix Warnings.log";

		/// <summary>
		/// Also returns true when there was nothing to delete; a failure is logged as a warning and
		/// reported as false, not thrown.
		/// </summary>
		public static bool TryRemoveFile(string sWarningFile)
		{
			try
			{
				if (File.Exists(sWarningFile))
				{
					File.Delete(sWarningFile);
				}
				return true;
			}
			catch (Exception ex)
			{
                TheLog.WriteLine(LogType.Warning, "Failed to delete file {0}: {1}", sWarningFile, ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Makes up to five attempts and waits two seconds after each one that leaves the file in
		/// place, so a file that cannot be removed holds the caller for about ten seconds.
		/// </summary>
		public static void RemoveWarningFile()
		{
			int counter = 0;
			while (File.Exists(WarningFile) && counter<5)
			{
				TryRemoveFile(WarningFile);
				counter++;
				if (File.Exists(WarningFile))
				{
					System.Threading.Thread.Sleep(2000);
				}
			}
		}

		public static bool WarningFileExists()
		{
			try
			{
				return File.Exists(WarningFile);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static void CreateWarningFile()
		{
			try
			{
				using (File.Create(WarningFile)){}
			}
			catch (Exception ex)
			{
				TheLog.WriteLine(@"Unable to create Warning File: " + ex.Message);
			} 
		}

		/// <summary>
		/// Returns the trimmed contents, or an empty string when the file is absent.
		/// </summary>
		public static string ReadWarningFile()
		{
			if (File.Exists(WarningFile))
			{
                return File.ReadAllText(WarningFile).Trim();
			}
            return "";
		}
	
		public static bool AddLineToWarningFile(string sMessage)
		{
			var messages = new List<string>();
			messages.Add(sMessage);

			return AddLineToWarningFile(messages);
		}

		/// <summary>
		/// Only appends to a file that already exists and never creates it; without the file the
		/// lines are dropped and false is returned.
		/// </summary>
		public static bool AddLineToWarningFile(IEnumerable<string> messages)
		{
			try
			{
				if (File.Exists(WarningFile))
				{
					TheLog.WriteLine("Updating TORLADORUpdater warning file");

					File.AppendAllLines(WarningFile, messages);
					return true;
				}
				TheLog.WriteLine(@"Garranix Warning file not found.");
				return false;
			}
			catch (Exception ex)
			{
				TheLog.WriteLine(LogType.Warning, ex.Message);
				return false;
			}
		}
	}

	public static class TheLog
	{

        [StringFormatMethod("sMessage")]
        public static void WriteLine(LogType logType, string sMessage, params object[] args)
		{ 
			// Formatting is skipped when there are no arguments, so a message with literal braces
			// such as "{x}" passes unchanged instead of making string.Format throw.
			string sText = args.Length == 0 ? sMessage : string.Format(sMessage, args);
			TraceLine tl = new TraceLine(logType, sText);
			// The listeners receive the prefixed text, for example "2Disk full" for an error, and
			// parse the type back out of it.
			System.Diagnostics.Trace.WriteLine(tl.ToString()); 
		}

		public static void WriteLine()
		{ 
			TraceLine tl = new TraceLine(LogType.Info, "");
			System.Diagnostics.Trace.WriteLine(tl.ToString()); 
		}

        [StringFormatMethod("sMessage")]
        public static void WriteLine(string sMessage, params object[] args)
		{ 
			string sText = args.Length == 0 ? sMessage : string.Format(sMessage, args);
            TraceLine tl = new TraceLine(LogType.Info, sText);
			System.Diagnostics.Trace.WriteLine(tl.ToString());
		}  
	}
	#endregion
}
