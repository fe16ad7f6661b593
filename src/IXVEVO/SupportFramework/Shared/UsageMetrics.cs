/*
 * Collects usage metrics and reports them through a reporting assembly that is found and loaded at
 * run time by reflection. The constructor locates a DLL in the GAC, creates its Reporting and
 * ApplicationData objects, and marks metrics available only if every type was found. The Add
 * methods append typed properties to ApplicationData, each type with its own index counter.
 * SendData then adds six "a" header properties and asks Reporting to send. Every public call does
 * nothing while metrics are unavailable, and errors are only logged.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace IXVEVO.SupportFramework.Shared
{
	/// <summary>
	/// An instance holds one session, with the start time taken when it is created. Callers add
	/// data first and call SendData once.
	/// </summary>
	public class UsageMetrics
	{
		private object ApplicationDataObj = null;
		private Type propertyType = null;
		private object SessionReporting = null;
		/// <summary>
		/// SendData uses this to work out the session duration.
		/// </summary>
		private DateTime sessionStartTime = DateTime.Now;
		private bool isMetricsAvailable = false;
		/// <summary>
		/// Set once when the instance is created. SendData queries getCIP again rather than reading
		/// this field.
		/// </summary>
		public bool CIPSet = false;
		/// <summary>
		/// Set by any successful Add call. SendData sends nothing unless it is true.
		/// </summary>
		public bool HasData = false;
		public bool CountryBasedReportingAvailable = false;
		/// <summary>
		/// Each counter starts at -1, so the first index given out for each type is 0.
		/// </summary>
		private int bPropertyCount = -1;
		private int dPropertyCount = -1;
		private int ePropertyCount = -1;

		/// <summary>
		/// Each missing piece returns early and leaves isMetricsAvailable false. Calls on a partly
		/// built instance are then safe no-ops.
		/// </summary>
		public UsageMetrics()
		{
			try
			{
				string reportingAssemblyPath = getHPSAAssembly();
				if (reportingAssemblyPath == string.Empty) 
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("IXVEVO.SupportFramework assembly is not found in GAC", Common.Utilities.DebugLog.IndentType.None);
					return;
				}
				// Loads by full path, since the name was found by scanning GAC folders rather than
				// by assembly name.
				Assembly reportingAssembly = Assembly.LoadFrom(reportingAssemblyPath);

				if (null == reportingAssembly)
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("reportingAssembly is not loaded", Common.Utilities.DebugLog.IndentType.None);
					return;
				}
				
				Type ReportingType = reportingAssembly.GetType("IXVEVO.SupportFramework.HPSFReporting.Reporting", false);
				if (null == ReportingType)
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("ReportingType is not present", Common.Utilities.DebugLog.IndentType.None);
					return;
				}

				Type ApplicationDataType = reportingAssembly.GetType("IXVEVO.SupportFramework.HPSFReporting.ApplicationData", false);
				if (null == ApplicationDataType)
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("ApplicationDataType is not present", Common.Utilities.DebugLog.IndentType.None);
					return;
				}
				propertyType = reportingAssembly.GetType("IXVEVO.SupportFramework.HPSFReporting._Property", false);
				if (null == propertyType)
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("propertyType present", Common.Utilities.DebugLog.IndentType.None);
					return;
				}

				if ((ReportingType != null) && (propertyType != null) && (ApplicationDataType != null))
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("Instantiating sessionReporting", Common.Utilities.DebugLog.IndentType.None);
					SessionReporting = Activator.CreateInstance(ReportingType);
					ApplicationDataObj = Activator.CreateInstance(ApplicationDataType);
				}

				// CreateInstance needs public parameterless constructors on both types; failure
				// throws into the catch below.
				if ((SessionReporting != null) && (ApplicationDataObj != null))
				{
					isMetricsAvailable = true;
		
					// Country-based sending is chosen only if Reporting has a method with this
					// name; otherwise SendData uses sendReport.
					if (null != ReportingType.GetMethod("sendReportForCountry"))
					{
						CountryBasedReportingAvailable = true;
					}
					
					// Any return value that converts to 1 counts as opted in.
					MethodInfo cipMethod = SessionReporting.GetType().GetMethod("getCIP");
					if (null == cipMethod)
					{
						if (Common.Utilities.DebugLog.IsDebug)
							Common.Utilities.DebugLog.LogDebugMessage("SendData: getCIP method not available", Common.Utilities.DebugLog.IndentType.None);
					}
					else if (Convert.ToInt32(cipMethod.Invoke(SessionReporting, new object[] { })) == 1)
					{
						CIPSet = true;
					}
				}
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("UsageMetrics: isMetricsAvailable=" + isMetricsAvailable.ToString(), Common.Utilities.DebugLog.IndentType.None);
			}
			catch (Exception e)
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("Exception instantiating UsageMetrics: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
			}
		}

		/// <summary>
		/// The tracking index is stored as its decimal text under type "b".
		/// </summary>
		public void AddTracking(int trackingIndex)
		{
			if (!isMetricsAvailable) { return; }
			try
			{
				// Increment returns the new counter and the second argument reads it again minus
				// one, so Max yields the new value: starting at -1 the first call gives 0, the
				// next 1.
				addProperty("b", Math.Max(Interlocked.Increment(ref bPropertyCount), bPropertyCount - 1), trackingIndex.ToString());
				HasData = true;
            }
			catch (Exception e)
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("Exception in AddTracking: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
			}
		}

		public void AddDiagnosticInfo(int index, int value)
		{
			if (!isMetricsAvailable) { return; }
			try
			{
				// Index and value are joined as text with no separator, e.g. index 3 and value 12
				// give "312".
				addProperty("d", Math.Max(Interlocked.Increment(ref dPropertyCount), dPropertyCount - 1), index.ToString() + value.ToString());
				HasData = true;
            }
			catch (Exception e)
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("Exception in AddDiagnosticInfo: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
			}
		}

		public void AddErrorInfo(int index, string errorCode)
		{
			if (!isMetricsAvailable) { return; }
			try
			{
				string errCodeNew = errorCode;
				// Codes longer than 11 characters are cut to their first 11 for the "e" property,
				// and the full code is also stored as "p" at index 0. With index 2 and
				// "ABCDEFGHIJKLM", "e" gets "2ABCDEFGHIJK". A null code throws and is logged.
				if (errorCode.Length > 11)
				{
					errCodeNew = errorCode.Substring(0, 11);
					addProperty("p", 0, errorCode);
				}

				addProperty("e", Math.Max(Interlocked.Increment(ref ePropertyCount), ePropertyCount - 1), index.ToString() + errCodeNew);
				HasData = true;
			}
			catch (Exception e)
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("Exception in AddErrorInfo: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
			}
		}

		/// <summary>
		/// Sends only when metrics are available, at least one Add succeeded and getCIP returns 1.
		/// Each early exit only logs.
		/// </summary>
		public void SendData(string productName, string countryCode)
		{
			if (!isMetricsAvailable)
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("SendData: No data has been posted, exiting without sending any report", Common.Utilities.DebugLog.IndentType.None);
				return;
			}

			if (HasData)
			{
				try
				{
					MethodInfo cipMethod = SessionReporting.GetType().GetMethod("getCIP");
					if (null == cipMethod)
					{
						if (Common.Utilities.DebugLog.IsDebug)
							Common.Utilities.DebugLog.LogDebugMessage("SendData: getCIP method not available, aborting", Common.Utilities.DebugLog.IndentType.None);
					}
					else if (Convert.ToInt32(cipMethod.Invoke(SessionReporting, new object[] { })) == 1)
					{
						if (Common.Utilities.DebugLog.IsDebug)
							Common.Utilities.DebugLog.LogDebugMessage("SendData: CIP is set to 1, proceeding with composing metrics data", Common.Utilities.DebugLog.IndentType.None);

						// Header properties 0–5 are added at send time, so product name, version
						// and duration reflect the moment of sending. Calling SendData twice adds
						// them twice.
						addProperty("a", 0, productName);
						addProperty("a", 1, Assembly.GetExecutingAssembly().GetName().Version.ToString());
						addProperty("a", 2, "1");
						addProperty("a", 3, "0");

						TimeSpan oSpan = DateTime.Now - sessionStartTime;
						string sessionDuration = string.Format("{0:00}.{1:00}.{2:00}.{3:00}", oSpan.Days, oSpan.Hours, oSpan.Minutes, oSpan.Seconds);
						addProperty("a", 4, sessionDuration);
						addProperty("a", 5, "0");
						
						if (CountryBasedReportingAvailable)
						{
							SessionReporting.GetType().InvokeMember("sendReportForCountry", BindingFlags.InvokeMethod, null, SessionReporting, new object[] { ApplicationDataObj, 0, countryCode });
						}
						else
						{
							// The inner try lets a failed sendReport still reach the getSendError
							// check. An exception from sendReportForCountry goes to the outer
							// catch and skips it.
							try
							{
								SessionReporting.GetType().InvokeMember("sendReport", BindingFlags.InvokeMethod, null, SessionReporting, new object[] { ApplicationDataObj, 0});
							}
							catch (Exception e)
							{
								if (Common.Utilities.DebugLog.IsDebug)
									Common.Utilities.DebugLog.LogDebugMessage("Exception in sendReport call: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
							}
						}

						// An empty string means success. A null result counts as an error and is
						// logged.
						string sendError = (string)SessionReporting.GetType().InvokeMember("getSendError", BindingFlags.InvokeMethod, null, SessionReporting, new object[] {});
						if (sendError == string.Empty)
						{
							if (Common.Utilities.DebugLog.IsDebug)
								Common.Utilities.DebugLog.LogDebugMessage("SendData success", Common.Utilities.DebugLog.IndentType.None);
						}
						else
						{
							if (Common.Utilities.DebugLog.IsDebug)
								Common.Utilities.DebugLog.LogDebugMessage("SendData error: " + sendError, Common.Utilities.DebugLog.IndentType.None);
						}
					}
					else
					{
						if (Common.Utilities.DebugLog.IsDebug)
							Common.Utilities.DebugLog.LogDebugMessage("SendData: CIP is not set. Please set it in HPSA by opting in to customer improvement program", Common.Utilities.DebugLog.IndentType.None);
					}
				}
				catch (Exception e)
				{
					if (Common.Utilities.DebugLog.IsDebug)
						Common.Utilities.DebugLog.LogDebugMessage("SendData exception: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
				}
			}
			else
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("Metrics:SendData - No tracking, diag or error metrics are reported, not sending metrics for this session", Common.Utilities.DebugLog.IndentType.None);
			}
		}

		/// <summary>
		/// Creates a property object, sets Index, Type and Value by reflection, and appends it to
		/// ApplicationData. Callers must only reach this once propertyType and ApplicationDataObj
		/// exist, which the isMetricsAvailable gate ensures.
		/// </summary>
		private void addProperty(string type, int index, string value)
		{
			object property = Activator.CreateInstance(propertyType);
			propertyType.GetProperty("Index").SetValue(property, index, System.Reflection.BindingFlags.SetProperty, null, null, null);
			propertyType.GetProperty("Type").SetValue(property, type, System.Reflection.BindingFlags.SetProperty, null, null, null);
			propertyType.GetProperty("Value").SetValue(property, value, System.Reflection.BindingFlags.SetProperty, null, null, null);
			ApplicationDataObj.GetType().InvokeMember("addProperty", BindingFlags.InvokeMethod, null, ApplicationDataObj, new object[] { property });
		}

		/// <summary>
		/// Searches two folder levels under the GAC_MSIL folder and returns the first DLL whose
		/// full path contains the framework name. Nothing found, or any I/O error, gives an empty
		/// string.
		/// </summary>
		private string getHPSAAssembly()
		{
			try
			{
				// Which match is first depends on the order the directory listing returns.
				foreach (string componentDirectory in Directory.GetDirectories(Environment.ExpandEnvironmentVariables("%windir%\\assembly\\GAC_MSIL")))
				{
					foreach (string potentialMatch in Directory.GetDirectories(componentDirectory))
					{
						string[] matchingFiles = Directory.GetFiles(potentialMatch, "*.dll");
						foreach (string match in matchingFiles)
						{
							if (match.Contains("IXVEVO.SupportFramework"))
							{
								return match;
							}
						}
					}
				}
				return string.Empty;
			}
			catch (Exception e)
			{
				if (Common.Utilities.DebugLog.IsDebug)
					Common.Utilities.DebugLog.LogDebugMessage("getHPSAAssembly exception: " + e.Message, Common.Utilities.DebugLog.IndentType.None);
			}
			return string.Empty;
		}
	}
}
