/*
 * Finds the process that started a given process. On Windows the parent id comes from information
 * class 0 of NtQueryInformationProcess, and elsewhere it is parsed from /proc/<id>/stat. Either
 * way GetProcessById turns the id back into a Process, and it throws if that parent is no longer
 * running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace SolutionsFrameworkService.HPDIA.Utils
{
	public static class ProcessAPI
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct PROCESS_BASIC_INFORMATION
		{
			public IntPtr ExitStatus;
			public IntPtr PebBaseAddress;
			public IntPtr AffinityMask;
			public IntPtr BasePriority;
			public IntPtr UniqueProcessId;
			public IntPtr InheritedFromUniqueProcessId;
		}

		[DllImport("ntdll.dll")]
		private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref PROCESS_BASIC_INFORMATION processInformation, int processInformationLength, out int returnLength);

		public static Process GetParentProcess(Process process)
		{
			int parentId;
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				PROCESS_BASIC_INFORMATION pbi = new PROCESS_BASIC_INFORMATION();
				int returnLength;
				int status = NtQueryInformationProcess(process.Handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength);
				if (status != 0)
				{
					throw new Win32Exception(status);
				}
				parentId = pbi.InheritedFromUniqueProcessId.ToInt32();
			}
			else
			{
				// /proc/<id>/stat is "pid (name) state ppid ...", and the name may hold spaces and parentheses
				string stat = File.ReadAllText("/proc/" + process.Id + "/stat");
				// After the last ')' come a space and the state, so skipping two characters leaves
				// the state first and the ppid at index 1. For example, "42 (a) b) S 7 ..." gives
				// 7.
				parentId = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
			}
			return Process.GetProcessById(parentId);
		}
	}
}
