using System;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HPSAObjectMetrics.Tests
{
	// Sets a value under the program's HKLM key for one test and removes it again.
	public sealed class HphcRegistry : IDisposable
	{
		private const string subKey = @"Software\Velvito-Calmelix\HPHC";
		private readonly string name;

		public HphcRegistry(string name, object value)
		{
			this.name = name;
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subKey))
			{
				key.SetValue(name, value);
			}
		}

		public void Dispose()
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey, true))
			{
				key.DeleteValue(name, false);
			}
		}
	}
}
