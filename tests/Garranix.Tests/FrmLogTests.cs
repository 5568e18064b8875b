/*
 * Builds the log viewer from fixed lines and checks each line's text and colour in its rich text
 * box.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garranix.Classes;
using Xunit;

namespace Garranix.Tests
{
	public class FrmLogTests
	{
		[Fact]
		public void ViewerShowsTheLinesColouredByKeyword()
		{
			string[] asLines = { "12:00:00 Info       started", "12:00:01 Error      disk error", "12:00:02 Warning    low memory", "done" };
			using (FrmLog form = new FrmLog(asLines))
			{
				RichTextBox box = form.Controls.OfType<RichTextBox>().Single();
				// Reading Handle creates the box's window before the selections below are made.
				IntPtr hBox = box.Handle;

				Assert.Equal(asLines, box.Lines.Take(asLines.Length));
				Color[] colours = asLines.Select((s, i) =>
				{
					box.Select(box.GetFirstCharIndexFromLine(i), s.Length);
					return box.SelectionColor;
				}).ToArray();
				// The Info line and the plain "done" line with no time both stay black.
				Assert.Equal(new[] { Color.Black, Color.Red, Color.DarkOrange, Color.Black }, colours);
			}
		}
	}
}
