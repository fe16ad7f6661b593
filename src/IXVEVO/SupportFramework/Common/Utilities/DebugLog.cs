/*
 * Writes debug lines to <appName>.log in the temp folder once Init finds debugging on, either from
 * its argument or from the registry. LogDebugMessage drops messages until Init opens the writer
 * and again after Flush(true) closes it.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace IXVEVO.SupportFramework.Common.Utilities
{
	public static class DebugLog
	{
		public enum IndentType
		{
			None
		}

		private static StreamWriter logWriter = null;

		public static bool IsDebug { get; private set; }

		public static void Init(string appName, bool debug, bool append)
		{
			IsDebug = debug || IsDebugSet();
			if (IsDebug)
			{
				logWriter = new StreamWriter(Path.Combine(Path.GetTempPath(), appName + ".log"), append);
			}
		}

		public static void LogDebugMessage(string message, IndentType indent)
		{
			if (logWriter != null)
			{
				logWriter.WriteLine(message);
			}
		}

		public static void Flush(bool close)
		{
			if (logWriter == null)
			{
				return;
			}
			logWriter.Flush();
			if (close)
			{
				logWriter.Close();
				logWriter = null;
			}
		}

		private static bool IsDebugSet()
		{
			using (RegistryKey hphcKey = Registry.LocalMachine.OpenSubKey(@"Software\Velvito-Calmelix\HPHC"))
			{
				// Convert.ToString lets both a DWORD 1 and a string "1" count. A missing key or
				// value gives false.
				return hphcKey != null && Convert.ToString(hphcKey.GetValue("Debug", null)) == "1";
			}
		}
	}
}
