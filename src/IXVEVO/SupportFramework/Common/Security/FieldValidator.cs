/*
 * Screens command paths and argument strings for shell control characters. IsValidCommand adds the
 * argument check and also refuses empty input, double quotes and invalid path characters.
 */
using System.IO;

namespace IXVEVO.SupportFramework.Common.Security
{
	public static class FieldValidator
	{
		private static readonly char[] commandLineArgsChars = { '&', '|', '<', '>', '^', ';', '\r', '\n' };

		public static bool IsValidCommand(string command)
		{
			return !string.IsNullOrEmpty(command) && IsValidCommandLineArgs(command) && command.IndexOf('"') < 0 && command.IndexOfAny(Path.GetInvalidPathChars()) < 0;
		}

		public static bool IsValidCommandLineArgs(string args)
		{
			return args.IndexOfAny(commandLineArgsChars) < 0;
		}
	}
}
