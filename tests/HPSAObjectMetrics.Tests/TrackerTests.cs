/*
 * Drives Tracker.runTracker through the reporting assembly, with test_lang set to en-US in the
 * registry for each test.
 */
using System.IO;
using Xunit;

namespace HPSAObjectMetrics.Tests
{
	public class TrackerTests : ReportingStandIn
	{
		private readonly HphcRegistry testLang = new HphcRegistry("test_lang", "en-US");

		[Fact]
		public void RunTrackerReportsTheClickAndLaunchesTheProgram()
		{
			new Tracker().runTracker("42", "3", "4", "/usr/bin/touch", Mark);

			string report = ReportLine();
			Assert.StartsWith("US\t", report);
			Assert.Contains("\ta0=HPSAObject_42\t", report);
			// Context 3 and value 4 are reported together as d0=34, and the message id as
			// a0=HPSAObject_42.
			Assert.Contains("\td0=34\t", report);
			Assert.True(MarkAppears(10000));
		}

		[Fact]
		public void RunTrackerStartsNothingForUnsafeParamsOrNoLaunch()
		{
			// Both calls must start nothing: one has an ampersand in params, the other has an
			// empty launch path. One second without the mark is taken as proof.
			new Tracker().runTracker("42", "3", "4", "/usr/bin/touch", Mark + "&x");
			new Tracker().runTracker("42", "3", "4", "", Mark);

			Assert.False(MarkAppears(1000));
		}

		[Fact]
		public void RunTrackerNotOptedInReportsNothingButLaunches()
		{
			System.Environment.SetEnvironmentVariable("SUPPORTFRAMEWORK_CIP", "0");

			new Tracker().runTracker("42", "3", "4", "/usr/bin/touch", Mark);

			Assert.True(MarkAppears(10000));
			Assert.False(File.Exists(ReportFile));
		}

		[Fact]
		public void RunTrackerWithoutANumericContextReportsNothingButLaunches()
		{
			// An empty context with a non-numeric value gives no report, yet the launch still
			// happens.
			new Tracker().runTracker("42", "", "x", "/usr/bin/touch", Mark);

			Assert.True(MarkAppears(10000));
			Assert.False(File.Exists(ReportFile));
		}

		public override void Dispose()
		{
			testLang.Dispose();
			base.Dispose();
		}
	}
}
