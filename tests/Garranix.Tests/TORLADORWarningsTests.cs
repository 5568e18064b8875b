/*
 * Runs the warning file through creation, appending, reading and removal inside the temporary
 * folder.
 */
using System;
using Garranix.Classes;
using Xunit;

namespace Garranix.Tests
{
	public class TORLADORWarningsTests : TempFolder
	{
		[Fact]
		public void WarningFileIsCreatedFilledReadAndRemoved()
		{
			TORLADORWarnings.CreateWarningFile();
			Assert.True(TORLADORWarnings.WarningFileExists());

			Assert.True(TORLADORWarnings.AddLineToWarningFile("disk full"));
			Assert.True(TORLADORWarnings.AddLineToWarningFile(new[] { "a", "b" }));
			// Each added line, whether single or from an array, ends up on its own line in what is
			// read back.
			Assert.Equal(string.Join(Environment.NewLine, "disk full", "a", "b"), TORLADORWarnings.ReadWarningFile());

			TORLADORWarnings.RemoveWarningFile();
			Assert.False(TORLADORWarnings.WarningFileExists());
			Assert.Equal("", TORLADORWarnings.ReadWarningFile());
		}

		[Fact]
		public void AddingToAMissingWarningFileFails()
		{
			// With no file present, adding fails and creates no file.
			Assert.False(TORLADORWarnings.AddLineToWarningFile("lost"));
			Assert.False(TORLADORWarnings.WarningFileExists());
		}
	}
}
