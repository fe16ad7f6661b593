/*
 * Checks GetParentProcess on a freshly started child against this test process, and kills the
 * child whether or not the assertion passes.
 */
using System.Diagnostics;
using SolutionsFrameworkService.HPDIA.Utils;
using Xunit;

namespace HPSAObjectMetrics.Tests
{
	public class ProcessAPITests
	{
		[Fact]
		public void ParentOfAStartedChildIsThisProcess()
		{
			using (Process child = Process.Start("sleep", "30"))
			{
				try
				{
					Assert.Equal(Process.GetCurrentProcess().Id, ProcessAPI.GetParentProcess(child).Id);
				}
				finally
				{
					child.Kill();
				}
			}
		}
	}
}
