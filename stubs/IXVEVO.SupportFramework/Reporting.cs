// Stand-in for the support framework's reporting assembly, which is installed on the host and can't be had here.
// The opt-in to the customer improvement program is the environment variable SUPPORTFRAMEWORK_CIP (1 is opted in),
// and where the real one posts a report to the metrics server, this one appends it as one line to the file
// that SUPPORTFRAMEWORK_REPORT names: the country code, then each property as <Type><Index>=<Value>, tab-separated.
using System;
using System.IO;
using System.Text;

namespace IXVEVO.SupportFramework.HPSFReporting
{
	public class Reporting
	{
		private string sendError = string.Empty;

		public int getCIP()
		{
			return Environment.GetEnvironmentVariable("SUPPORTFRAMEWORK_CIP") == "1" ? 1 : 0;
		}

		public void sendReportForCountry(ApplicationData data, int reportType, string countryCode)
		{
			string reportFile = Environment.GetEnvironmentVariable("SUPPORTFRAMEWORK_REPORT");
			if (string.IsNullOrEmpty(reportFile))
			{
				sendError = "No report file is named in SUPPORTFRAMEWORK_REPORT";
				return;
			}
			StringBuilder line = new StringBuilder(countryCode);
			foreach (_Property property in data.Properties)
			{
				line.Append('\t').Append(property.Type).Append(property.Index).Append('=').Append(property.Value);
			}
			try
			{
				File.AppendAllText(reportFile, line.ToString() + Environment.NewLine);
				sendError = string.Empty;
			}
			catch (Exception e)
			{
				sendError = e.Message;
			}
		}

		public string getSendError()
		{
			return sendError;
		}
	}
}
