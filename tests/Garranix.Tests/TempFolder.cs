using System;
using System.IO;
using Xunit;

// Trace.Listeners and the current folder are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garranix.Tests
{
	/// <summary>
	/// Runs a test in a new temporary current folder, where the library's fixed Windows names
	/// (C:\ACA\Logs\, c:\aca\logs\Garranix Warnings.log) land under Mono.
	/// </summary>
	public abstract class TempFolder : IDisposable
	{
		private readonly string _oldFolder = Environment.CurrentDirectory;
		protected readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		protected TempFolder()
		{
			Directory.CreateDirectory(_folder);
			Environment.CurrentDirectory = _folder;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = _oldFolder;
			Directory.Delete(_folder, true);
		}
	}
}
