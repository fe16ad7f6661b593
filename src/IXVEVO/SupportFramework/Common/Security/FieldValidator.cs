using System.IO;

namespace IXVEVO.SupportFramework.Common.Security
{
	public static class FieldValidator
	{
		private static readonly char[] commandLineArgsChars = { '&', '|', '<', '>', '^', ';', '\r', '\n' };
		private static readonly char[] commandChars = { '&', '|', '<', '>', '^', ';', '"', '\r', '\n' };

		public static bool IsValidCommand(string command)
		{
			return !string.IsNullOrEmpty(command) && command.IndexOfAny(commandChars) < 0 && command.IndexOfAny(Path.GetInvalidPathChars()) < 0;
		}

		public static bool IsValidCommandLineArgs(string args)
		{
			return args.IndexOfAny(commandLineArgsChars) < 0;
		}
	}
}
