/*
 * Base class for tests that reach the reporting assembly, with helpers that read the report and
 * wait for a launched program's mark file.
 */
using System;
using System.IO;
using System.Threading;

namespace HPSAObjectMetrics.Tests
{
	// Lays the reporting stand-in out under a temp windir as the GAC holds it, opts the user in
	// and names a fresh report file; Dispose clears the environment again.
	public abstract class ReportingStandIn : IDisposable
	{
		/// <summary>
		/// The path is static and fixed, so every test shares one windir. The copy overwrites, and
		/// the disabled test parallelization keeps tests from racing on it.
		/// </summary>
		private static readonly string windir = Path.Combine(Path.GetTempPath(), "HPSAObjectMetrics.windir");
		protected readonly string ReportFile = Path.Combine(Path.GetTempPath(), "HPSAObjectMetrics.report");
		protected readonly string Mark = Path.Combine(Path.GetTempPath(), "HPSAObjectMetrics.mark");

		protected ReportingStandIn()
		{
			string gacFolder = Path.Combine(windir, "assembly", "GAC_MSIL", "IXVEVO.SupportFramework", "1.0.0.0");
			Directory.CreateDirectory(gacFolder);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IXVEVO.SupportFramework.dll"), Path.Combine(gacFolder, "IXVEVO.SupportFramework.dll"), true);
			File.Delete(ReportFile);
			File.Delete(Mark);
			Environment.SetEnvironmentVariable("windir", windir);
			Environment.SetEnvironmentVariable("SUPPORTFRAMEWORK_CIP", "1");
			Environment.SetEnvironmentVariable("SUPPORTFRAMEWORK_REPORT", ReportFile);
		}

		protected string ReportLine()
		{
			// Throws if no report was written, because ReadAllLines then finds no file. Only the
			// first line is returned.
			return File.ReadAllLines(ReportFile)[0];
		}

		protected bool MarkAppears(int milliseconds)
		{
			// Polls every 50 ms up to the budget, so 1000 means at most 20 sleeps. A mark that is
			// already present returns true without sleeping.
			for (int waited = 0; !File.Exists(Mark) && waited < milliseconds; waited += 50)
			{
				Thread.Sleep(50);
			}
			return File.Exists(Mark);
		}

		public virtual void Dispose()
		{
			Environment.SetEnvironmentVariable("windir", null);
			Environment.SetEnvironmentVariable("SUPPORTFRAMEWORK_CIP", null);
			Environment.SetEnvironmentVariable("SUPPORTFRAMEWORK_REPORT", null);
		}
	}
}
