/*
 * Runs the program as a separate process to check the caller refusal, and checks its argument
 * decoding directly.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace HPSAObjectMetrics.Tests
{
	public class ProgramTests
	{
		[Fact]
		public void StartNotFromASignedViewerIsRefusedAndLaunchesNothing()
		{
			string mark = Path.Combine(Path.GetTempPath(), "HPSAObjectMetrics.start.mark");
			string log = Path.Combine(Path.GetTempPath(), "HPSAObjectMetrics.log");
			File.Delete(mark);
			File.Delete(log);
			// Setting Debug to 1 makes DebugLog write the log in which the refusal line is looked
			// for. The mark would exist only if the launch had run.
			using (new HphcRegistry("Debug", 1))
			{
				ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" \"HPSAObjectMetrics:messageid=7&context=3&value=4&launch=/usr/bin/touch&params=" + mark + "\"");
				start.UseShellExecute = false;
				using (Process program = Process.Start(start))
				{
					Assert.True(program.WaitForExit(60000));
				}
			}
			Assert.Contains("Caller validation failed", File.ReadAllText(log));
			Assert.False(File.Exists(mark));
		}

		[Fact]
		public void DecodeStringUndoesEachEscapeOnce()
		{
			// Lower-case escapes such as %3f decode as well. %2520 ends as %20, not a space, so
			// nothing is decoded twice.
			Assert.Equal(@"\server\share dir?a=1&b+2#x[0],%20", Program.decodeString("%5C%5Cserver%5C%5Cshare%20dir%3fa%3d1%26b%2b2%23x%5b0%5d%2c%2520"));
		}
	}
}
