/*
 * Checks what UsageMetrics reports, and that SendData writes nothing when it has no data or finds
 * no reporting assembly under windir.
 */
using System;
using System.IO;
using IXVEVO.SupportFramework.Shared;
using Xunit;

namespace HPSAObjectMetrics.Tests
{
	public class UsageMetricsTests : ReportingStandIn
	{
		[Fact]
		public void TrackingAndLongErrorCodeAreReported()
		{
			UsageMetrics metrics = new UsageMetrics();
			metrics.AddTracking(9);
			metrics.AddErrorInfo(5, "ABCDEFGHIJKLMNOP");
			metrics.SendData("Product", "DE");

			string report = ReportLine();
			Assert.StartsWith("DE\t", report);
			Assert.Contains("\tb0=9\t", report);
			Assert.Contains("\tp0=ABCDEFGHIJKLMNOP\t", report);
			// The error entry joins the code 5 with the first 11 of the 16 characters, while p0
			// keeps all 16.
			Assert.Contains("\te0=5ABCDEFGHIJK\t", report);
		}

		[Fact]
		public void SendDataSendsNothingWithoutDataOrReportingAssembly()
		{
			new UsageMetrics().SendData("Product", "DE");
			Assert.False(File.Exists(ReportFile));

			string emptyWindir = Path.Combine(Path.GetTempPath(), "HPSAObjectMetrics.emptywindir");
			Directory.CreateDirectory(Path.Combine(emptyWindir, "assembly", "GAC_MSIL"));
			// An empty GAC_MSIL leaves the assembly unfindable. Dispose in the base class clears
			// windir again.
			Environment.SetEnvironmentVariable("windir", emptyWindir);
			UsageMetrics metrics = new UsageMetrics();
			metrics.AddTracking(9);
			metrics.SendData("Product", "DE");
			Assert.False(File.Exists(ReportFile));
		}
	}
}
